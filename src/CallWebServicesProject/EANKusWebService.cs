using System;

namespace CallWebServicesProject
{
    /// <summary>
    /// Připojení k webové službě EANKus: adresa serveru a název služby dávají URL proxy WebServicesEAN.
    /// </summary>
    public class EANKusWebService
    {
        private EANKus m_webServicesEAN;

        public string IPAdress { get; set; }

        public string ServiceName { get; set; }

        public EANKus WebServicesEAN
        {
            get { return m_webServicesEAN; }
        }

        public void InitializeWebService()
        {
            m_webServicesEAN = new EANKus();
            m_webServicesEAN.Url = "http://" + IPAdress + "/" + ServiceName + "/EANKus.asmx";
        }
    }
}
