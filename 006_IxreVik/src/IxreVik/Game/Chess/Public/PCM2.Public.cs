/*
 * Declares an empty public class, with no members, in this namespace.
 */
namespace IxreVik.Game.Chess.Public
{

    public class Public
    {
    }
}
