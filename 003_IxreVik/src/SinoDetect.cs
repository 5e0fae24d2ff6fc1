using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UtfUnknown;

namespace IxreVik
{
    /// <summary>
    /// Guesses the encoding of a stream's remaining bytes (with UTF.Unknown) and gives it as the
    /// code page of the matching MyEncoding entry.
    /// </summary>
    public class SinoDetect
    {
        /// <summary>
        /// Guessed names that differ from MyEncoding.Names.
        /// </summary>
        private static readonly Dictionary<string, int> Aliases = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "utf-16le", MyEncoding.UNICODE },
            { "x-cp50227", MyEncoding.ISO2022CN_GB },
            { "cp949", MyEncoding.CP949 },
            { "ks_c_5601-1987", MyEncoding.CP949 },
            { "shift-jis", MyEncoding.SJIS },
        };

        static SinoDetect()
        {
            // Makes the code pages returned here (GBK, GB18030, Big5, Shift_JIS...) available to
            // Encoding.GetEncoding.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Returns a value of MyEncoding.CodePages; OTHER's -1 when nothing fits.
        /// </summary>
        public int detectEncoding(Stream stream)
        {
            var name = CharsetDetector.DetectFromStream(stream).Detected?.EncodingName;
            var index = MyEncoding.OTHER;
            if (name != null && !Aliases.TryGetValue(name, out index))
            {
                index = Array.FindIndex(MyEncoding.Names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                {
                    index = MyEncoding.OTHER;
                }
            }
            return MyEncoding.CodePages[index];
        }
    }
}
