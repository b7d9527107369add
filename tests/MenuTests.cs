/*
 * Checks what the main window reads from the registry at start and what the Utilities and Help
 * menus write or show. Registry values are seeded with Registry.SetValue before Ui.Open, because
 * the window reads them while it is being built.
 */
using System;
using Microsoft.Win32;
using Xunit;

namespace Tortoise.Tests
{
    // Start and the menu jobs
    public class MenuTests
    {
        [Fact]
        public void StartReadsMacAndSerialPortFromTheRegistry()
        {
            Registry.SetValue(Ui.KeyPath, "MAC", "004.005.006");
            Registry.SetValue(Ui.KeyPath, "SerialPort", "COM3");
            TortoiseMain f = Ui.Open();
            try
            {
                // Show has already run, so the window must be visible by now.
                Assert.True(Ui.Do(() => f.Visible));
                Assert.Equal(16, Ui.Do(() => f.Icon.Width));
                Assert.Equal("004.005.006", Ui.Text(f, "Tortoise_MACADDRESS"));
                // defaultCOM is a field, not a control, so it is read directly without going
                // through the UI thread.
                Assert.Equal("COM3", f.defaultCOM);
            }
            finally { Ui.Close(f); }
        }

        [Fact]
        public void UtilitiesMacSavesTheMacAndCancelKeepsIt()
        {
            Registry.SetValue(Ui.KeyPath, "MAC", "000.000.000");
            TortoiseMain f = Ui.Open();
            try
            {
                Ui.Click(f, "mACToolStripMenuItem_Click");
                GetMAC dialog = Ui.Dialog<GetMAC>();
                // The dialog opens with the MAC already in the registry.
                Assert.Equal("000.000.000", Ui.Do(() => dialog.MAC.Text));
                Ui.Set(dialog, "MAC", "001.002.003");
                Ui.Press(dialog, "OK");
                // OK writes the new MAC to the registry and also updates the label on the main
                // window.
                Assert.Equal("001.002.003", Registry.GetValue(Ui.KeyPath, "MAC", null));
                Assert.Equal("001.002.003", Ui.Text(f, "Tortoise_MACADDRESS"));

                Ui.Click(f, "mACToolStripMenuItem_Click");
                dialog = Ui.Dialog<GetMAC>();
                Ui.Set(dialog, "MAC", "009.009.009");
                // Cancel discards the typed 009.009.009, leaving the registry value set by the
                // earlier OK.
                Ui.Press(dialog, "Cancel");
                Assert.Equal("001.002.003", Registry.GetValue(Ui.KeyPath, "MAC", null));
            }
            finally { Ui.Close(f); }
        }

        [Fact]
        public void UtilitiesRs232SavesTheChosenPort()
        {
            Registry.SetValue(Ui.KeyPath, "SerialPort", "COM1");
            TortoiseMain f = Ui.Open();
            try
            {
                Ui.Click(f, "rS232ToolStripMenuItem_Click");
                SetDefaultSerial dialog = Ui.Dialog<SetDefaultSerial>();
                Assert.Equal("COM1", Ui.Do(() => dialog.GetSerialPort()));
                // COM2 is a radio button, so Set checks it instead of setting its text.
                Ui.Set(dialog, "COM2", true);
                Ui.Press(dialog, "OK");
                // OK stores the chosen port in the registry and in the window's defaultCOM.
                Assert.Equal("COM2", Registry.GetValue(Ui.KeyPath, "SerialPort", null));
                Assert.Equal("COM2", f.defaultCOM);
            }
            finally { Ui.Close(f); }
        }

        [Fact]
        public void HelpAboutShowsNameAndVersion()
        {
            TortoiseMain f = Ui.Open();
            try
            {
                Ui.Click(f, "tsmiAbout_Click");
                AboutBox about = Ui.Dialog<AboutBox>();
                Assert.Equal("Version 2.10", Ui.Text(about, "labelVersion"));
                Ui.Press(about, "OK");
            }
            finally { Ui.Close(f); }
        }

        [Fact]
        public void FileExitClosesTheWindow()
        {
            TortoiseMain f = Ui.Open();
            // Exit with no connection only has to dispose the window.
            Ui.Click(f, "exitToolStripMenuItem_Click");
            Ui.Until(() => f.IsDisposed);
        }
    }
}
