using System;

namespace MigrationSupport.DataLib
{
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

    [Flags]
    public enum RecordStatusEnum
    {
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
