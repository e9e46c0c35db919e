/*
 * Left-to-right or right-to-left order; the first member has value zero.
 */
namespace ZENMEFEN.Tools.Converters
{
    public enum AnsiCharDirectionEnum
    {
        LetfToRight,
        RightToLeft
    }
}
