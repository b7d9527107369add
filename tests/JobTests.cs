using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Tortoise.Tests
{
    // What the program does once connected, against the unit stand-in
    public class JobTests
    {
        [Fact]
        public void StatusComesEachSecondFromTheUnit()
        {
            // Connect opens the window, waits for the USB line's file, clicks USB and waits for
            // the unit data, so the test starts connected.
            TortoiseMain f = Ui.Connect();
            try
            {
                // The first status reply sets SSTAT1, so waiting on it shows the status cycle has
                // begun.
                Ui.Until(() => Ui.Text(f, "SSTAT1") == "OFF");
                Assert.Equal("25.04 C", Ui.Text(f, "DegC"));
                Assert.Equal("12.00 V", Ui.Text(f, "Volts"));
                // The same label carries the amplifier current and temperature: 0.0 A with
                // transmit off here, 2.0 A once it is on further down.
                Assert.Equal("0.0 A  40.0 C", Ui.Text(f, "PA1I"));
                Assert.True(Ui.Lit(f, "Connect_Led"));
                Assert.True(Ui.Lit(f, "Tx_Led"));
                Assert.True(Ui.Lit(f, "Rec_Led"));
                Assert.False(Ui.Lit(f, "TX1LED"));
                // Counting log lines before and after 3000 ms measures the status rate; the range
                // 2 to 4 leaves a line of slack either side of one per second.
                int asked = Ui.Unit().Split('\n').Length;
                Thread.Sleep(3000);
                Assert.InRange(Ui.Unit().Split('\n').Length - asked, 2, 4);
            }
            finally { Ui.Close(f); }
        }

        [Fact]
        public void TransmitNeedsUnitDataThenTurnsOnAndOff()
        {
            TortoiseMain f = Ui.Open();
            try
            {
                // Clicking transmit with no connection must stop at a message box and never reach
                // the unit.
                Ui.Click(f, "TX1_ON_OFF_Click");
                string text;
                Ui.Press(Ui.MessageBox(out text), "OK");
                Assert.Equal("UNIT DATA REQUIRED", text);
            }
            finally { Ui.Close(f); }
            // 'A' starts the transmit-on command, as the Contains check below shows, so no such
            // line may appear in the log.
            Assert.DoesNotContain("\nA ", Ui.Unit());

            f = Ui.Connect();
            try
            {
                // Controls may only be touched on the UI thread, so both fields are set through
                // Do, which needs a return value, hence the 0.
                Ui.Do(() => { f.Controls.Find("TX1Freq", true)[0].Text = "1960.5"; f.Controls.Find("TX1Power", true)[0].Text = "30"; return 0; });
                Ui.Click(f, "TX1_ON_OFF_Click");
                Ui.Until(() => Ui.Text(f, "SSTAT1") == "ON");
                // The 1960.5 typed in MHz reaches the unit as 1960500000 Hz, with the power passed
                // through as 30 dB.
                Assert.Contains("A on 1960500000 Hz 30 dB", Ui.Unit());
                Assert.True(Ui.Lit(f, "TX1LED"));
                Assert.Equal("2.0 A  40.0 C", Ui.Text(f, "PA1I"));
                // The unit's status rewrites both fields in its own format, four decimals for the
                // frequency and one for the power.
                Ui.Until(() => Ui.Text(f, "TX1Freq") == "1960.5000" && Ui.Text(f, "TX1Power") == "30.0");

                Ui.Click(f, "TX1_ON_OFF_Click");
                Ui.Until(() => Ui.Text(f, "SSTAT1") == "OFF");
                Assert.Contains("C off", Ui.Unit());
                Assert.False(Ui.Lit(f, "TX1LED"));
            }
            finally { Ui.Close(f); }
        }

        /// <summary>
        /// Opens the rename dialog from band 2's button and checks it starts with the band's
        /// current name. It then types the new name and closes the dialog with the given button.
        /// </summary>
        static void Rename(TortoiseMain f, string name, string button)
        {
            Ui.Click(f, "T1B2_Click");
            BandText dialog = Ui.Dialog<BandText>();
            Assert.Equal(Ui.Text(f, "T1B2"), Ui.Text(dialog, "BandName"));
            Ui.Set(dialog, "BandName", name);
            Ui.Press(dialog, button);
        }

        [Fact]
        public void RenameShowsTheNameAndProgramWritesItIntoTheUnit()
        {
            TortoiseMain f = Ui.Connect();
            try
            {
                // Cancel keeps the old name. OK changes only the label, and the 1500 ms wait shows
                // that no 'y' write reached the unit.
                Rename(f, "ALPHA", "Cancel");
                Assert.Equal("BAND 2", Ui.Text(f, "T1B2"));
                Rename(f, "ALPHA", "OK");
                Assert.Equal("ALPHA", Ui.Text(f, "T1B2"));
                Thread.Sleep(1500);
                Assert.DoesNotContain("\ny ", Ui.Unit());

                // Program writes the sector's names into the unit; the log line lists band 1 and
                // the new band 2 side by side.
                Rename(f, "ZULU", "Program");
                Assert.Equal("ZULU", Ui.Text(f, "T1B2"));
                Ui.Until(() => Ui.Unit().Contains("y TX1 sector 0 names 'BAND 1  ZULU"));
                Rename(f, "BETA", "OK");
                // GetBandText reads the names back from the unit, so the label returns from the
                // local BETA to the programmed ZULU.
                Ui.Do(() => { f.GetBandText(); return 0; });
                Ui.Until(() => Ui.Text(f, "T1B2") == "ZULU");
            }
            finally
            {
                Rename(f, "BAND 2", "Program");     // the unit keeps the name: put the stand-in's back
                Ui.Until(() => Ui.Unit().Contains("names 'BAND 1  BAND 2"));
                Ui.Close(f);
            }
        }

        [Fact]
        public void CdmaParametersAreSentAndCancelSendsNothing()
        {
            TortoiseMain f = Ui.Connect();
            try
            {
                Ui.Click(f, "btnCDMA_Click");
                CdmaParms dialog = Ui.Dialog<CdmaParms>();
                // Cancel leaves Send false and sends nothing.
                Ui.Press(dialog, "Cancel");
                Assert.False(dialog.Send);

                // The next status request comes at once after Send, while the USB line has yet to write the command
                Ui.Click(f, "btnCDMA_Click", () =>
                {
                    // Zeroing Ttick and calling the tick handler directly makes a status tick
                    // happen at once, not on the timer.
                    typeof(TortoiseMain).GetField("Ttick", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, (short)0);
                    typeof(TortoiseMain).GetMethod("Tortoise_Timer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, EventArgs.Empty });
                });
                dialog = Ui.Dialog<CdmaParms>();
                // Set writes each field's Text property, the same as typing does.
                Ui.Set(dialog, "PnOffset", "168");     // the fields' text, as typing sets it
                Ui.Set(dialog, "Chip", "12");
                Ui.Set(dialog, "Subchip", "3");
                Ui.Set(dialog, "CallDelay", "250");
                Ui.Press(dialog, "Send");
                Ui.Until(() => Ui.Unit().Contains("\na "));
                Assert.Contains("a count 3 burst delay 0 call delay 250 lines '     CDMA Parameters' '-------------------------' "
                    + "'PN Offset: 168' 'Chip: 12' 'Subchip: 3'\n", Ui.Unit());
                // Exactly one 'a' line proves the command was sent once despite the status tick
                // that raced it.
                Assert.Single(Ui.Unit().Split('\n'), l => l.StartsWith("a "));
            }
            finally { Ui.Close(f); }
        }

        [Fact]
        public void ExitWhileConnectedClosesTheConnectionAndEndsTheThreads()
        {
            TortoiseMain f = Ui.Connect();
            // The thread is read before Exit, because the form is disposed afterwards.
            var usb = (Thread)Ui.Field(f, "USB_Service_Thread");
            Ui.Click(f, "exitToolStripMenuItem_Click");
            Ui.Until(() => f.IsDisposed);
            // Join returns true only if the USB thread ended within 2000 ms.
            Assert.True(usb.Join(2000));

            Registry.SetValue(Ui.KeyPath, "MAC", Ui.UnitMac);
            f = Ui.Open();
            Ui.Click(f, "Connect_Click");
            Ui.UnitData(f);
            var socket = (System.Net.Sockets.Socket)Ui.Field(f, "Tortoise_Socket");
            Ui.Click(f, "exitToolStripMenuItem_Click");
            Ui.Until(() => f.IsDisposed);
            Assert.False(socket.Connected);
            Thread.Sleep(1000);
            // After a second no form may be left open; the first open form's title is returned so
            // that a failure names it.
            Assert.Empty(Ui.Do(() => Application.OpenForms.Count == 0 ? "" : Application.OpenForms[0].Text));
        }
    }
}
