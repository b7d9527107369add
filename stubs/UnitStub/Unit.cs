// Stand-in for the RF transmitter unit, which is a device and is not here. It answers the program's
// discovery on UDP port 30718 and its commands on TCP port 10001 (and, through socat, on the serial
// line and the USB line), from a small state of its own: the transmitter's frequency, power and
// on/off, and the band names. It prints each command it receives.
// Usage: UnitStub.exe [address, default 127.0.0.2] [MAC, default 00-20-4A-01-02-03]
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnitStub
{
    class Unit
    {
        const byte DC1 = 0x11, DC2 = 0x12, DC3 = 0x13, DC4 = 0x14;
        static readonly object gate = new object();
        static IPAddress address;
        static byte[] mac;
        static UInt32 frequency;            // Hz
        static UInt16 power;                // tenths of dB
        static bool on;
        static byte[] names = Encoding.ASCII.GetBytes("BAND 1  BAND 2  BAND 3  BAND 4  BAND 5  BAND 6  BAND 7  BAND 8  ");

        static void Main(string[] args)
        {
            address = IPAddress.Parse(args.Length > 0 ? args[0] : "127.0.0.2");
            mac = (args.Length > 1 ? args[1] : "00-20-4A-01-02-03").Split('-').Select(h => Convert.ToByte(h, 16)).ToArray();
            Socket direct = Udp(new IPEndPoint(address, 30718));
            Socket broadcast = Udp(new IPEndPoint(IPAddress.Broadcast, 30718));
            new Thread(() => Discovery(broadcast, direct)).Start();
            new Thread(() => Discovery(direct, direct)).Start();
            var listener = new TcpListener(address, 10001);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            Log("unit " + BitConverter.ToString(mac) + " listening on " + address + ", UDP 30718 and TCP 10001");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)).Start();
            }
        }

        static void Log(string line)
        {
            lock (gate) { Console.WriteLine(line); Console.Out.Flush(); }
        }

        static Socket Udp(IPEndPoint at)
        {
            var s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            s.EnableBroadcast = true;
            s.Bind(at);
            return s;
        }

        // 00 00 00 F8 asks who is there, 00 00 00 F6 asks for the MAC; the answer's byte 3 is the query's plus one
        static void Discovery(Socket from, Socket reply)
        {
            var query = new byte[64];
            while (true)
            {
                EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                int n = from.ReceiveFrom(query, ref sender);
                if (n != 4 || query[0] != 0 || query[1] != 0 || query[2] != 0 || (query[3] != 0xF8 && query[3] != 0xF6)) continue;
                var answer = new byte[30];
                answer[3] = (byte)(query[3] + 1);
                Array.Copy(mac, 0, answer, 24, 6);
                Log("UDP " + query[3].ToString("X2") + " from " + sender);
                reply.SendTo(answer, sender);
            }
        }

        // Packets are DC1 DC2 <payload> DC1 DC3; a DC1 in the payload goes as DC1 DC4
        static void Serve(TcpClient client)
        {
            var stream = client.GetStream();
            var packet = new System.Collections.Generic.List<byte>();
            bool inPacket = false, sync = false;
            int b, last = -1;
            while ((b = stream.ReadByte()) >= 0)
            {
                if (!inPacket)
                {
                    if (last == DC1 && b == DC2) { inPacket = true; packet.Clear(); }
                    last = b;
                    continue;
                }
                if (sync)
                {
                    sync = false;
                    if (b == DC4) { packet.Add(DC1); continue; }
                    inPacket = false;
                    last = -1;
                    if (b != DC3 || packet.Count == 0) continue;
                    byte[] answer = Frame(Answer(packet.ToArray()));
                    stream.Write(answer, 0, answer.Length);
                    continue;
                }
                if (b == DC1) sync = true; else packet.Add((byte)b);
            }
            client.Close();
        }

        static byte[] Frame(byte[] payload)
        {
            var framed = new System.Collections.Generic.List<byte> { DC1, DC2 };
            foreach (byte b in payload)
            {
                framed.Add(b);
                if (b == DC1) framed.Add(DC4);
            }
            framed.Add(DC1);
            framed.Add(DC3);
            return framed.ToArray();
        }

        static void Put16(byte[] a, int at, int v) { a[at] = (byte)v; a[at + 1] = (byte)(v >> 8); }

        static void Put32(byte[] a, int at, UInt32 v) { Put16(a, at, (int)(v & 0xFFFF)); Put16(a, at + 2, (int)(v >> 16)); }

        static string Text(byte[] a, int at, int length) { return Encoding.ASCII.GetString(a, at, length).TrimEnd('\0'); }

        static byte[] Answer(byte[] p)
        {
            byte[] a = new byte[] { p[0] };
            lock (gate)
            {
                switch ((char)p[0])
                {
                    case 'G':           // band table: 8 bands of low edge, high edge (three words each), min and max power
                        a = new byte[194];
                        for (int i = 0; i < 8; i++)
                        {
                            int j = 66 + 16 * i;
                            Put32(a, j, (UInt32)(1930 + 5 * i) * 1000000);
                            Put32(a, j + 6, (UInt32)(1935 + 5 * i) * 1000000);
                            Put16(a, j + 12, 100);
                            Put16(a, j + 14, 400 + 10 * i);
                        }
                        Log("G band table");
                        break;
                    case 'H':           // unit text: firmware, serial number, IP address
                        a = new byte[194];
                        Encoding.ASCII.GetBytes("FW 2.10").CopyTo(a, 40);
                        Encoding.ASCII.GetBytes("SN0042").CopyTo(a, 77);
                        Encoding.ASCII.GetBytes(address.ToString()).CopyTo(a, 119);
                        Log("H unit text");
                        break;
                    case 'Y':           // band names
                        a = new byte[65];
                        names.CopyTo(a, 1);
                        Log("Y band names");
                        break;
                    case 'I':           // status, A/D counts: 154 is 25 C, 821 is 12 V, 225 is 40 C on a PA, 166 is 2 A
                        a = new byte[57];
                        Put32(a, 1, frequency);
                        Put16(a, 5, power);
                        a[8] = (byte)(on ? 0x30 : 0);
                        Put16(a, 23, 225);
                        Put16(a, 25, on ? 166 : 0);
                        Put16(a, 53, 154);
                        Put16(a, 55, 821);
                        Log("I status");
                        break;
                    case 'A':           // transmitter on at a frequency and power
                        frequency = BitConverter.ToUInt32(p, 1);
                        power = BitConverter.ToUInt16(p, 5);
                        on = true;
                        Log("A on " + frequency + " Hz " + power / 10.0 + " dB");
                        break;
                    case 'C':
                        on = false;
                        Log("C off");
                        break;
                    case 'y':           // program band names: TX, sector, 64 bytes
                        if (p[1] == 1 && p[2] == 0) Array.Copy(p, 3, names, 0, 64);
                        Log("y TX" + p[1] + " sector " + p[2] + " names '" + Text(p, 3, 64).Replace('\0', ' ') + "'");
                        break;
                    case 'a':           // CDMA parameters: count, burst delay, call delay, then lines ending in 0
                        string[] lines = Text(p, 12, p.Length - 12).Split('\0').Where(l => l.Length > 0).ToArray();
                        Log("a count " + p[1] + " burst delay " + BitConverter.ToUInt32(p, 2) + " call delay " + BitConverter.ToUInt32(p, 6)
                            + " lines '" + string.Join("' '", lines) + "'");
                        break;
                    default:
                        Log((char)p[0] + " (not known)");
                        break;
                }
            }
            a[0] = p[0];
            return a;
        }
    }
}
