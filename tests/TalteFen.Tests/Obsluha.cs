using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using CallWebServicesProject;
using Xunit;

namespace TalteFen.Tests
{
    /// <summary>
    /// Drives the program as a worker at the terminal does: FormHlavni runs on one UI thread for the whole
    /// test run, the test thread clicks buttons, types, scans through the scanner stand-in and answers
    /// message boxes, and waits for what the screen shows. Actions are posted to the UI thread (a click may
    /// open a modal dialog); reads are invoked and return at once.
    /// </summary>
    public sealed class Obsluha : IDisposable
    {
        private static Control s_ui;
        private static Thread s_vlaknoUI;
        private static FormHlavni s_hlavni;
        private const int Cekani = 15000;

        /// <summary>
        /// The test settings, read once: under Mono the first web-service call replaces the configuration
        /// system, after which ConfigurationManager.AppSettings is empty (the program reads its settings
        /// once, in FormHlavni's constructor, too).
        /// </summary>
        public static readonly NameValueCollection Nastaveni = new NameValueCollection(ConfigurationManager.AppSettings);

        /// <summary>
        /// One FormHlavni serves the whole run, as in the program; each test starts from it.
        /// </summary>
        /// <param name="bVelkeFormulare">FormHlavni with the setting VelkeFormulare = true (the _Big forms).</param>
        public Obsluha(bool bVelkeFormulare = false)
        {
            SpustUI();
            Na(() =>
            {
                if (s_hlavni == null)
                {
                    s_hlavni = new FormHlavni();
                    s_hlavni.Show();
                }
                typeof(FormHlavni).GetField("m_bVelkeFormulare", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(s_hlavni, bVelkeFormulare);
                return s_hlavni;
            });
            CekejNa<FormHlavni>();
        }

        private static void SpustUI()
        {
            if (s_ui != null)
                return;
            var pripraveno = new ManualResetEvent(false);
            s_vlaknoUI = new Thread(() =>
            {
                s_ui = new Control();
                s_ui.CreateControl();
                IntPtr h = s_ui.Handle;
                pripraveno.Set();
                Application.Run();
            });
            s_vlaknoUI.SetApartmentState(ApartmentState.STA);
            s_vlaknoUI.IsBackground = true;
            s_vlaknoUI.Start();
            pripraveno.WaitOne();
        }

        /// <summary>Ends the UI thread after the last test, before the process exits.</summary>
        public static void Ukonci()
        {
            if (s_ui == null)
                return;
            s_ui.BeginInvoke((Action)(() =>
            {
                if (s_hlavni != null)
                    s_hlavni.Close();
                Application.ExitThread();
            }));
            s_vlaknoUI.Join(Cekani);
        }

        /// <summary>Runs f on the UI thread and returns its result.</summary>
        public T Na<T>(Func<T> f)
        {
            if (!s_ui.InvokeRequired)
                return f();
            T vysledek = default(T);
            Exception chyba = null;
            var hotovo = new ManualResetEvent(false);
            s_ui.BeginInvoke((Action)(() =>
            {
                try { vysledek = f(); }
                catch (Exception ex) { chyba = ex; }
                hotovo.Set();
            }));
            if (!hotovo.WaitOne(Cekani))
                throw new TimeoutException("Vlákno formulářů neodpovídá");
            if (chyba != null)
                ExceptionDispatchInfo.Capture(chyba).Throw();
            return vysledek;
        }

        /// <summary>Posts an action to the UI thread without waiting (it may open a modal dialog).</summary>
        public void Proved(Action a)
        {
            s_ui.BeginInvoke(a);
        }

        /// <summary>The form on top: the last visible open form.</summary>
        public Form Horni
        {
            get { return Na(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible)); }
        }

        public void Cekej(Func<bool> podminka, string szPopis)
        {
            DateTime konec = DateTime.Now.AddMilliseconds(Cekani);
            while (!Na(podminka))
            {
                if (DateTime.Now > konec)
                    throw new TimeoutException("Nedočkal jsem se: " + szPopis + "; nahoře je " + Popis(Horni));
                Thread.Sleep(50);
            }
        }

