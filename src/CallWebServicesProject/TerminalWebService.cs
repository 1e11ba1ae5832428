using System;

namespace CallWebServicesProject
{
    /// <summary>
    /// Připojení k webové službě Terminal (verze klienta): adresa serveru a název služby dávají URL.
    /// </summary>
    public class TerminalWebService
    {
        private Terminal m_webServicesTerminal;

        public string IPAdress { get; set; }

        public string ServiceName { get; set; }

        public Terminal WebServicesTerminal
        {
            get { return m_webServicesTerminal; }
        }

        public void InitializeWebService()
        {
            m_webServicesTerminal = new Terminal();
            m_webServicesTerminal.Url = "http://" + IPAdress + "/" + ServiceName + "/Terminal.asmx";
        }
    }
}
