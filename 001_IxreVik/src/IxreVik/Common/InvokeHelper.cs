/*
 * Converts a pointer to zero-terminated bytes into a string using the given encoding, returning
 * null for a zero pointer or when reading fails.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace IxreVik.Common;

public class InvokeHelper
{
    private static TorteRa.LogWrapper _log = TorteRa.MyLogManager.GetLogger(nameof(IxreVik) + "." + nameof(Common) + "." + nameof(InvokeHelper), true);

    public static string PtrToString(IntPtr ptr, Encoding encoding)
    {
        if (ptr == IntPtr.Zero)
        {
            return null;
        }

        try
        {
            int count = 0;
            byte b;
            do
            {
                b = Marshal.ReadByte(ptr, count);
                ++count;
            } while (b != 0);

            // count includes the terminating zero, so one less byte is copied; e.g. bytes
            // 'h','i',0 give count 3 and 2 copied bytes.
            var bytes = new byte[count - 1];
            Marshal.Copy(ptr, bytes, 0, count - 1);
            return encoding.GetString(bytes);
        }
        catch (Exception exception)
        {
            _log.Error(exception.Message, exception);
            return null;
        }
    }
}
