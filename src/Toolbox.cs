using System;

namespace Evrafen
{
    // Packs values into command buffers the way the unit reads them
    public class Toolbox
    {
        // Writes the four bytes of value at index, low byte first
        public static void ToBytes(UInt32 value, ref byte[] buffer, Int16 index)
        {
            for (int i = 0; i < 4; i++)
            {
                buffer[index + i] = (byte)(value & 0xFF);
                value >>= 8;
            }
        }

        // Writes one byte a character at index and returns how many were written
        public static Int16 ToBytes(string text, ref byte[] buffer, Int16 index)
        {
            Int16 i;
            for (i = 0; i < text.Length; i++)
            {
                buffer[index + i] = (byte)text[i];
            }
            return i;
        }
    }
}
