/*
 * Values are Windows locale IDs (1065, 1033, 2057); Default is 0.
 */
namespace ZENMEFEN.WinControl
{
    public enum InputLanguageEnum
    {
        Default = 0,
        Farsi = 1065,
        EnglishUnitedStates = 1033,
        EnglishUnitedKingdom = 2057
    }
}
