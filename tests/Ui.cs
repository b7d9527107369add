using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tortoise.Tests
{
    // Runs the program's forms on a UI thread of their own and works them as a user would
    static class Ui
    {
        public const string KeyPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\EVRAFEN\Tortoise";
        static Control marshal;

        static Ui()
        {
            // The tests keep their own registry, never the user's
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH",
                Path.Combine(Path.GetTempPath(), "tortoise-tests-" + Process.GetCurrentProcess().Id));
            var ready = new ManualResetEvent(false);
            Control ui = null;
            var thread = new Thread(() =>
            {
                ui = new Control();
                ui.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            marshal = ui;
        }

        public static T Do<T>(Func<T> f) { return (T)marshal.Invoke(f); }

        public static TortoiseMain Open()
        {
            return Do(() => { var f = new TortoiseMain(); f.Show(); return f; });
        }

        public static void Close(Form f) { Do(() => { if (!f.IsDisposed) f.Close(); return 0; }); }

        // Clicks a control of the main window: its handler runs on the UI thread, as from a click
        public static void Click(TortoiseMain f, string handler)
        {
            MethodInfo m = typeof(TortoiseMain).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            marshal.BeginInvoke((Action)(() => m.Invoke(f, new object[] { null, EventArgs.Empty })));
        }

        public static T Until<T>(Func<T> probe, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                T found = Do(probe);
                if (found != null && !found.Equals(false)) return found;
                if (watch.Elapsed.TotalSeconds > seconds) throw new TimeoutException("nothing came in " + seconds + " s");
                Thread.Sleep(100);
            }
        }

        public static T Dialog<T>() where T : Form
        {
            return Until(() => Application.OpenForms.OfType<T>().FirstOrDefault(d => d.Visible));
        }

        // The message box that is open, with its text
        public static Form MessageBox(out string text)
        {
            Form box = Until(() => Application.OpenForms.Cast<Form>().FirstOrDefault(d => d.Visible && d.GetType().Name == "MessageBoxForm"));
            text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            return box;
        }

        public static void Press(Form dialog, string button)
        {
            Do(() => { dialog.Controls.Cast<Control>().OfType<Button>().First(b => b.Name == button || b.Text == button).PerformClick(); return 0; });
        }

        public static void Set(Form dialog, string control, object value)
        {
            Do(() =>
            {
                Control c = dialog.Controls.Find(control, true)[0];
                PropertyInfo p = c.GetType().GetProperty(c is NumericUpDown ? "Value" : c is RadioButton ? "Checked" : "Text");
                p.SetValue(c, value);
                return 0;
            });
        }

        public static string Text(Form f, string control) { return Do(() => f.Controls.Find(control, true)[0].Text); }

        public static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }
    }
}
