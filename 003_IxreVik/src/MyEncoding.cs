/*
 * Maps a set of encoding indices to a name and a code page through two parallel arrays, both
 * filled by the static constructor. Each index constant from GB2312 to OTHER selects the same slot
 * in Names and CodePages, and TOTALTYPES sets the length of both arrays.
 */
using TorteRa;

namespace IxreVik
{
    public class MyEncoding
    {
        static LogWrapper log = MyLogManager.GetLogger(typeof(MyEncoding).FullName, true);

        /// <summary>
        /// The indices run from 0 to 23 without gaps, so every slot of both arrays is assigned
        /// below; a new index must stay below TOTALTYPES or TOTALTYPES must grow with it.
        /// </summary>
        public static readonly int GB2312 = 0;
        public static readonly int GBK = 1;
        public static readonly int GB18030 = 2;
        public static readonly int HZ = 3;
        public static readonly int BIG5 = 4;
        public static readonly int CNS11643 = 5;
        public static readonly int UTF8 = 6;
        public static readonly int UTF8T = 7;
        public static readonly int UTF8S = 8;
        public static readonly int UNICODE = 9;
        public static readonly int UNICODET = 10;
        public static readonly int UNICODES = 11;
        public static readonly int ISO2022CN = 12;
        public static readonly int ISO2022CN_CNS = 13;
        public static readonly int ISO2022CN_GB = 14;
        public static readonly int EUC_KR = 15;
        public static readonly int CP949 = 16;
        public static readonly int ISO2022KR = 17;
        public static readonly int JOHAB = 18;
        public static readonly int SJIS = 19;
        public static readonly int EUC_JP = 20;
        public static readonly int ISO2022JP = 21;
        public static readonly int ASCII = 22;
        public static readonly int OTHER = 23;
        /// <summary>
        /// One more than OTHER, the highest index, and used as the array length.
        /// </summary>
        public static readonly int TOTALTYPES = 24;

        /// <summary>
        /// SIMP and TRAD are a separate two-value set that is not counted in TOTALTYPES.
        /// </summary>
        public static readonly int SIMP = 0;
        public static readonly int TRAD = 1;

        /// <summary>
        /// Several indices share a name, so a name does not lead back to a single index: UTF8,
        /// UTF8T and UTF8S all read UTF-8.
        /// </summary>
        public static readonly string[] Names = new string[TOTALTYPES];
        public static readonly int[] CodePages = new int[TOTALTYPES];

        /// <summary>
        /// Runs once before the class is first used, so both arrays are filled before any static
        /// member is read.
        /// </summary>
        static MyEncoding()
        {
            Names[GB2312] = "GB2312";
            Names[GBK] = "GBK";
            Names[GB18030] = "GB18030";
            Names[HZ] = "HZ-GB-2312";
            Names[BIG5] = "BIG5";
            Names[CNS11643] = "EUC-TW";
            Names[UTF8] = "UTF-8";
            Names[UTF8T] = "UTF-8";
            Names[UTF8S] = "UTF-8";
            Names[UNICODE] = "UTF-16"; // UTF-16LE
            Names[UNICODET] = "UTF-16";
            Names[UNICODES] = "UTF-16";
            Names[ISO2022CN] = "ISO-2022-CN";
            Names[ISO2022CN_CNS] = "ISO-2022-CN-EXT";
            Names[ISO2022CN_GB] = "ISO-2022-CN-EXT";
            Names[EUC_KR] = "EUC-KR";
            Names[CP949] = "x-windows-949";
            Names[ISO2022KR] = "ISO-2022-KR";
            Names[JOHAB] = "Johab";
            Names[SJIS] = "Shift_JIS";
            Names[EUC_JP] = "EUC-JP";
            Names[ISO2022JP] = "ISO-2022-JP";
            Names[ASCII] = "ASCII";
            Names[OTHER] = "OTHER";

            // Indices that share a name also share a code page, as the three UNICODE variants all
            // map to 1200, while ISO2022CN and ISO2022CN_CNS differ in name yet both map to 50227.
            CodePages[GB2312] = 20936;
            CodePages[GBK] = 936;
            CodePages[GB18030] = 54936;
            CodePages[HZ] = 52936;
            CodePages[BIG5] = 950;
            CodePages[CNS11643] = 51950;
            CodePages[UTF8] = 65001;
            CodePages[UTF8T] = 65001;
            CodePages[UTF8S] = 65001;
            CodePages[UNICODE] = 1200;// UTF-16LE
            CodePages[UNICODET] = 1200;
            CodePages[UNICODES] = 1200;
            CodePages[ISO2022CN] = 50227;
            CodePages[ISO2022CN_CNS] = 50227;
            CodePages[ISO2022CN_GB] = 50227;
            CodePages[EUC_KR] = 51949;
            CodePages[CP949] = 949;
            CodePages[ISO2022KR] = 50225;
            CodePages[JOHAB] = 1361;
            CodePages[SJIS] = 932;
            CodePages[EUC_JP] = 51932;
            CodePages[ISO2022JP] = 50220;
            CodePages[ASCII] = 20127;
            // -1 is not a valid code page, so this entry cannot be passed to Encoding.GetEncoding
            // as it stands.
            CodePages[OTHER] = -1;

        }
    }
}
