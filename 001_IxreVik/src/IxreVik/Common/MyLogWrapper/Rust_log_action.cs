/*
 * Callback that receives a RustLogLevel value, the logger category as target, and the message
 * text.
 */
namespace IxreVik.Common.MyLogWrapper
{
    public delegate void Rust_log_action(int level, string target, string msg);
}
