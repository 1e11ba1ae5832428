// Stand-in for the handheld's scanner driver (Scanner.InterfaceDevice). It is not the device code:
// it raises Done on the UI thread for each code it is given while its bar is enabled. A line typed on
// standard input is one scan; Scan(code) gives a code from a program (the tests use it).
using System;
using System.Threading;
using System.Windows.Forms;

namespace Scanner.InterfaceDevice
{
    public class ActionReadScannerCodeEventArgs : EventArgs
    {
        private readonly string m_szScannerCode;

        public ActionReadScannerCodeEventArgs(string szScannerCode)
        {
            m_szScannerCode = szScannerCode;
        }

        public string ScannerCode
        {
            get { return m_szScannerCode; }
        }
    }

    public delegate void ActionReadScannerCodeHandler(object sender, ActionReadScannerCodeEventArgs e);

    public interface IScanner
    {
        event ActionReadScannerCodeHandler Done;
        void EnableBar();
        void DisableBar();
        bool IsOpenBar();
        void ErrorBeep();
        void RegisteredEventScanner();
        void UnRegisteredEventScanner();
    }

    public class Scanner : IScanner
    {
        private static Scanner m_scanner;
        private SynchronizationContext m_uiContext;
        private bool m_bBarOpen;

        public event ActionReadScannerCodeHandler Done;

        // The handheld has one scanner: every form that creates one gets the same device.
        public static IScanner CreateScanner()
        {
            if (m_scanner == null)
            {
                m_scanner = new Scanner();
                Thread vlakno = new Thread(CtiStandardniVstup);
                vlakno.IsBackground = true;
                vlakno.Start();
            }
            if (SynchronizationContext.Current is WindowsFormsSynchronizationContext)
                m_scanner.m_uiContext = SynchronizationContext.Current;
            return m_scanner;
        }

        private static void CtiStandardniVstup()
        {
            string szRadek;
            while ((szRadek = Console.In.ReadLine()) != null)
                m_scanner.Scan(szRadek.Trim());
        }

        // One scan: raised on the UI thread, and only while the bar is enabled.
        public void Scan(string szKod)
        {
            if (m_uiContext == null)
                Vyvolej(szKod);
            else
                m_uiContext.Post(delegate { Vyvolej(szKod); }, null);
        }

        private void Vyvolej(string szKod)
        {
            ActionReadScannerCodeHandler done = Done;
            if (m_bBarOpen && done != null)
                done(this, new ActionReadScannerCodeEventArgs(szKod));
        }

        public void EnableBar() { m_bBarOpen = true; }

        public void DisableBar() { m_bBarOpen = false; }

        public bool IsOpenBar() { return m_bBarOpen; }

        public void ErrorBeep() { Console.Write('\a'); }

        public void RegisteredEventScanner() { }

        public void UnRegisteredEventScanner() { }
    }
}
