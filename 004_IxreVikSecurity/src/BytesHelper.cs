/*
 * Converts between strings, hex text and byte arrays, and compares two arrays element by element.
 * The hex readers drop surrounding whitespace and every dash, then read fixed-width groups of
 * characters. ToHex can put a dash after every few bytes, which FromHex accepts back.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IxreVik.Security
{
    public static class BytesHelper
    {
        public static byte[] GetBytesFromString(string str)
        {
            var data = Encoding.UTF8.GetBytes(str);
            return data;
        }

        public static byte[] FromHex(string hex)
        {
            hex = hex.Trim();
            hex = hex.Replace("-", ""); // e.g. 00-1B-21-A0-33-40

            var buffer = new List<byte>();
            // Takes two characters per byte, so the dash-free text needs an even length; with an
            // odd length, hex[i + 1] runs past the end and throws.
            for (int i = 0; i < hex.Length; i += 2)
            {
                var s1 = hex[i];
                var s2 = hex[i + 1];
                var s = new string(new char[] { s1, s2 });
                var d = byte.Parse(s, System.Globalization.NumberStyles.HexNumber);
                buffer.Add(d);
            }

            return buffer.ToArray();
        }

        public static string ToHex(byte[] data)
        {
            return ToHex(data, 0);
        }

        public static string ToHex(byte[] data, int cellByteLength)
        {
            var str = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                var b = data[i];
                var h = b.ToString("X2");
                str.Append(h);

                if (cellByteLength > 0)
                {
                    if ((i + 1) % cellByteLength == 0)
                        str.Append("-");
                }
            }

            var text = str.ToString();
            return text.TrimEnd('-');
        }

        public static byte[] FromUInt16Hex(string hex)
        {
            hex = hex.Trim();
            hex = hex.Replace("-", ""); // e.g. 001B-21A0-3340
            var buffer = new List<byte>();
            for (int i = 0; i < hex.Length; i += 4)
            {
                var s1 = hex[i];
                var s2 = hex[i + 1];
                var s3 = hex[i + 2];
                var s4 = hex[i + 3];
                var s = new string(new char[] { s1, s2, s3, s4 });
                var d = ushort.Parse(s, System.Globalization.NumberStyles.HexNumber);
                // BitConverter uses the machine's byte order, so on little-endian hardware "001B"
                // yields bytes 1B 00.
                buffer.AddRange(BitConverter.GetBytes(d));
            }

            return buffer.ToArray();
        }

        public static bool ArrayEqual(Array a, Array b)
        {
            // The same reference, including both null, counts as equal.
            if (a == b) return true;
            if (a == null) return false;
            if (b == null) return false;
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
            {
                if (!Equals(a.GetValue(i), b.GetValue(i)))
                    return false;
            }
            return true;
        }
    }
}