        /// <summary>Waits until a form of type T is on top and returns it.</summary>
        public T CekejNa<T>() where T : Form
        {
            CekejNahore(f => f is T, typeof(T).Name);
            return (T)Horni;
        }

        /// <summary>
        /// Waits until the form is on top and stays there a moment: when a dialog closes, its modal loop
        /// may still run what the test posts before the code after ShowDialog has run.
        /// </summary>
        private void CekejNahore(Func<Form, bool> jeTo, string szPopis)
        {
            do
            {
                Cekej(() => jeTo(Horni) && !JeZprava(Horni), szPopis);
                Thread.Sleep(100);
            }
            while (!Na(() => jeTo(Horni) && !JeZprava(Horni)));
        }

        private string Popis(Form form)
        {
            if (form == null)
                return "nic";
            string szZprava = JeZprava(form) ? " se zprávou \"" + TextZpravy(form) + "\"" : "";
            return form.GetType().Name + " \"" + form.Text + "\"" + szZprava;
        }

        /// <summary>A control of the top form by its name (its field name in the form).</summary>
        public Control Prvek(string szNazev)
        {
            return Na(() => Najdi(Horni, szNazev));
        }

        private static Control Najdi(Control rodic, string szNazev)
        {
            foreach (Control c in rodic.Controls)
            {
                if (c.Name == szNazev)
                    return c;
                Control vnoreny = Najdi(c, szNazev);
                if (vnoreny != null)
                    return vnoreny;
            }
            return null;
        }

        public string Text(string szNazev)
        {
            Control c = Prvek(szNazev);
            return Na(() => c.Text);
        }

        /// <summary>Clicks the button of the top form whose text (without the '&' shortcut mark) or name is given.</summary>
        public void Klikni(string szTlacitko)
        {
            Button tlacitko = Na(() => VsechnyPrvky(Horni).OfType<Button>()
                .FirstOrDefault(b => b.Visible && (b.Text.Replace("&", "") == szTlacitko || b.Name == szTlacitko)));
            if (tlacitko == null)
                throw new InvalidOperationException("Tlačítko " + szTlacitko + " není na " + Popis(Horni));
            Proved(() => tlacitko.PerformClick());
        }

        private static IEnumerable<Control> VsechnyPrvky(Control rodic)
        {
            foreach (Control c in rodic.Controls)
            {
                yield return c;
                foreach (Control vnoreny in VsechnyPrvky(c))
                    yield return vnoreny;
            }
        }

        /// <summary>Types text into a box of the top form and, if asked, presses Enter in it.</summary>
        public void Napis(string szNazev, string szText, bool bEnter = true)
        {
            Control c = Prvek(szNazev);
            Proved(() =>
            {
                c.Focus();
                c.Text = szText;
                if (bEnter)
                    Stiskni(c, '\r');
            });
        }

        /// <summary>Types text key by key into a box of the top form (a key that a handler takes is not typed), then presses Enter.</summary>
        public void NapisKlavesami(string szNazev, string szText)
        {
            Control c = Prvek(szNazev);
            Proved(() =>
            {
                c.Focus();
                foreach (char znak in szText)
                    if (!Stiskni(c, znak))
                        c.Text += znak;
                Stiskni(c, '\r');
            });
        }

        /// <summary>A key press on a control, as the keypad of the terminal gives it; true when a handler took the key.</summary>
        public static bool Stiskni(Control c, char znak)
        {
            var e = new KeyPressEventArgs(znak);
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { e });
            return e.Handled;
        }

        /// <summary>One scan: waits until a form has the scan bar on, then the stand-in scanner reads the code.</summary>
        public void Skenuj(string szKod)
        {
            // taken on the UI thread, so that the scanner keeps raising Done there (the test thread has its own context)
            var scanner = (Scanner.InterfaceDevice.Scanner)Na(() => Scanner.InterfaceDevice.Scanner.CreateScanner());
            Cekej(() => scanner.IsOpenBar() && !JeZprava(Horni), "zapnutý skener pro " + szKod);
            scanner.Scan(szKod);
        }

