/*
 * Flag values, each a separate bit (1, 2, 4, 8), so they combine with bitwise OR.
 */
namespace MigrationSupport
{
    public enum ColorConstants
    {
        cdlCCRGBInit = 1,           //0x00000001
        cdlCCFullOpen = 2,          //0x00000002
        cdlCCPreventFullOpen = 4,   //0x00000004
        cdlCCHelpButton = 8         //0x00000008
    }
}
