using TorteRa;
using Avalonia.Controls;
using System;
using System.Threading.Tasks;

namespace IxreVik.WpfControls;

/// <summary>
/// The desktop half of MyAvaloniaHelper: what the shared controls call. The Android half is
/// MyAvaloniaHelper.android.cs.
/// </summary>
public static partial class MyAvaloniaHelper
{
    private static LogWrapper _log = MyLogManager.GetLogger(typeof(MyAvaloniaHelper).FullName, true);

    /// <summary>
    /// TopLevel must be assigned before this is called. Otherwise the null access is caught and
    /// only logged.
    /// </summary>
    public static async Task CopyToClipboard(string text)
    {
        try
        {
            await TopLevel.Clipboard.SetTextAsync(text);
        }
        catch (Exception ex)
        {
            _log.Error(ex.ToString(), ex);
        }
    }

    public static TopLevel TopLevel { get; set; }
}
