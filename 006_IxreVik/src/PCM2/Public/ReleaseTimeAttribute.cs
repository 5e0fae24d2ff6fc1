/*
 * Assembly attribute that parses a release time string into a DateTime when it is constructed.
 */
using System;

namespace PCM2.Public
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ReleaseTimeAttribute : Attribute
    {
        // 构造函数接收时间字符串作为参数
        public ReleaseTimeAttribute(string releaseDateString)
        {
            // Throws on null or unparsable text, and parsing follows the current culture.
            ReleaseDate = DateTime.Parse(releaseDateString);
        }

        // 由时间字符串转换得到的 DateTime
        public DateTime ReleaseDate { get; private set; }
    }
}
