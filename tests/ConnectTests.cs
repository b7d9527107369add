using System;
using Microsoft.Win32;
using Xunit;

namespace Tortoise.Tests
{
    // The three connections, against the unit stand-in
    public class ConnectTests
    {
        [Fact]
        public void TcpIpFindsTheUnitByItsMacAndReadsIt()
        {
            Registry.SetValue(Ui.KeyPath, "MAC", Ui.UnitMac);
            TortoiseMain f = Ui.Open();
            try
            {
                Ui.Click(f, "Connect_Click");
                Ui.UnitData(f);
                Assert.Equal(Ui.UnitAddress, Ui.Text(f, "Tortoise_IPADDRESS"));
            }
            finally { Ui.Close(f); }
        }

        [Fact]
        public void TcpIpAsksForTheMacWhileNoneIsSet()
        {
            Registry.SetValue(Ui.KeyPath, "MAC", "");
            TortoiseMain f = Ui.Open();
            try
            {
                Ui.Click(f, "Connect_Click");
                string text;
                Ui.Press(Ui.MessageBox(out text), "OK");
                Assert.Equal("Please Enter Supplied MAC", text);
                GetMAC dialog = Ui.Dialog<GetMAC>();
                Ui.Set(dialog, "MAC", Ui.UnitMac);
                Ui.Press(dialog, "OK");
                Assert.Equal(Ui.UnitMac, Registry.GetValue(Ui.KeyPath, "MAC", null));
            }
            finally { Ui.Close(f); }
        }

        [Fact]
        public void TcpIpWithAMacThatNoUnitHasCantFindIt()
        {
            Registry.SetValue(Ui.KeyPath, "MAC", "009.009.009");
            TortoiseMain f = Ui.Open();
            try
            {
                Ui.Click(f, "Connect_Click");
                string text;
                var box = Ui.MessageBox(out text);
                Assert.Equal("Can't find MAC", text);
                Ui.Press(box, "OK");
                Assert.Equal(0, f.LANConnect);
            }
            finally { Ui.Close(f); }
        }

        [Fact]
        public void Rs232OpensThePortChosenInUtilities()
        {
            TortoiseMain f = Ui.Open();
            try
            {
                Ui.Click(f, "rS232ToolStripMenuItem_Click");
                SetDefaultSerial serial = Ui.Dialog<SetDefaultSerial>();
                Ui.Set(serial, "COM3", true);
                Ui.Press(serial, "OK");
                Ui.Click(f, "RS232_Click");
                Ui.UnitData(f);
                Assert.Equal(1, f.RS232Connect);
                Assert.Equal("COM3", ((System.IO.Ports.SerialPort)Ui.Field(f, "Tortoise_RS232")).PortName);
            }
            finally { Ui.Close(f); }
        }

        [Fact]
        public void UsbOpensTheUnitThroughTheDriver()
        {
            TortoiseMain f = Ui.Open();
            try
            {
                Ui.Click(f, "USB_Click");
                Ui.UnitData(f);
                Assert.Equal(1, f.USBConnect);
            }
            finally { Ui.Close(f); }
        }
    }
}
