using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace MigrationSupport.DataLib
{
	/// <summary>
	///  Used to create a DELETE statement.  Builds a collection of clauses, each of which identifies a row to be deleted.
	/// </summary>
	public class DeleteStatementBuilder : StatementBuilder
	{
		public DeleteStatementBuilder(TableInfo tableInfo, DataRow row)
			: base(tableInfo, row)
		{
			this.WhereClause = new List<string>();
		}

		public override bool IsValid
		{
			// With no clause, ToString returns an empty string, so no DELETE is ever built without
			// a WHERE.
			get { return WhereClause.Any(); }
		}

		public IList<string> WhereClause
		{
			get;
			private set;
		}

		public override void AddColumn(int columnIndex, DataRow schemaRow, int parameterCount)
		{
			var providerType = schemaRow[SchemaTableColumn.ProviderType].ToInt32OrDefault();
			// The original version is used so the WHERE matches the row as it was read, even after
			// local edits.
			var value = Row[columnIndex, DataRowVersion.Original];

			// Only add the clause and associated parameter if this is a primary key column or we don't have a primary key column
			if (!TableInfo.HasPrimaryKey || schemaRow[SchemaTableColumn.IsKey].ToBooleanOrDefault())
				parameterCount = AddToQueryClauseAndCreateParameterInfo(schemaRow, providerType, value, WhereClause, parameterCount, "[{0}]={1}");
		}
		public override string ToString()
		{
			if (!IsValid)
				return string.Empty;
			return string.Format("DELETE FROM {0} WHERE {1};", TableInfo.FullyQualifiedTableName, string.Join(AND_DELIMITER, WhereClause));
		}
	}
}
