/*
 * Builds one INSERT for a DataRow. AddColumn is called per column and adds the bracketed column
 * name and a parameter placeholder. Read-only columns are skipped, as are DBNull values in
 * non-nullable columns that have a default. ToString assembles the statement and, for tables with
 * an auto-increment column, appends a SELECT of the new identity that InsertCommand reads. IsValid
 * rejects a statement with no columns, or with DBNull for a parameter that disallows nulls, and
 * writes the reasons to debug output.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace MigrationSupport.DataLib
{
	/// <summary>
	///  Used to create an INSERT statement
	/// </summary>
	public class InsertStatementBuilder : StatementBuilder
	{
		public InsertStatementBuilder(TableInfo tableInfo, DataRow row)
			: base(tableInfo, row)
		{
			this.ColumnList = new List<string>();
			this.ValueList = new List<string>();
		}

		public IList<string> ColumnList { get; private set; }

		public override bool IsValid
		{
			get
			{
				var hasColumns = ColumnList.Any();
				var hasValues = ValueList.Any();
				// Every parameter must either allow DBNull or carry a non-null value; a single NOT
				// NULL column holding DBNull makes the whole statement invalid.
				var allHaveValueOrAllowDBNull = ParameterInfos.All(p => p.AllowDbNull || !Convert.IsDBNull(p.Value));
				var result = hasColumns && hasValues && allHaveValueOrAllowDBNull;
				if (!result)
				{
					if (!hasColumns)
						System.Diagnostics.Debug.WriteLine("Insert Invalid: does not have column list");
					if (!hasValues)
						System.Diagnostics.Debug.WriteLine("Insert Invalid: does not have values");

					if (!allHaveValueOrAllowDBNull)
					{

						// Each offending parameter is paired with the column name at the same
						// position in ColumnList, so the message lists "[name] - parameter"
						// entries.
						var columnNames = string.Join(",", ParameterInfos.Where(p => !p.AllowDbNull && Convert.IsDBNull(p.Value))
														.Select(p => ColumnList[ParameterInfos.IndexOf(p)] + " - " + p.ToString()).ToList());
						System.Diagnostics.Debug.WriteLine("Insert Invalid: DBNull value with AllowDBNull false (" +
							columnNames + ")");
					}
				}
				return result;
			}
		}

		public IList<string> ValueList { get; private set; }

		public override void AddColumn(int columnIndex, DataRow schemaRow, int parameterCount)
		{
			// NOT going to check for IsAutoIncrement on the assumption that those columns should not be marked ReadOnly in the schema
			if (schemaRow[SchemaTableColumnExtended.IsReadOnly].ToBooleanOrDefault())
				return;
			var providerType = schemaRow[SchemaTableColumn.ProviderType].ToInt32OrDefault();
			// Inserts use the Current version of the row, whereas deletes match on Original
			// values.
			var value = Row[columnIndex, DataRowVersion.Current];
			var isNullable = schemaRow[SchemaTableColumnExtended.AllowDBNull].ToBooleanOrDefault();
			var hasDefault = schemaRow[SchemaTableColumnExtended.HasDefaultValue].ToBooleanOrDefault();
			// For example, a NOT NULL column with a default that holds DBNull is left out so the
			// database applies its default, while a nullable column holding DBNull is inserted as
			// NULL.
			if ((Convert.IsDBNull(value) && !isNullable) && hasDefault)
				return;
			var columnName = schemaRow[SchemaTableColumn.BaseColumnName].ToString();
			ColumnList.Add(string.Format("[{0}]", columnName));
			// The "{1}" format puts only the parameter placeholder into ValueList, keeping it in
			// step with ColumnList.
			parameterCount = AddToQueryClauseAndCreateParameterInfo(schemaRow, providerType, value, ValueList, parameterCount, "{1}");
		}

		public override string ToString()
		{
			// An invalid builder yields an empty string rather than a partial statement.
			if (!IsValid)
				return string.Empty;
			var singleStatement = "";
			if (TableInfo.HasAutoIncrementColumn)
			{
				// COALESCE falls back to @@IDENTITY when SCOPE_IDENTITY() is NULL; InsertCommand
				// reads the value from column 0 of this result.
				singleStatement = "INSERT {0} ({1}) VALUES ({2});" +
									"SELECT COALESCE(SCOPE_IDENTITY(),@@IDENTITY) AS SCOPE_ID_COLUMN;";
			}
			else
			{
				singleStatement = "INSERT {0} ({1}) VALUES ({2});";
			}
			return string.Format(singleStatement, TableInfo.FullyQualifiedTableName, string.Join(COMMA_DELIMITER, ColumnList), string.Join(COMMA_DELIMITER, ValueList));
		}
	}
}
