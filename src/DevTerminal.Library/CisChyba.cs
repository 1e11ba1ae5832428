/*
 * Maps numeric error codes returned by the server to messages for the terminal user, with a
 * generic message for any code not in the table.
 */
using System;
using System.Collections;

namespace DevTerminal.Library
{
    /// <summary>
    /// Číselník chyb: text každého kódu, který vrací server. Kódy 3, 96 a 99 se zobrazují jako otázka
    /// Ano/Ne, proto jsou jejich texty otázky.
    /// </summary>
    public class CisChyba
    {
        /// <summary>
        /// Static and filled once, so all instances share the same lookup; the keys are boxed int
        /// values.
        /// </summary>
        private static readonly Hashtable m_texty = new Hashtable();

        /// <summary>
        /// Runs once before the class is first used, so the table is complete before any GetErrText
        /// call.
        /// </summary>
        static CisChyba()
        {
            m_texty[1] = "Doklad nebyl nalezen.";
            m_texty[2] = "Zboží nebylo nalezeno.";
            m_texty[3] = "Zboží není na dokladu nebo je na jiné paletě. Chcete ho přesto přijmout?";
            m_texty[4] = "Paleta nebyla nalezena.";
            m_texty[5] = "Pozice nebyla nalezena.";
            m_texty[6] = "Neznámý kód.";
            m_texty[7] = "Doklad je již uzavřen.";
            m_texty[8] = "Překročeno požadované množství.";
            m_texty[9] = "Sériové číslo již bylo načteno.";
            m_texty[10] = "Sériové číslo nebylo nalezeno.";
            m_texty[11] = "Chybná hodnota parametru.";
            m_texty[12] = "Nejsou vyplněny všechny povinné parametry.";
            m_texty[13] = "Úkol nebyl nalezen.";
            m_texty[14] = "Špatná pozice.";
            m_texty[15] = "Loto nebylo nalezeno.";
            m_texty[16] = "Server tuto operaci nepodporuje.";
            m_texty[17] = "Špatný obal.";
            m_texty[18] = "Chybná paleta.";
            m_texty[19] = "Zboží nemá sériová čísla.";
            m_texty[20] = "Není co vrátit.";
            m_texty[48] = "Doklad je vyskladněn, není další položka.";
            m_texty[96] = "Načtené množství se liší od dokladu. Chcete přesto ukončit?";
            m_texty[97] = "Doklad je vyskladněn, není další položka.";
            m_texty[99] = "Doklad není zkontrolován celý. Chcete přesto uložit?";
            m_texty[999] = "Server neodpověděl.";
        }

        public string GetErrText(int nKod)
        {
            string szText = (string)m_texty[nKod];
            // Hashtable returns null for an unknown key. An unlisted code such as 42 therefore
            // produces the text "Chyba č. 42." instead of an exception.
            return szText != null ? szText : "Chyba č. " + nKod + ".";
        }
    }
}
