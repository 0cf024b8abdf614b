/*
 * Integer constant sets for drawing modes, dialog option flags, dialog error codes, help commands,
 * printer options, page orientation and coordinate scale units. The types hold values only and
 * have no behavior. None is marked [Flags], even where members are single bits that can be OR-ed
 * together.
 */
using System.Windows;
using MigrationSupport.Utilities;

namespace MigrationSupport.WPF
{
    /// <summary>
    /// Numbered 1 through 16 with no zero member, so default(DrawMode) is 0 and matches no name.
    /// </summary>
    public enum DrawMode
    {
        Blackness = 1,
        NotMergePen = 2,
        MaskNotPen = 3,
        NotCopyPen = 4,
        MaskPenNot = 5,
        Invert = 6,
        XorPen = 7,
        NotMaskPen = 8,
        MaskPen = 9,
        NotXorPen = 10,
        Nop = 11,
        MergeNotPen = 12,
        CopyPen = 13,
        MergePenNot = 14,
        MergePen = 15,
        Whiteness = 16,
    }

    /// <summary>
    /// Each member is a distinct power of two, so options combine with OR, e.g. cdlCCRGBInit |
    /// cdlCCHelpButton = 9.
    /// </summary>
    public enum ColorConstants
    {
        cdlCCRGBInit = 1 ,
        cdlCCFullOpen = 2 ,
        cdlCCPreventFullOpen = 4 ,
        cdlCCHelpButton = 8
    }

    /// <summary>
    /// These are plain error numbers, not flags. No two members share a value, so each value maps
    /// back to one name.
    /// </summary>
    public enum ErrorConstants
    {
        cdlInvalidPropertyValue = 380 ,
        cdlGetNotSupported = 394 ,
        cdlSetNotSupported = 383 ,
        cdlAlloc = 32752 ,
        cdlCancel = 32755 ,
        cdlDialogFailure = -32768 ,
        cdlFindResFailure = 32761 ,
        cdlHelp = 32751 ,
        cdlInitialization = 32765 ,
        cdlLoadResFailure = 32760 ,
        cdlLoadStrFailure = 32762 ,
        cdlLockResFailure = 32759 ,
        cdlMemAllocFailure = 32758 ,
        cdlMemLockFailure = 32757 ,
        cdlNoFonts = 24574 ,
        cdlBufferTooSmall = 20476 ,
        cdlInvalidFileName = 20477 ,
        cdlSubclassFailure = 20478 ,
        cdlCreateICFailure = 28661 ,
        cdlDndmMismatch = 28662 ,
        cdlGetDevModeFail = 28666 ,
        cdlInitFailure = 28665 ,
        cdlLoadDrvFailure = 28667 ,
        cdlNoDefaultPrn = 28663 ,
        cdlNoDevices = 28664 ,
        cdlParseFailure = 28669 ,
        cdlPrinterCodes = 28671 ,
        cdlPrinterNotFound = 28660 ,
        cdlRetDefFailure = 28668 ,
        cdlSetupFailure = 28670 ,
        cdlNoTemplate = 32764 ,
        cdlNoInstance = 32763 ,
        cdlInvalidSafeModeProcCall = 680
    }

    public enum FileOpenConstants
    {
        cdlOFNReadOnly = 1 ,
        cdlOFNOverwritePrompt = 2 ,
        cdlOFNHideReadOnly = 4 ,
        cdlOFNNoChangeDir = 8 ,
        cdlOFNHelpButton = 16 ,
        cdlOFNNoValidate = 256 ,
        cdlOFNAllowMultiselect = 512 ,
        cdlOFNExtensionDifferent = 1024 ,
        cdlOFNPathMustExist = 2048 ,
        cdlOFNFileMustExist = 4096 ,
        cdlOFNCreatePrompt = 8192 ,
        cdlOFNShareAware = 16384 ,
        cdlOFNNoReadOnlyReturn = 32768 ,
        cdlOFNNoLongNames = 262144 ,
        cdlOFNExplorer = 524288 ,
        cdlOFNNoDereferenceLinks = 1048576 ,
        cdlOFNLongNames = 2097152
    }

    public enum FontsConstants
    {
        cdlCFScreenFonts = 1 ,
        cdlCFPrinterFonts = 2 ,
        /// <summary>
        /// Not a separate bit: 3 is cdlCFScreenFonts | cdlCFPrinterFonts. (value &amp; cdlCFBoth)
        /// != 0 is true when either one is set.
        /// </summary>
        cdlCFBoth = 3 ,
        cdlCFHelpButton = 4 ,
        cdlCFEffects = 256 ,
        cdlCFApply = 512 ,
        cdlCFANSIOnly = 1024 ,
        cdlCFNoVectorFonts = 2048 ,
        cdlCFNoSimulations = 4096 ,
        cdlCFLimitSize = 8192 ,
        cdlCFFixedPitchOnly = 16384 ,
        cdlCFWYSIWYG = 32768 ,
        cdlCFForceFontExist = 65536 ,
        cdlCFScalableOnly = 131072 ,
        cdlCFTTOnly = 262144 ,
        cdlCFNoFaceSel = 524288 ,
        cdlCFNoStyleSel = 1048576 ,
        cdlCFNoSizeSel = 2097152
    }

    /// <summary>
    /// cdlHelpIndex and cdlHelpContents are both 3, and the two Set members are both 5. ToString on
    /// those values gives only one name, and a switch cannot list both as cases.
    /// </summary>
    public enum HelpConstants
    {
        cdlHelpContext = 1 ,
        cdlHelpQuit = 2 ,
        cdlHelpIndex = 3 ,
        cdlHelpContents = 3 ,
        cdlHelpHelpOnHelp = 4 ,
        cdlHelpSetIndex = 5 ,
        cdlHelpSetContents = 5 ,
        cdlHelpContextPopup = 8 ,
        cdlHelpForceFile = 9 ,
        cdlHelpKey = 257 ,
        cdlHelpCommandHelp = 258 ,
        cdlHelpPartialKey = 261
    }

    public enum PrinterConstants : int {
        /// <summary>
        /// Zero sets no bit, so HasFlag(cdlPDAllPages) is always true; test for it with value == 0
        /// instead.
        /// </summary>
        cdlPDAllPages = 0 ,
        cdlPDCollate = 16 ,
        cdlPDDisablePrintToFile = 524288 ,
        cdlPDHidePrintToFile = 1048576 ,
        cdlPDNoPageNums = 8 ,
        cdlPDNoSelection = 4 ,
        cdlPDNoWarning = 128 ,
        cdlPDPageNums = 2 ,
        cdlPDPrintSetup = 64 ,
        cdlPDPrintToFile = 32 ,
        cdlPDReturnDC = 256 ,
        cdlPDReturnDefault = 1024 ,
        cdlPDReturnIC = 512 ,
        cdlPDSelection = 1 ,
        cdlPDHelpButton = 2048 ,
        cdlPDUseDevModeCopies = 262144

    }
    public enum PrinterOrientationConstants {
        cdlPortrait = 1 ,
        cdlLandscape = 2
    }

    /// <summary>
    /// User is 0, so a default ScaleMode reads as User.
    /// </summary>
    public enum ScaleMode
    {
        User = 0 ,
        Twips = 1 ,
        Points = 2 ,
        Pixels = 3 ,
        Characters = 4 ,
        Inches = 5 ,
        Millimeters = 6 ,
        Centimeters = 7 ,
        Himetric = 8 ,
        ContainerPosition = 9 ,
        ContainerSize = 10
    }



}
