using System;
using System.Reflection;
using CallWebServicesProject;

namespace DevTerminal.Library
{
    public enum eValidVersion
    {
        ValidVersion = 0,
        DownloadedVersion = 3
    }

    /// <summary>
    /// Kontrola verze: porovná verzi programu s verzí, kterou pro terminály drží server.
    /// </summary>
    public class ValidVersion
    {
        private TerminalWebService m_terminalWS;

        public ValidVersion(TerminalWebService terminalWS)
        {
            m_terminalWS = terminalWS;
        }

        /// <returns>0 (eValidVersion.ValidVersion) pro shodnou verzi, 1 pro jinou verzi.</returns>
        public int CheckVersion(Assembly assembly)
        {
            string szVerzeServer = m_terminalWS.WebServicesTerminal.BHT_Verze();
            if (assembly.GetName().Version.ToString() == szVerzeServer)
                return (int)eValidVersion.ValidVersion;
            return 1;
        }
    }
}
