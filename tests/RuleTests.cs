/*
 * Tests the rules the jobs rest on: packet framing in both directions, the mapping from status
 * bits to colour and text, and the conversions from raw unit values to display units. These calls
 * go straight to the window's methods, skipping the user interface, and read private fields
 * through reflection.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace Tortoise.Tests
{
    // The rules the jobs rest on: framing, status bits and the conversions the display uses
    public class RuleTests
    {
        [Fact]
        public void FramingEscapesADc1BothWays()
        {
            TortoiseMain f = Ui.Open();
            try
            {
                byte[] framed = Ui.Do(() =>
                {
                    // Connected is set by reflection so that TortoiseCommand frames the bytes
                    // without a real unit.
                    typeof(TortoiseMain).GetField("Connected", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(f, true);
                    f.TortoiseCommand(new byte[] { 0x41, 0x11, 0x42 }, 3);
                    typeof(TortoiseMain).GetField("Send_Cmd", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(f, false);
                    // Cmdlen gives how many bytes of FormattedCmd the frame fills.
                    var sent = new byte[(int)Ui.Field(f, "Cmdlen")];
                    Array.Copy(f.FormattedCmd, sent, sent.Length);
                    return sent;
                });
                // 41 11 42 becomes DC1 DC2 as the start, then 41, the data DC1 escaped as 11 14,
                // then 42, and DC1 DC3 to end.
                Assert.Equal(new byte[] { 0x11, 0x12, 0x41, 0x11, 0x14, 0x42, 0x11, 0x13 }, framed);

                // a stray byte and a DC1 that starts no packet are passed over; the packet ends only at DC1 DC3
                byte[] received = { 0x55, 0x11, 0x41, 0x11, 0x12, 0x49, 0x11, 0x14, 0x13, 0x12, 0x11, 0x13 };
                // ServiceReceive takes one byte at a time and returns true once a whole packet has
                // arrived.
                bool[] done = Ui.Do(() => Array.ConvertAll(received, b => f.ServiceReceive(b)));
                // 55 is stray and 11 41 is no start; 11 12 starts the packet and only the final 11
                // 13 completes it.
                Assert.Equal(received.Length - 1, Array.IndexOf(done, true));
                var data = (byte[])Ui.Field(f, "ReceiveData");
                // The payload is 49, the 11 14 escape turned back into 11, then 13 and 12, which
                // are plain data without a DC1 before them.
                Assert.Equal(new byte[] { 0x49, 0x11, 0x13, 0x12 }, new ArraySegment<byte>(data, 0, 4));
            }
            finally { Ui.Close(f); }
        }

        [Fact]
        public void EachStatusBitHasItsColourAndText()
        {
            TortoiseMain f = Ui.Open();
            try
            {
                // Each case gives a status byte, its colour index, the SSTAT1 text and whether
                // TX1_ON is set. The 0x32 case holds both on bits and 0x02, and it still shows BAD
                // MATCH.
                var cases = new[]
                {
                    Tuple.Create((byte)0x00, 0, "OFF", false),
                    Tuple.Create((byte)0x01, 0, "OFF", false),
                    Tuple.Create((byte)0x10, 1, "ON", true),
                    Tuple.Create((byte)0x20, 1, "ON", true),
                    Tuple.Create((byte)0x40, 2, "RAMPING", true),
                    Tuple.Create((byte)0x80, 3, "RF UNLOCK", false),
                    Tuple.Create((byte)0x08, 3, "DAC ERROR", false),
                    Tuple.Create((byte)0x04, 3, "DAC ERROR", false),
                    Tuple.Create((byte)0x02, 3, "BAD MATCH", false),
                    Tuple.Create((byte)0x32, 3, "BAD MATCH", false),
                };
                foreach (var c in cases)
                {
                    Assert.Equal(c.Item2, f.StatusColor(c.Item1));
                    // TX_Status changes controls, so it runs on the UI thread; StatusColor only
                    // returns a value.
                    Ui.Do(() => { f.TX_Status(1, c.Item1); return 0; });
                    Assert.Equal(c.Item3, Ui.Text(f, "SSTAT1"));
                    Assert.Equal(c.Item4, (bool)Ui.Field(f, "TX1_ON"));
                }
            }
            finally { Ui.Close(f); }
        }

        [Fact]
        public void ConversionsForTheDisplay()
        {
            // The window is built on the UI thread but never shown, since these are pure
            // calculations.
            TortoiseMain f = Ui.Do(() => new TortoiseMain());
            try
            {
                // The low and high 16-bit words put back together give 1960500000 again.
                Assert.Equal(1960500000.0, f.TortoiseFreq(1960500000 & 0xFFFF, 1960500000 >> 16, 0));
                // 64000 + 22964 × 65536 + 1 × 2^32 = 1,505,032,704 + 4,294,967,296 =
                // 5,800,000,000.
                Assert.Equal(5800000000.0, f.TortoiseFreq(64000, 22964, 1));     // the high word weighs 2^32
                // Both values fit 10^((dB − 30) / 10): 30 gives 1 W and 47 gives 10^1.7, about
                // 50.12 W.
                Assert.Equal(1.0, f.dB_To_Watt(30.0), 6);
                Assert.Equal(50.12, f.dB_To_Watt(47.0), 2);
                Assert.Equal(12.00, f.AdtoV(821), 2);
                Assert.Equal(40.0, f.PAT_to_C(225), 1);
                // Two points fix the temperature scale: count 0 is −50 C and count 225 is 40 C.
                Assert.Equal(-50.0, f.PAT_to_C(0), 6);
                Assert.Equal(2.0, f.VtoI(166), 1);
            }
            finally { Ui.Do(() => { f.Dispose(); return 0; }); }
        }
    }
}
