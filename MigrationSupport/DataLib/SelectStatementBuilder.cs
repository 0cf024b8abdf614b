/*
 * Builds, for one row and one table, a statement of the form SELECT [columns] FROM table WHERE key
 * conditions. It lists the columns that are not read-only. Key columns are matched against the
 * row's Original values, so a row edited locally is still found by the key it was loaded with.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace MigrationSupport.DataLib {
    public class SelectStatementBuilder : StatementBuilder {
        public SelectStatementBuilder(TableInfo tableInfo = null, DataRow row = null)
            : base(tableInfo, row)
        {
            SelectClause = new List<string>();
            WhereClause = new List<string>();
        }
        public override bool IsValid {
            // Without at least one selected column and one key condition, no statement is
            // produced.
            get { return SelectClause.Any() && WhereClause.Any(); }
        }
        public IList<string> SelectClause { get; private set; }
        public IList<string> WhereClause { get; private set; }
        public override void AddColumn(int columnIndex, DataRow schemaRow, int parameterCount) {
            int providerType = schemaRow[SchemaTableColumn.ProviderType].ToInt32OrDefault(0);
            // Reading the Original version needs the row to have one, which an Added row lacks.
            var value = Row[columnIndex, DataRowVersion.Original];
            if (!schemaRow[SchemaTableColumnExtended.IsReadOnly].ToBooleanOrDefault(false))
                SelectClause.Add(string.Format("[{0}]", schemaRow[SchemaTableColumn.BaseColumnName].ToString()));
            if (schemaRow[SchemaTableColumn.IsKey].ToBooleanOrDefault(false))
                parameterCount = AddToQueryClauseAndCreateParameterInfo(schemaRow, providerType, value, WhereClause, parameterCount, "[{0}]={1}");
        }
        public override string ToString() {
            if (!IsValid)
                return string.Empty;
            else return string.Format("SELECT {0} FROM {1} WHERE {2};"
                , string.Join(COMMA_DELIMITER, SelectClause)
                , TableInfo.FullyQualifiedTableName
                , string.Join(AND_DELIMITER, WhereClause));
        }
    }
}
