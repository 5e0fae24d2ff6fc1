/*
 * Swaps the Base64 symbols '+' and '/' for '!' and '-', and back again, leaving letters, digits
 * and '=' padding alone; for example "a+b/" becomes "a!b-".
 */
using System;

namespace IxreVik.Common
{
    public class Base64
    {
        public static string ToNormalBase64(string base64)
        {
            base64 = base64.Replace('!', '+').Replace('-', '/');
            return base64;
        }
        public static string ToMoreCompatibleBase64(string base64)
        {
            base64 = base64.Replace('+', '!').Replace('/', '-');
            return base64;
        }
    }
}
