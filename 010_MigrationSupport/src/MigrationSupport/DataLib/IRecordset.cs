using System;
using System.Data.Common;


namespace MigrationSupport.DataLib
{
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
