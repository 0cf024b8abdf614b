/*
 * Turns rows of an IRecordset into one command per base table. It first merges the schema rows
 * into one TableInfo per fully qualified table name. For each affected row it then creates one
 * statement builder per table and feeds it the row's columns, skipping columns replaced by a
 * duplicate. It checks the key information and keeps the builders that are valid and hold some
 * non-null parameter in that table's batch list. Each table's batch becomes one DbCommand, with
 * parameter numbers running across the whole batch so names never collide. Subclasses supply the
 * concrete statement builder and command type.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
namespace MigrationSupport.DataLib {
    public abstract class RecordsetCommandBuilder {
        public IEnumerable<IRecordsetCommand> CreateRecordsetCommands(IRecordset recordset, DataRow affectedRow) {
            return CreateRecordsetCommands(recordset, new List<DataRow>() { affectedRow });
        }
        public IEnumerable<IRecordsetCommand> CreateRecordsetCommands(IRecordset recordset, IEnumerable<DataRow> affectedRows) {
            var tableInfos = InitializeTableInfos(recordset);
            var batchStatementBuilders = InitializeBatchStatementBuilders(tableInfos);
            CreateStatementBuilders(tableInfos, affectedRows, recordset, batchStatementBuilders);
            // Every table found in the schema yields a command, even when its batch stayed empty;
            // such a command has blank text, so its IsValid is false.
            var commands = CreateRecordsetCommands(batchStatementBuilders, recordset, affectedRows);
            return commands;
        }

        protected abstract IRecordsetCommand CreateRecordsetCommand(IRecordset recordset, IEnumerable<DataRow> affectedRows, DbCommand dbCommand, IList<IStatementBuilder> statementBuilderList);
        protected abstract IStatementBuilder CreateStatementBuilder(TableInfo tableInfo, DataRow row);
        protected virtual void AddColumn(IRecordset recordset, int columnIdx, Dictionary<string, IStatementBuilder> tableStatementBuilders, Dictionary<string, IList<IStatementBuilder>> batchStatementBuilders) {
            var schemaRow = recordset.SchemaTable.Rows[columnIdx];
            var tableStatementBuilder = tableStatementBuilders[TableInfo.GetFullyQualifiedTableName(schemaRow)];
            var existingParameterCount = batchStatementBuilders[tableStatementBuilder.TableInfo.FullyQualifiedTableName].Sum(b => b.ParameterInfos.Count);
            tableStatementBuilder.AddColumn(columnIdx, schemaRow, existingParameterCount + tableStatementBuilder.ParameterInfos.Count);
        }
        private void AddColumns(IRecordset recordset, Dictionary<string, IStatementBuilder> tableStatementBuilders, Dictionary<string, IList<IStatementBuilder>> batchStatementBuilders) {
            AddColumnsWithDuplicateHandling(recordset, tableStatementBuilders, batchStatementBuilders);
        }
        /// <summary>
        /// When a column is marked IsDup, the column named in its "Dup" property leaves the list
        /// and this one joins it, so the later column wins; Remove on a column not in the list
        /// changes nothing.
        /// </summary>
        private void AddColumnsWithDuplicateHandling(IRecordset recordset, Dictionary<string, IStatementBuilder> tableStatementBuilders, Dictionary<string, IList<IStatementBuilder>> batchStatementBuilders) {
            List<DataColumn> nondupcolumns = new List<DataColumn>();
            foreach (DataColumn column in recordset.Table.Columns) {
                if (column.ExtendedProperties["IsDup"].ToBool()) {
                    nondupcolumns.Remove((DataColumn)column.ExtendedProperties["Dup"]);
                }
                nondupcolumns.Add(column);
            }
            // Ordinals index both Table.Columns and SchemaTable.Rows, so the two must line up
            // column for column.
            for (var ordinal = 0; ordinal < recordset.Table.Columns.Count; ordinal++) {
                if (nondupcolumns.Contains(recordset.Table.Columns[ordinal]))
                    AddColumn(recordset, ordinal, tableStatementBuilders, batchStatementBuilders);
            }
        }

        /// <summary>
        /// The first TableInfo for a name is kept, and later ones can only switch its flags on: a
        /// table has a key if any of its schema rows says so.
        /// </summary>
        private void AddOrUpdateTableInfo(TableInfo tableInfo, Dictionary<string, TableInfo> tableInfos) {
            if (!tableInfos.Keys.Contains(tableInfo.FullyQualifiedTableName))
                tableInfos.Add(tableInfo.FullyQualifiedTableName, tableInfo);
            else {
                if (tableInfo.HasPrimaryKey)
                    tableInfos[tableInfo.FullyQualifiedTableName].SetHasPrimaryKey(true);
                if (tableInfo.HasAutoIncrementColumn)
                    tableInfos[tableInfo.FullyQualifiedTableName].SetHasAutoIncrementColumn(true);
            }
        }
        private void CaptureValidStatementBuilders(Dictionary<string, IStatementBuilder> tableStatementBuilders, Dictionary<string, IList<IStatementBuilder>> batchStatementBuilders) {
            // Enumerable.All is true on an empty list, so a builder with no parameters is dropped
            // just like one whose parameters are all DBNull.
            foreach (var builder in tableStatementBuilders.Values)
                if (builder.IsValid && !builder.ParameterInfos.All(b => b.Value is DBNull))
                    batchStatementBuilders[builder.TableInfo.FullyQualifiedTableName].Add(builder);
        }
        private DbCommand CreateDbCommand(IRecordset recordset, IList<IStatementBuilder> statementBuilderList) {
            var dbCommand = recordset.ActiveConnection.CreateCommand();
            // Statements are joined into a single batch, and parameters are added in the same
            // builder order as their text.
            var commandText = string.Join(" ", statementBuilderList.Select(b => b.ToString()));
            dbCommand.Parameters.AddRange(statementBuilderList.SelectMany(b => b.ParameterInfos.Select(p => recordset.CreateParameterWithProviderDbType(p.ParameterName, p.ProviderType, p.Value))).ToArray());
            dbCommand.CommandType = CommandType.Text;
            dbCommand.CommandText = commandText;
            return dbCommand;
        }
        private IRecordsetCommand CreateRecordsetCommand(IList<IStatementBuilder> statementBuilderList, IRecordset recordset, IEnumerable<DataRow> affectedRows) {
            var dbCommand = CreateDbCommand(recordset, statementBuilderList);
            return CreateRecordsetCommand(recordset, affectedRows, dbCommand, statementBuilderList);
        }
        private IList<IRecordsetCommand> CreateRecordsetCommands(Dictionary<string, IList<IStatementBuilder>> batchStatementBuilders, IRecordset recordset, IEnumerable<DataRow> affectedRows) {
            var dbCommands = new List<IRecordsetCommand>();
            foreach (var tableName in batchStatementBuilders.Keys)
                dbCommands.Add(CreateRecordsetCommand(batchStatementBuilders[tableName], recordset, affectedRows));
            return dbCommands;
        }
        /// <summary>
        /// Within each row, AddColumns must run before CaptureValidStatementBuilders, because
        /// numbering counts only builders captured for earlier rows.
        /// </summary>
        private void CreateStatementBuilders(Dictionary<string, TableInfo> tableInfoDictionary, IEnumerable<DataRow> affectedRows, IRecordset recordset, Dictionary<string, IList<IStatementBuilder>> batchStatementBuilders) {
            foreach (var affectedRow in affectedRows) {
                var tableStatementBuilders = InitializeTableStatementBuilders(tableInfoDictionary, affectedRow);
                AddColumns(recordset, tableStatementBuilders, batchStatementBuilders);
                ValidateKeyColumnInformation(tableStatementBuilders);
                CaptureValidStatementBuilders(tableStatementBuilders, batchStatementBuilders);
            }
        }
        /// <summary>
        /// One list per table is created up front, so lookups by table name in AddColumn and the
        /// capture step always find a key.
        /// </summary>
        private Dictionary<string, IList<IStatementBuilder>> InitializeBatchStatementBuilders(Dictionary<string, TableInfo> tableInfos) {
            var batchStatementBuilders = new Dictionary<string, IList<IStatementBuilder>>();
            foreach (var tableName in tableInfos.Keys)
                batchStatementBuilders.Add(tableName, new List<IStatementBuilder>());
            return batchStatementBuilders;
        }
        private Dictionary<string, TableInfo> InitializeTableInfos(IRecordset recordset) {
            var tableInfos = new Dictionary<string, TableInfo>();
            foreach (DataRow schemaRow in recordset.SchemaTable.Rows)
                AddOrUpdateTableInfo(new TableInfo(schemaRow), tableInfos);
            return tableInfos;
        }
        /// <summary>
        /// A builder is made for every table even when the row has no columns of it; such builders
        /// stay invalid and are not captured.
        /// </summary>
        private Dictionary<string, IStatementBuilder> InitializeTableStatementBuilders(Dictionary<string, TableInfo> tableInfoDictionary, DataRow affectedRow) {
            var tableStatementBuilders = new Dictionary<string, IStatementBuilder>();
            foreach (var tableName in tableInfoDictionary.Keys)
                tableStatementBuilders.Add(tableName, CreateStatementBuilder(tableInfoDictionary[tableName], affectedRow));
            return tableStatementBuilders;
        }
        private void ValidateKeyColumnInformation(Dictionary<string, IStatementBuilder> tableStatementBuilders) {
            // A single-table recordset skips the check; with several tables, any valid builder
            // whose table lacks a primary key fails the whole call.
            if (tableStatementBuilders.Keys.Count > 1) {
                if (tableStatementBuilders.Values.Any(b => b.IsValid && !b.TableInfo.HasPrimaryKey))
                    throw new Exception("Insufficient key column information for updating or refreshing.");
            }
        }
    }
}
