/*
 * Builds one UPDATE statement for a DataRow, column by column. AddColumn is called once for each
 * schema row and puts changed, writable columns into the SET list and row-locating columns into
 * the WHERE list, binding values as parameters. ToString joins both lists into the final
 * statement, but only once each list is non-empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace MigrationSupport.DataLib
{
    public class UpdateStatementBuilder : StatementBuilder
    {
        public UpdateStatementBuilder(TableInfo tableInfo = null, DataRow row = null)
            : base(tableInfo, row)
        {
            SetClause = new List<string>();
            WhereClause = new List<string>();
        }

        ///////////////////////////////////////////
        // Public read-only properties
        ///////////////////////////////////////////

        public override bool IsValid
        {
            // A statement with nothing to set, or with nothing to locate the row by, is invalid
            // and renders as an empty string.
            get { return SetClause.Any() && WhereClause.Any(); }
        }

        public IList<string> SetClause { get; private set; }
        public IList<string> WhereClause { get; private set; }

        ////////////////////////////////////////
        // Public methods
        ////////////////////////////////////////

        public override void AddColumn(int columnIndex, DataRow schemaRow, int parameterCount)
        {
            int providerType = schemaRow[SchemaTableColumn.ProviderType].ToInt32OrDefault(0);
            bool fieldUpdated = false;
            // originalValue holds the Current version, which is used for SET, and currentValue
            // holds the Original version, which is used for WHERE. For example, a value changed
            // from 5 to 7 sets 7 and, when the row is located by value, matches 5.
            object originalValue = Row[columnIndex, DataRowVersion.Current];
            object currentValue = Row[columnIndex, DataRowVersion.Original];

            // Read-only columns are never set, and a column whose two versions are equal is left
            // out of SET.
            if (!schemaRow[SchemaTableColumnExtended.IsReadOnly].ToBooleanOrDefault(false) && originalValue != currentValue &&
                currentValue != null && !currentValue.Equals(originalValue))
            {
                fieldUpdated = true;
                // A database null in the Current version is written as a literal NULL instead of a
                // parameter.
                if (originalValue is DBNull) SetClause.Add(String.Format("[{0}]=NULL", schemaRow[SchemaTableColumn.BaseColumnName]));
                else parameterCount = AddToQueryClauseAndCreateParameterInfo(schemaRow, providerType, originalValue, this.SetClause, parameterCount, "[{0}]={1}");
            }

            // Create where clause
            bool addToWhereClause = false;
            bool isKeyColumn = schemaRow[SchemaTableColumn.IsKey].ToBooleanOrDefault(false);

            // With a primary key, only key columns locate the row. Without one, every column that
            // is not being set locates it, matched on its Original value.
            if (TableInfo.HasPrimaryKey & isKeyColumn)
            {
                // Add to WHERE clause if this column is the primary key
                addToWhereClause = true;
            }
            else if (!TableInfo.HasPrimaryKey && !fieldUpdated)
            {
                // Add to WHERE clause if there is no primary key and the
                // column has not been updated
                addToWhereClause = true;
            }

            if (addToWhereClause)
                // Use the original value for the WHERE clause
                parameterCount = AddToQueryClauseAndCreateParameterInfo(schemaRow, providerType, currentValue, WhereClause, parameterCount, "[{0}]={1}");
        }

        public override string ToString()
        {
            // The SET items are joined with COMMA_DELIMITER and the WHERE items with AND_DELIMITER
            // after the fully qualified table name.
            if (!IsValid)
                return string.Empty;
            else
                return string.Format("UPDATE {0} SET {1} WHERE {2};",
                                     TableInfo.FullyQualifiedTableName,
                                     string.Join(COMMA_DELIMITER, SetClause),
                                     string.Join(AND_DELIMITER, WhereClause));
        }

    }

}
