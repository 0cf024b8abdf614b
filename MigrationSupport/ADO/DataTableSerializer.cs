/*
 * Writes a DataTable to a stream as a sequence of BinaryFormatter objects: a marker string and the
 * version, the table name, the primary-key column names, one array per column property, then each
 * column's values in column order. SerializeDataTable stores the stream, table and row count that
 * every other method reads, so it must run first. Nullable columns are written as a null-position
 * array followed by the non-null values, and non-nullable columns as one full array. Each object
 * written is also serialized into its own byte array kept in m_DebugData. SqlCommandExtensions
 * builds SqlParameter objects for two command types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace MigrationSupport.ADO
{
    public class DataTableSerializer
    {
        private const string Version = "1.0";

        /// <summary>
        /// Replaced by the stream passed to SerializeDataTable; Serialize writes everything here.
        /// </summary>
        private System.IO.Stream m_streamOut = new MemoryStream();
        private BinaryFormatter m_formatterOut = new BinaryFormatter();
        private System.Data.DataTable m_table = null;
        private int m_colCount = 0;
        /// <summary>
        /// Set for each table; SerializeRowValues&lt;T&gt; picks the null-position width from it.
        /// </summary>
        private int m_rowCount = 0;

        /// <summary>
        /// Holds one byte array per object written, in the same order as the output stream.
        /// </summary>
        private List<byte[]> m_DebugData= new List<byte[]>();

        private void SerializeRowValues()
        {
            foreach (DataColumn col in m_table.Columns)
            {
                // The CLR type name picks the element type, and any other type, such as Decimal,
                // falls back to object.
                switch (col.DataType.Name)
                {
                    case "Boolean":
                        SerializeRowValues<bool>(col);
                        break;
                    case "DateTime":
                        SerializeRowValues<DateTime>(col);
                        break;
                    case "Byte":
                        SerializeRowValues<byte>(col);
                        break;
                    case "Int16":
                        SerializeRowValues<short>(col);
                        break;
                    case "Int32":
                        SerializeRowValues<int>(col);
                        break;
                    case "Double":
                        SerializeRowValues<double>(col);
                        break;
                    case "String":
                        SerializeRowValues<string>(col);
                        break;
                    default:
                        SerializeRowValues<object>(col);
                        break;
                }
            }
        }

        private void SerializeRowValues<T>(DataColumn col)
        {
            // The narrowest position type that holds the row count is used: 200 rows give byte,
            // 40000 give ushort and 70000 give int.
            if (col.AllowDBNull == false)
                SerializeRowValuesNoNulls<T>(col);
            else
                if (m_rowCount <= 255)      // null positions are row numbers (1 to the row count)
                    SerializeRowValuesAndNulls<T, byte>(col);
                else if (m_rowCount <= ushort.MaxValue)
                    SerializeRowValuesAndNulls<T, ushort>(col);
                else
                    SerializeRowValuesAndNulls<T, int>(col);
        }

        private void SerializeRowValuesNoNulls<T>(DataColumn col)
        {
            // The array is sized from m_rowCount and filled in row order; because AllowDBNull is
            // false, each cell holds a value of the column type.
            T[] datavals = new T[m_rowCount];
            int index = 0;
            foreach (DataRow row in m_table.Rows)
                datavals[index++] = (T)row[col];
            Serialize(datavals);
        }

        /// <summary>
        /// Stores nulls as run boundaries rather than one entry per null: each run of nulls adds
        /// its first row number and the row number of the next non-null value. Example: rows A,
        /// null, null, B, C give positions [2, 4] and values [A, B, C]; rows A, null give [2] and
        /// [A], where an odd count means the nulls run to the end.
        /// </summary>
        private void SerializeRowValuesAndNulls<T, L>(DataColumn col)
            where L : IComparable
        {
            List<T> datavals = new List<T>();
            List<L> nullvals = new List<L>();
            IEnumerator<DataRow> iRow = (IEnumerator<DataRow>)m_table.Rows.GetEnumerator();
            int index = 0;
            while (iRow.MoveNext())
            {
                index++;
                object o = iRow.Current[col];
                if (o == DBNull.Value)
                {
                    // Records the row where a null run starts, stored as L.
                    nullvals.Add(SystemExtensions.Cast<L>(index));
                    // Skips the rest of the run; the first non-null value closes it and is kept.
                    while (iRow.MoveNext())
                    {
                        index++;
                        o = iRow.Current[col];
                        if (o != DBNull.Value)
                        {
                            nullvals.Add(SystemExtensions.Cast<L>(index));
                            datavals.Add((T)o);
                            break;
                        }
                    }
                }
                else
                {
                    datavals.Add((T)o);
                }
            }
            // Positions come first, so a reader knows which rows the following values fill.
            Serialize(nullvals.ToArray());
            Serialize(datavals.ToArray());
        }

        private void SerializeColumns()
        {
            DataColumnCollection columns = m_table.Columns;

            var query = from col in columns.Cast<DataColumn>()
                        select col.ColumnName;

            string[] colnames = query.ToArray();

            // Each property is written as its own array with one entry per column, in the fixed
            // order below, which a reader must follow.
            Serialize(colnames);

            Serialize((from col in columns.Cast<DataColumn>()
                       select col.ColumnName).ToArray());

            Serialize((from col in columns.Cast<DataColumn>()
                       select col.AllowDBNull).ToArray());

            Serialize((from col in columns.Cast<DataColumn>()
                       select col.AutoIncrement).ToArray());

            Serialize((from col in columns.Cast<DataColumn>()
                       select col.AutoIncrementSeed).ToArray());

            Serialize((from col in columns.Cast<DataColumn>()
                       select col.AutoIncrementStep).ToArray());

            Serialize((from col in columns.Cast<DataColumn>()
                       select col.Caption).ToArray());

            Serialize((from col in columns.Cast<DataColumn>()
                       select col.DataType).ToArray());

            Serialize((from col in columns.Cast<DataColumn>()
                       select col.DateTimeMode).ToArray());

            Serialize((from col in columns.Cast<DataColumn>()
                       select col.DefaultValue).ToArray());

            Serialize((from col in columns.Cast<DataColumn>()
                       select col.Expression).ToArray());

            Serialize((from col in columns.Cast<DataColumn>()
                       select col.MaxLength).ToArray());

            Serialize((from col in columns.Cast<DataColumn>()
                       select col.ReadOnly).ToArray());

            Serialize((from col in columns.Cast<DataColumn>()
                       select col.Unique).ToArray());

            Serialize((from col in columns.Cast<DataColumn>()
                       select col.ColumnName).ToArray());
        }

        public void SerializeDataTable(System.Data.DataTable table, System.IO.Stream stream)
        {
            // The caller's stream is written to but never closed here, and the Length reads below
            // need it to support seeking.
            m_streamOut = stream;

            m_table = table;
            m_colCount = m_table.Columns.Count;
            m_rowCount = m_table.Rows.Count;

            BinaryFormatter formatter = new BinaryFormatter();

            //  Write the version number then the table info
            Serialize("$EvsaTra$Dataset$");
            Serialize(Version);
            Serialize(m_table.TableName);
            // Each Console.Write prints the stream length after a section, giving the cumulative
            // size after the header, key, columns and values.
            Console.Write("Datable Sizes\t" + m_streamOut.Length.ToString());
            SerializePrimaryKey();
            Console.Write("\t" + m_streamOut.Length.ToString());
            SerializeColumns();
            Console.Write("\t" + m_streamOut.Length.ToString());
            SerializeRowValues();
            Console.WriteLine("\t" + m_streamOut.Length.ToString());
        }

        private void SerializePrimaryKey()
        {
            List<string> pkCols = new List<string>();
            // A table without a key gives an empty array, so the key entry is still written.
            if (m_table.PrimaryKey != null)
                foreach (var dc in m_table.PrimaryKey)
                    pkCols.Add(dc.ColumnName);
            Serialize(pkCols.ToArray());
        }

        private void Serialize(object obj)
        {
            // Writes obj to the output, then serializes it again into a fresh MemoryStream and
            // keeps those bytes in m_DebugData.
            m_formatterOut.Serialize(m_streamOut, obj);
            MemoryStream ms = new MemoryStream();
            m_formatterOut.Serialize(ms, obj);
            ms.Position = 0;
            byte[] b = new byte[ms.Length];
            ms.Read(b, 0, (int)ms.Length);
            m_DebugData.Add(b);

        }
    }

    public static class SqlCommandExtensions
    {
        /// <summary>
        /// Builds a parameter from cmd.sql_cmd and returns it without adding it to any parameter
        /// collection, so the caller must add it.
        /// </summary>
        public static System.Data.SqlClient.SqlParameter CreateParameter(this Command cmd, string name, System.Data.SqlDbType type,
            System.Data.ParameterDirection direction, int size, object value)
        {
            System.Data.SqlClient.SqlParameter parameter = cmd.sql_cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.SqlDbType = type;
            parameter.Direction = direction;
            parameter.Size = size;
            parameter.Value = value;
            return parameter;
        }

        /// <summary>
        /// Works the same way for the DataLib command; the cast throws InvalidCastException if
        /// CreateParameter returns anything but a SqlParameter.
        /// </summary>
        public static System.Data.SqlClient.SqlParameter CreateParameter(this MigrationSupport.DataLib.SqlClient.Command cmd, string name, System.Data.SqlDbType type,
            System.Data.ParameterDirection direction, int size, object value)
        {
            System.Data.SqlClient.SqlParameter parameter = (System.Data.SqlClient.SqlParameter)cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.SqlDbType = type;
            parameter.Direction = direction;
            parameter.Size = size;
            parameter.Value = value;
            return parameter;
        }
    }
}
