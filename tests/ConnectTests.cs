/*
 * Each test writes the program's registry settings, opens the main form, drives it through Ui
 * helpers by handler name and closes it in finally, so a failed assertion leaves no form open. The
 * TCP/IP tests need a unit answering discovery and commands at Ui.UnitAddress, and one test adds
 * its own second unit on 127.0.0.3. Results are read from the connect flags LANConnect,
 * RS232Connect and USBConnect, which read 0 when not connected.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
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
            // The setting is written before Open, so anything the form reads at startup already
            // sees it.
            Registry.SetValue(Ui.KeyPath, "MAC", Ui.UnitMac);
            TortoiseMain f = Ui.Open();
            try
            {
                Ui.Click(f, "Connect_Click");
                Ui.UnitData(f);
                // By now discovery has filled the address box with the address of the unit whose
                // MAC matched.
                Assert.Equal(Ui.UnitAddress, Ui.Text(f, "Tortoise_IPADDRESS"));
            }
            finally { Ui.Close(f); }
        }

        [Fact]
        public void TcpIpAsksForTheMacWhileNoneIsSet()
        {
            // With no MAC, Connect first shows a message box and then the GetMAC dialog; the test
            // answers them in that order, and the entered MAC must end up in the registry.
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
            // No unit answers with this MAC, so Connect reports it and leaves LANConnect at 0.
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

        // A second unit at 127.0.0.3 that answers the discovery late, and takes a TCP connection only once asked
        class LateUnit : IDisposable
        {
            /// <summary>
            /// Its three parts are the last three bytes of the discovery answer, 7, 8 and 9, in
            /// decimal, which is how the program matches it.
            /// </summary>
            public const string Mac = "007.008.009";
            readonly Socket broadcast = Udp(IPAddress.Broadcast), direct = Udp(IPAddress.Parse("127.0.0.3"));
            TcpListener listener;

            public LateUnit()
            {
                // Background threads don't keep the test process alive while blocked in
                // ReceiveFrom; Dispose closes the sockets, which ends each loop through the
                // catches below.
                new Thread(() => Answer(broadcast)) { IsBackground = true }.Start();
                new Thread(() => Answer(direct)) { IsBackground = true }.Start();
            }

            static Socket Udp(IPAddress at)
            {
                var s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                s.EnableBroadcast = true;
                s.Bind(new IPEndPoint(at, 30718));
                return s;
            }

            void Answer(Socket from)
            {
                var query = new byte[64];
                EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                try
                {
                    while (from.ReceiveFrom(query, ref sender) > 0)
                    {
                        if (query[3] != 0xF8 && query[3] != 0xF6) continue;
                        var answer = new byte[30];
                        answer[3] = (byte)(query[3] + 1);
                        new byte[] { 0x00, 0x20, 0x4A, 7, 8, 9 }.CopyTo(answer, 24);
                        // Answering 200 ms late means the program has to keep listening after the
                        // first answers arrive in order to find this unit.
                        Thread.Sleep(200);
                        direct.SendTo(answer, sender);
                    }
                }
                catch (SocketException) { }             // closed at the end of the test
                catch (ObjectDisposedException) { }
            }

            Socket taken;
            /// <summary>
            /// Set on the accept callback's thread and polled from the test thread, hence volatile.
            /// </summary>
            public volatile bool Closed;

            // Takes one connection and, once the program's first command is in, closes its side of it
            public void AcceptAndClose()
            {
                listener = new TcpListener(IPAddress.Parse("127.0.0.3"), 10001);
                listener.Start();
                listener.BeginAcceptSocket(ar =>
                {
                    taken = listener.EndAcceptSocket(ar);
                    // Waits for the program's first command, then sends end of stream while the
                    // program still holds the connection open.
                    taken.Receive(new byte[64]);
                    taken.Shutdown(SocketShutdown.Send);
                    Closed = true;
                }, null);
            }

            public void Dispose()
            {
                broadcast.Close();
                direct.Close();
                // listener stays null when AcceptAndClose never ran.
                if (listener != null) listener.Stop();
                if (taken != null) taken.Close();
            }
        }

        [Fact]
        public void TcpIpWaitsForALateUnitAndLetsItRefuseOrCloseTheConnection()
        {
            Registry.SetValue(Ui.KeyPath, "MAC", LateUnit.Mac);
            TortoiseMain f = Ui.Open();
            var unit = new LateUnit();
            try
            {
                Ui.Click(f, "Connect_Click");
                string text;
                Ui.Press(Ui.MessageBox(out text), "OK");
                Assert.Contains("refused", text);
                // Discovery has already found the late unit even though the TCP connection failed.
                Assert.Equal("127.0.0.3", Ui.Text(f, "Tortoise_IPADDRESS"));
                Assert.Equal(0, f.LANConnect);

                // Now the unit accepts; the second Connect succeeds, the unit closes its side
                // (waited on for up to 30), and the program must notice and drop LANConnect back
                // to 0.
                unit.AcceptAndClose();
                Ui.Click(f, "Connect_Click");
                Ui.Until(() => unit.Closed, 30);
                Ui.Until(() => f.LANConnect == 0);
            }
            finally
            {
                Ui.Close(f);
                unit.Dispose();
            }
        }

        [Fact]
        public void Rs232OpensThePortChosenInUtilities()
        {
            // No COM9 is expected on the test machine, so opening it fails with a message box and
            // RS232Connect stays 0.
            Registry.SetValue(Ui.KeyPath, "SerialPort", "COM9");
            TortoiseMain f = Ui.Open();
            try
            {
                Ui.Click(f, "RS232_Click");     // a port this machine lacks
                string text;
                Ui.Press(Ui.MessageBox(out text), "OK");
                Assert.Equal(0, f.RS232Connect);

                // The Utilities menu item opens SetDefaultSerial; choosing COM3 there must change
                // the port the next RS232 click opens.
                Ui.Click(f, "rS232ToolStripMenuItem_Click");
                SetDefaultSerial serial = Ui.Dialog<SetDefaultSerial>();
                Ui.Set(serial, "COM3", true);
                Ui.Press(serial, "OK");
                Ui.Click(f, "RS232_Click");
                Ui.UnitData(f);
                Assert.Equal(1, f.RS232Connect);
                // The port name is read from the form's private serial port field.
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
                // After the USB click the unit data must be readable and USBConnect set to 1.
                Ui.Click(f, "USB_Click");
                Ui.UnitData(f);
                Assert.Equal(1, f.USBConnect);
            }
            finally { Ui.Close(f); }
        }
    }
}
