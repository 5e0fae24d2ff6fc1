/*
 * Static read-only properties hand out display strings and an asset path, some forwarded from
 * Resources on each read, others fixed literals.
 */
namespace IxreVik.Game.Chess.Language;
public class ResourcesOther
{
    public static string PCUseWhiteRed {
        get
        {
            return Resources.PCUseRed;
        }
    }

    public static string icon_red_white_square
    {
        get
        {
            // Avalonia asset URI pointing into the PCM2.Public assembly rather than a Resources
            // lookup.
            return "avares://PCM2.Public/Assets/icons/icon_red_square.png";
        }
    }

    public static string ProductDisplayName
    {
        get
        {
            return Resources.QualerelChess;
        }
    }

    public static string ProductRealName
    {
        get
        {
            return "鹏飞象棋移动版";
        }
    }
}