        /// <summary>A scan into the box the form routes it by: waits until that box has the focus.</summary>
        public void SkenujDo(string szPole, string szKod)
        {
            Control pole = Prvek(szPole);
            Cekej(() => pole.Focused, szPole + " se zaměřením");
            Skenuj(szKod);
        }

        /// <summary>Waits until the form of that type name is on top (for the types a test does not see).</summary>
        public void CekejNa(string szFormular)
        {
            CekejNahore(f => f != null && f.GetType().Name == szFormular, szFormular);
        }

        /// <summary>Selects the one row of a list view of the top form whose first column is the text (the list may come with its first row selected).</summary>
        public void Vyber(string szSeznam, string szText)
        {
            var seznam = (ListView)Prvek(szSeznam);
            Na(() =>
            {
                foreach (ListViewItem radek in seznam.Items)
                    radek.Selected = radek.Text == szText;
                return seznam.SelectedItems.Count;
            });
        }

        /// <summary>Rows of a list view of the top form, each as its sub-item texts.</summary>
        public List<string[]> Radky(string szNazev)
        {
            var seznam = (ListView)Prvek(szNazev);
            return Na(() => seznam.Items.Cast<ListViewItem>()
                .Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToList());
        }

        private static bool JeZprava(Form form)
        {
            return form != null && form.GetType().Name == "MessageBoxForm";
        }

        private static string TextZpravy(Form form)
        {
            FieldInfo pole = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return pole != null ? (string)pole.GetValue(form) : form.Text;
        }

        /// <summary>Waits for a message box and returns its text.</summary>
        public string Zprava()
        {
            Cekej(() => JeZprava(Horni), "zpráva");
            return Na(() => TextZpravy(Horni));
        }

        /// <summary>Waits for a message box, answers it with the given button and returns its text.</summary>
        public string Odpovez(DialogResult odpoved = DialogResult.OK)
        {
            string szText = Zprava();
            Form zprava = Horni;
            Proved(() =>
            {
                zprava.DialogResult = odpoved;
                zprava.Close();
            });
            Cekej(() => Horni != zprava, "zavření zprávy");
            return szText;
        }

        /// <summary>Closes what the test left open, down to the main form.</summary>
        public void Dispose()
        {
            DateTime konec = DateTime.Now.AddMilliseconds(Cekani);
            while (!(Horni is FormHlavni) && DateTime.Now < konec)
            {
                Form horni = Horni;
                Proved(() =>
                {
                    horni.DialogResult = DialogResult.Cancel;
                    horni.Close();
                });
                for (int i = 0; i < 20 && Horni == horni; i++)
                    Thread.Sleep(100);
            }
        }

        /// <summary>The server's stock (stock inquiry, Prij2 mode 16/nTyp): the rows of a code without their hidden id.</summary>
        public static List<string[]> StavSkladu(string szKod, int nTyp)
        {
            string a = "", b = "", c = "", d = "", e = "", f = "";
            int g = 0, h = 0, i = 0, j = 0, nStatus = 999;
            double k = 0, l = 0;
            DataSet ds = Server().BHT_Kont_Prij2_EAN_V2(1, 1, 0, szKod, 0, 1, "", "", "", "", 0, 16, nTyp, 0, "", 0,
                ref a, ref b, ref c, ref d, ref g, ref e, ref k, ref f, ref l, ref h, ref i, ref j, ref nStatus);
            Assert.Equal(0, nStatus);
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => r.ItemArray.Skip(1).Select(x => x.ToString()).ToArray()).ToList();
        }

        /// <summary>The web service of the server replacement, for reading back its state.</summary>
        public static EANKus Server(string szKlicAdresy = "IPAdresa")
        {
            var ws = new EANKusWebService();
            ws.IPAdress = Nastaveni[szKlicAdresy];
            ws.ServiceName = Nastaveni["Sluzba"];
            ws.InitializeWebService();
            return ws.WebServicesEAN;
        }
    }

    /// <summary>All UI tests share one UI thread and run one after another; the thread ends after them.</summary>
    [CollectionDefinition("UI")]
    public class KolekceUI : ICollectionFixture<KonecUI>
    {
    }

    public sealed class KonecUI : IDisposable
    {
        public void Dispose()
        {
            Obsluha.Ukonci();
        }
    }
}
