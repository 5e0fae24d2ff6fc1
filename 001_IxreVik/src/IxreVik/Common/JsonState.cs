/*
 * Named states that a character-by-character JSON scanner moves between. The members after the
 * comment cover non-standard input such as // line comments.
 */
namespace IxreVik.Common
{
    /// <summary>
    /// discriminants for generate_json_params_from_string
    /// </summary>
    public enum JsonState
    {
        None,        //初始, 或逗号后
        InArray,
        PsKey,       //上一个(键/值)出现过;
        PsValue,     //上一个字符是 :
        InString,
        InEscape,    //"{\"a\":\"bxx\\\\\"}";

        /* 下面是panda-grid json 的几种特例情况的处理 */
        InOneLineComment,  // //
        InGAStringStart,
        InGAStringEnd,
        InGAString,
    }
}
