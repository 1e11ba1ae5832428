namespace TalteFen
{
    /// <summary>
    /// struktura pro číselník kódů škod
    /// </summary>
    public struct struCisSkoda
    {
        /// <summary>
        /// A default instance has ID 0 and null text, since the constructor is skipped.
        /// </summary>
        private int m_nIDSkoda;
        private string m_szText;

        /// <summary>
        /// konstruktor struktury
        /// </summary>
        /// <param name="nID">ID škody</param>
        /// <param name="szText">text škody</param>
        public struCisSkoda(int nID, string szText)
        {
            m_nIDSkoda = nID;
            m_szText = szText;
        }
        /// <summary>
        /// property pro ID škody
        /// </summary>
        public int nIDSkoda
        {
            get { return m_nIDSkoda; }
            // As this is a struct, setting this on a copy taken from a list or array changes only
            // that copy, not the stored entry.
            set { m_nIDSkoda = value; }
        }
        /// <summary>
        /// property pro text škody
        /// </summary>
        public string szText
        {
            get { return m_szText; }
            set { m_szText = value; }
        }

    }
}
