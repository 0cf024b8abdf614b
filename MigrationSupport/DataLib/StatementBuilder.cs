/*
 * Base for builders that turn one row of one table into a SQL statement. Subclasses decide per
 * column which clauses to fill. AddToQueryClauseAndCreateParameterInfo formats one clause,
 * registers a parameter named @P followed by a number, and returns the next number. Callers pass
 * that number back in, so parameter names stay unique across a batch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
namespace MigrationSupport.DataLib {
    public abstract class StatementBuilder : IStatementBuilder {
        protected const string AND_DELIMITER = " AND ";
        protected const string COMMA_DELIMITER = ", ";
        public abstract bool IsValid { get; }
        public abstract void AddColumn(int columnIndex, DataRow schemaRow, int parameterCount);
        /// <summary>
        /// The list only grows through AddParameterInfo; ParameterInfos wraps it read-only, so
        /// callers see later additions but cannot change it.
        /// </summary>
        private IList<IParameterInfo> _parameterInfos = new List<IParameterInfo>();
        public StatementBuilder(TableInfo tableInfo, DataRow row) {
            this.TableInfo = tableInfo;
            Row = row;
        }
        public IList<IParameterInfo> ParameterInfos {
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<IParameterInfo>(_parameterInfos); }
        }
        public DataRow Row { get; internal set; }
        public TableInfo TableInfo { get; internal set; }
        public static string NextParameterName(int parameterCount) {
            return String.Format("@P{0}", parameterCount);
        }
        public void AddColumn(int columnIndex, DataRow schemaRow) {
            // This overload starts numbering from this builder's own count, which is only unique
            // when it is the only builder in its batch.
            AddColumn(columnIndex, schemaRow, _parameterInfos.Count);
        }
        protected void AddParameterInfo(ParameterInfo parameterInfo) {
            _parameterInfos.Add(parameterInfo);
        }
        protected int AddToQueryClauseAndCreateParameterInfo(DataRow schemaRow, int providerType, object value, IList<string> queryClause, int parameterCount, string queryClauseFormat = "[{0}]={1}") {
            var parameterName = NextParameterName(parameterCount);
            // Since "= NULL" never matches in SQL, a null with an equality format becomes "[Name]
            // is NULL", and no parameter is added or counted.
            if ((value == null || value is DBNull) && queryClauseFormat.Contains("=")) {
                queryClauseFormat = GetIsNullFormat(queryClauseFormat, "NULL");
                queryClause.Add(String.Format(queryClauseFormat, schemaRow[SchemaTableColumn.BaseColumnName].ToString(), parameterName));
            } else {
                queryClause.Add(String.Format(queryClauseFormat, schemaRow[SchemaTableColumn.BaseColumnName].ToString(), parameterName));
                // Nullability comes from the schema's AllowDBNull and is false when that is
                // missing.
                AddParameterInfo(new ParameterInfo(parameterName, providerType, value, schemaRow[SchemaTableColumn.AllowDBNull].ToBooleanOrDefault(false)));
                parameterCount++;
            }
            return parameterCount;
        }
        protected string GetIsNullFormat(string format, string NULLSTR = "NULL") {
            // Every "=" is replaced, so "[{0}]={1}" becomes "[{0}] is NULL".
            string nuf = format.Replace("=", " is ");
            nuf = nuf.Replace("{1}", NULLSTR);
            return nuf;
        }
    }
}
