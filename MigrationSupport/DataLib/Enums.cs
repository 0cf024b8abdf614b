/*
 * Defines the integer-backed option, state and status enumerations used by the DataLib recordset,
 * connection and stream types, split over two blocks of the same namespace. Most members carry
 * fixed explicit numbers, several use -1 for an unspecified or special case, and only
 * RecordStatusEnum is marked [Flags]. Because each member has a fixed number, changing one changes
 * the int that any code storing or comparing it sees.
 */
using System;

namespace MigrationSupport.DataLib
{
    /// <summary>
    /// Pairs of members share a value (ReadUncommitted and Browse at 0x100, CursorStability and
    /// ReadCommitted at 0x1000, Serializable and Isolated at 0x100000), so each pair compares equal
    /// and ToString returns only one of the two names.
    /// </summary>
    public enum IsolationLevelEnum
    {
        adXactUnspecified = -1,
        adXactChaos = 0x10,
        adXactReadUncommitted = 0x100,
        adXactBrowse = 0x100,
        adXactCursorStability = 0x1000,
        adXactReadCommitted = 0x1000,
        adXactRepeatableRead = 0x10000,
        adXactSerializable = 0x100000,
        adXactIsolated = 0x100000
    }

    public enum LineSeparatorEnum
    {
        adLF = 10,
        adCR = 13,
        /// <summary>
        /// adLF and adCR equal the character codes of \n and \r; the two-character CRLF pair has no
        /// single code, so it is -1.
        /// </summary>
        adCRLF = -1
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
        adMarshalAll,
        adMarshalModifiedOnly
    }

    public enum ObjectStateEnum
    {
        adStateClosed = 0,
        adStateOpen = 1
    }
    public enum PersistFormatEnum
    {
        adPersistADTG = 0,
        adPersistXML = 1
    }
    public enum PositionEnum
    {
        adPosEOF = -3,
        adPosBOF = -2,
        adPosUnknown = -1
    }

    /// <summary>
    /// Each member except adRecOK is a separate bit, with 32 and 512 unused, so statuses combine;
    /// for example adRecModified | adRecPendingChanges is 2 | 128 = 130.
    /// </summary>
    [Flags]
    public enum RecordStatusEnum
    {
        /// <summary>
        /// Because adRecOK is zero, HasFlag and a bit mask both report it as set for any value;
        /// only an equality check against zero detects it.
        /// </summary>
        adRecOK = 0,
        adRecNew = 1,
        adRecModified = 2,
        adRecDeleted   = 4,
        adRecUnmodified = 8,
        adRecInvalid = 16,
        adRecMultipleChanges = 64,
        adRecPendingChanges = 128,
        adRecCanceled = 256,
        adRecCantRelease = 1024,
        adRecConcurrencyViolation = 2048,
        adRecIntegrityViolation = 4096,
        adRecMaxChangesExceeded = 8192,
        adRecObjectOpen = 16384,
        adRecOutOfMemory = 32768,
        adRecPermissionDenied = 65536,
        adRecSchemaViolation = 131072,
        adRecDBDeleted = 262144
    }

    public enum ResyncEnum
    {
        adResyncUnderlyingValues = 1,
        adResyncAllValues =2
    }
    public enum SaveOptionsEnum
    {
        adSaveCreateNotExist = 1,
        adSaveCreateOverWrite = 2
    }
    /// <summary>
    /// The values are +1 and -1, so a direction can serve directly as the step added to a position.
    /// </summary>
    public enum SearchDirectionEnum
    {
        adSearchForward = 1,
        adSearchBackward = -1
    }

    public enum StreamReadEnum
    {
        adReadAll = -1,
        adReadLine = -2
    }
    public enum StreamOpenOptionsEnum
    {
        adOpenStreamUnspecified = -1
    }

    public enum StreamTypeEnum
    {
        adTypeBinary = 1,
        adTypeText = 2
    }

    public enum StreamWriteEnum
    {
        adWriteChar = 0
    }

    public enum StringFormatEnum
    {
        adClipString = 2
    }
}

namespace MigrationSupport.DataLib
{
    public enum AffectEnum
    {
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
        /// <summary>
        /// adModeReadWrite equals adModeRead | adModeWrite (1 | 2 = 3), although the enum is not
        /// marked [Flags].
        /// </summary>
        adModeReadWrite = 3
    }

    public enum CursorLocationEnum
    {
        adUseNone = 1,
        adUseServer = 2,
        adUseClient = 3
    }

    public enum CursorTypeEnum
    {
        adOpenUnspecified = -1,
        adOpenForwardOnly = 0,
        adOpenKeyset = 1,
        adOpenDynamic = 2,
        adOpenStatic = 3
    }

    public enum EditModeEnum
    {
        adEditNone = 0,
        adEditInProgress = 1,
        adEditAdd = 2,
        adEditDelete = 4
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
        adRsnMove = 10,
        adRsnFirstChange = 11,
        adRsnMoveFirst = 12,
        adRsnMoveNext = 13,
        adRsnMovePrevious = 14,
        adRsnMoveLast = 15
    }

    public enum EventStatusEnum
    {
        adStatusOK = 1,
        adStatusErrorsOccurred = 2,
        adStatusCantDeny = 3,
        adStatusCancel = 4,
        adStatusUnwantedEvent = 5
    }

    /// <summary>
    /// At -1 every bit is set, so a mask test like (options &amp; adAsyncExecute) != 0 is also true
    /// for adOptionUnspecified.
    /// </summary>
    public enum ExecuteOptionEnum
    {
        adOptionUnspecified = -1,
        adAsyncExecute = 0x10,
        adAsyncFetch = 0x20,
        adAsyncFetchNonBlocking = 0x40,
        adExecuteNoRecords = 0x80,
        adExecuteStream = 0x400,
        adExecuteRecord = 0x800
    }

    public enum SchemaEnum
    {
        adSchemaColumns = 4,
        adSchemaIndexes = 12,
        adSchemaProcedures = 16,
        adSchemaTables = 20,
        adSchemaPrimaryKeys = 28
    }
}
