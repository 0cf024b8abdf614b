/*
 * Exposes one column of a DbDataReader by ordinal, reading its name and value from the reader on
 * each access, so both follow the reader's current row.
 */
using System.Data.Common;

namespace MigrationSupport.DataLib.Helpers
{
    public class FieldHelper
    {
        private int _ordinal;
        private DbDataReader _reader = null;

        internal FieldHelper(DbDataReader reader, int ordinal)
        {
            _reader = reader;
            _ordinal = ordinal;
        } 

        public string Name
        {
            get { return _reader.GetName(_ordinal); }
        }

        public object Value
        {
            get 
            {
                object value = _reader[_ordinal];
                // A database null comes back as a plain null, so callers never see DBNull here.
                if (value is System.DBNull)
                    return null;
                else
                    return value;    
            }
        }
    }
}
