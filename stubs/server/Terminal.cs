namespace TalteFen.Server
{
    /// <summary>Terminal.asmx: the client version this server accepts (setting VerzeKlienta).</summary>
    public class Terminal : ITerminal
    {
        private readonly string m_szVerze;

        public Terminal(string szVerze)
        {
            m_szVerze = szVerze;
        }

        public string BHT_Verze()
        {
            return m_szVerze;
        }
    }
}
