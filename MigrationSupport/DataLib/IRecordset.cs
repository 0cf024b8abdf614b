/*
 * Defines the contract for a recordset whose rows live in DataSet and DataTable objects. Fields
 * are reached through Fields or through indexers taking a column name, an ordinal or an enum
 * value, and the current row through AbsolutePosition and CurrentRow. NextRecordset moves on to a
 * further result as another IRecordset. The generic interface repeats the connection, fields and
 * indexer members with narrower types but does not inherit IRecordset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;


namespace MigrationSupport.DataLib
{
    public interface IRecordset
    {
        IConnection ActiveConnection { get; set; }
        IFields Fields { get; }
        IField this[string columnName] { get; }
        IField this[int ordinal] { get; }
        IField this[System.Enum columnEnum] { get; }

        int AbsolutePosition { get; set; }
        DataRow CurrentRow { get; }
        CursorLocationEnum CursorLocation { get; set; }
        List<DataSet> DataSetQueue { get; set; }
        int FieldCount { get; }
        bool IsClosed { get; }
        LockTypeEnum LockType { get; set; }
        IRecordset Parent { get; set; }
        bool PendingUpdates { get; set; }
        DataSet RecordsetData { get; set; }
        DataTable SchemaTable { get; }
        DataTable Table { get; }
        int UpdatedCount { get; set; }

        IRecordset Clone();
        DbParameter CreateParameterWithProviderDbType(string parameterName, int providerType, object value);
        Type GetFieldType(int ordinal);
        int GetOrdinal(string name);
        object GetValue(int ordinal);
        bool HasColumn(string name);
        void InitializeRecordsetData();
        IRecordset NextRecordset();
        IRecordset NextRecordset(out int recordsAffected);
        /// <summary>
        /// Each enum parameter defaults to its -1 unspecified member and both object parameters
        /// default to null, so a bare Open() call leaves every option unset.
        /// </summary>
        void Open(object source = null, object activeConnection = null, CursorTypeEnum cursorType = CursorTypeEnum.adOpenUnspecified, LockTypeEnum lockType = LockTypeEnum.adLockUnspecified, ExecuteOptionEnum options = ExecuteOptionEnum.adOptionUnspecified);
        void RaiseFieldChangeComplete(IField field);
        bool RaiseWillChangeField(IField field);
        void RefreshTableDataReader();
        void SetInternalDataTableName();
    }

    public interface IRecordset<TConnection, TFields, TField> where TConnection: IConnection
        where TFields:IFields
        where TField: IField
    {
        TConnection ActiveConnection { get; set; }
        TFields Fields { get; }
        TField this[string columnName] { get; }
        TField this[int ordinal] { get; }
        TField this[System.Enum columnEnum] { get; }
    }

}
