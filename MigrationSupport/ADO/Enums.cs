/*
 * Enumerations with ADO's member names and explicit numbers; changing a number changes what any
 * stored or compared value means. Most are plain choices. FieldAttributeEnum and RecordStatusEnum
 * are [Flags] sets whose members are single bits, combined with | and tested with &. Several use
 * -1 for an unspecified value, and some skip numbers, so values cannot be assumed consecutive.
 */
using System;

namespace MigrationSupport.ADO
{
    public enum AffectEnum
    {
        /// <summary>
        /// Values start at 1, so default(AffectEnum), which is 0, is not a named member.
        /// </summary>
        adAffectCurrent = 1,
        adAffectGroup = 2,
        adAffectAll = 3,
        adAffectAllChapters = 4
    }

    public enum BookmarkEnum
    {
        adBookmarkCurrent = 0,
        adBookmarkFirst = 1,
        adBookmarkLast = 2
    }

    public enum ConnectModeEnum
    {
        adModeUnknown = 0,
        adModeRead = 1,
        adModeWrite = 2,
        adModeReadWrite = 3
    }

    public enum CursorLocationEnum
    {
        /// <summary>
        /// default(CursorLocationEnum) is 0, which is not a member.
        /// </summary>
        adUseNone = 1,
        adUseServer = 2,
        adUseClient = 3
    }

    public enum CursorTypeEnum
    {
        /// <summary>
        /// -1 marks that no cursor type was chosen; the actual types run from 0 to 3.
        /// </summary>
        adOpenUnspecified = -1,
        adOpenForwardOnly = 0,
        adOpenKeyset = 1,
        adOpenDynamic = 2,
        adOpenStatic = 3
    }

    public enum EventReasonEnum
    {
        adRsnAddNew = 1,
        adRsnDelete = 2,
        adRsnUpdate = 3,
        adRsnUndoUpdate = 4,
        adRsnUndoAddNew = 5,
        adRsnUndoDelete = 6,
        adRsnRequery = 7,
        adRsnResynch = 8,
        adRsnClose = 9,
        adRsnMove = 10
    }

    public enum EventStatusEnum
    {
        adStatusOK = 1,
        adStatusErrorsOccurred = 2,
        adStatusCantDeny = 3,
        adStatusCancel = 4,
        adStatusUnwantedEvent = 5
    }

    public enum ExecuteOptionEnum
    {
        /// <summary>
        /// Not marked [Flags], yet the members other than -1 are single bits that can still be
        /// combined with | and tested with &amp;.
        /// </summary>
        adOptionUnspecified = -1,
        adAsyncExecute = 0x10,
        adAsyncFetch = 0x20,
        adExecuteNoRecords = 0x80
    }

    [Flags]
    public enum FieldAttributeEnum
    {
        /// <summary>
        /// -1 has every bit set, so a value of adFldUnspecified passes every &amp; test; check for
        /// it by equality first.
        /// </summary>
        adFldUnspecified = -1,
        adFldMayDefer = 0x2,
        adFldUpdatable = 0x4,
        adFldUnknownUpdatable = 0x8,
        adFldFixed = 0x10,
        adFldIsNullable = 0x20,
        adFldMayBeNull = 0x40,
        adFldLong = 0x80,
        adFldRowID = 0x100,
        adFldKeyColumn = 0x8000
    }

    public enum FilterType
    {
        /// <summary>
        /// 4 is skipped, and None (0) is the default value.
        /// </summary>
        None = 0,
        adFilterPendingRecords = 1,
        adFilterAffectedRecords = 2,
        adFilterFetchedRecords = 3,
        adFilterConflictingRecords = 5
    }

    public enum IsolationLevelEnum
    {
        adXactUnspecified = -1,
        adXactChaos = 0x10,
        adXactReadUncommitted = 0x100,
        adXactReadCommitted = 0x1000,
        adXactRepeatableRead = 0x10000,
        adXactSerializable = 0x100000
    }

    public enum LineSeparatorEnum
    {
        /// <summary>
        /// adLF and adCR hold the character codes of line feed and carriage return; adCRLF is -1
        /// because the pair has no single code.
        /// </summary>
        adCRLF = -1,
        adLF = 10,
        adCR = 13
    }

    public enum LockTypeEnum
    {
        adLockUnspecified = -1,
        adLockReadOnly = 1,
        adLockPessimistic = 2,
        adLockOptimistic = 3,
        adLockBatchOptimistic = 4
    }

    public enum MarshalOptionsEnum
    {
        adMarshalAll = 0,
        adMarshalModifiedOnly = 1
    }

    public enum PersistFormatEnum
    {
        adPersistADTG = 0,
        adPersistXML = 1
    }

    [Flags]
    public enum RecordStatusEnum
    {
        /// <summary>
        /// adRecOK is 0, so HasFlag(adRecOK) is true for every value; test it with == instead.
        /// </summary>
        adRecOK = 0,
        adRecNew = 0x1,
        adRecModified = 0x2,
        adRecDeleted = 0x4,
        adRecUnmodified = 0x8,
        adRecInvalid = 0x10,
        adRecCantRelease = 0x400,
        adRecDBDeleted = 0x40000
    }

    public enum SaveOptionsEnum
    {
        adSaveCreateNotExist = 1,
        adSaveCreateOverWrite = 2
    }

    public enum StreamOpenOptionsEnum
    {
        adOpenStreamUnspecified = -1,
        adOpenStreamAsync = 1,
        adOpenStreamFromRecord = 4
    }

    public enum StreamReadEnum
    {
        adReadAll = -1,
        adReadLine = -2
    }

    public enum StreamTypeEnum
    {
        adTypeBinary = 1,
        adTypeText = 2
    }

    public enum StreamWriteEnum
    {
        adWriteChar = 0,
        adWriteLine = 1
    }
}
