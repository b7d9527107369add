using System;
using System.Diagnostics;
using System.Drawing;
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
        public static readonly string KeyPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\EVRAFEN\Tortoise";
        public static readonly string UnitLog = Environment.GetEnvironmentVariable("UNIT_LOG");
        public static readonly string UnitAddress = Environment.GetEnvironmentVariable("UNIT_ADDRESS") ?? "127.0.0.2";
        public const string UnitMac = "001.002.003";     // the stand-in's MAC, as the program writes it
        static Control marshal;

        static Ui()
        {
            // The tests keep their own registry, never the user's
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH",
                Path.Combine(Path.GetTempPath(), "tortoise-tests-" + Process.GetCurrentProcess().Id));
            // The serial ports and the USB line are linked beside the stand-in's log (stubs/lab)
            if (UnitLog != null) Directory.SetCurrentDirectory(Path.GetDirectoryName(UnitLog));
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

        // Clicks a control of the main window: its handler runs on the UI thread, as from a click, and then what follows it there
        public static void Click(TortoiseMain f, string handler, Action then = null)
        {
            MethodInfo m = typeof(TortoiseMain).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            marshal.BeginInvoke((Action)(() => { m.Invoke(f, new object[] { null, EventArgs.Empty }); then?.Invoke(); }));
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

        // Presses a button that closes the dialog, and waits until it has closed
        public static void Press(Form dialog, string button)
        {
            Do(() => { dialog.Controls.Cast<Control>().OfType<Button>().First(b => b.Name == button || b.Text == button).PerformClick(); return 0; });
            Until(() => !dialog.Visible);
        }

        public static void Set(Form dialog, string control, object value)
        {
            Do(() =>
            {
                Control c = dialog.Controls.Find(control, true)[0];
                PropertyInfo p = c.GetType().GetProperty(c is RadioButton ? "Checked" : "Text");
                p.SetValue(c, value);
                return 0;
            });
        }

        // A control's text as it shows: the program fills its labels from arrays of characters ending in NULs
        public static string Text(Form f, string control) { return Do(() => f.Controls.Find(control, true)[0].Text.Split('\0')[0].TrimEnd()); }

        // What the unit stand-in has received and answered so far
        public static string Unit() { return File.ReadAllText(UnitLog); }

        // Opens the main window and connects it to the unit stand-in over the USB line
        public static TortoiseMain Connect()
        {
            TortoiseMain f = Open();
            Until(() => File.Exists("Tortoise"));
            Click(f, "USB_Click");
            UnitData(f);
            return f;
        }

        // Whether an LED of the window is lit (green) on the screen within a few seconds
        public static bool Lit(TortoiseMain f, string led)
        {
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed.TotalSeconds < 3)
            {
                Color c = Do(() =>
                {
                    Control pb = f.Controls.Find(led, true)[0];
                    Point at = pb.PointToScreen(new Point(pb.Width / 2, pb.Height / 2));
                    using (var bitmap = new Bitmap(1, 1))
                    {
                        using (Graphics g = Graphics.FromImage(bitmap)) g.CopyFromScreen(at, Point.Empty, new Size(1, 1));
                        return bitmap.GetPixel(0, 0);
                    }
                });
                if (c.ToArgb() == Color.LightGreen.ToArgb()) return true;
                Thread.Sleep(20);
            }
            return false;
        }

        // Waits for the unit data that every connection reads: 'G', 'H' and then 'Y'
        public static void UnitData(TortoiseMain f)
        {
            Until(() => Text(f, "T1B8") == "BAND 8", 30);
            Assert.Equal("1930.00-1935.00", Text(f, "T1FR1"));
            Assert.Equal("10.0-47.0", Text(f, "T1DB8"));
            Assert.Equal("50.12", Text(f, "T1W8"));
            Assert.Equal("FW 2.10", Text(f, "FIRMWARE"));
            Assert.Equal("SN0042", Text(f, "SN"));
            Assert.Equal(UnitAddress, Text(f, "ADDRESS"));
            Assert.Equal("BAND 1", Text(f, "T1B1"));
        }

        public static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }
    }
}
