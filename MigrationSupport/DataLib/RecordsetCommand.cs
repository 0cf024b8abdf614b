/*
 * Base for a DbCommand that runs against an IRecordset for a given set of rows. Execute checks
 * that the command has text, runs the subclass's ExecuteCommandAndUpdateRecordset, and wraps any
 * exception in a new one carrying the query under Data["Query"]. GetFullQuery produces that query
 * by putting literal parameter values into the command text. ExpectedRecordsAffected is only
 * stored here for subclasses to compare against.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

namespace MigrationSupport.DataLib {
    public abstract class RecordsetCommand : IRecordsetCommand {

        protected abstract void ExecuteCommandAndUpdateRecordset();

        public RecordsetCommand(IRecordset recordset, IEnumerable<DataRow> affectedRows, DbCommand command, int expectedRecordsAffected) {
            Command = command;
            ExpectedRecordsAffected = expectedRecordsAffected;
            Recordset = recordset;
            AffectedRows = affectedRows;
        }

        public IEnumerable<DataRow> AffectedRows { get; private set; }

        public DbCommand Command { get; private set; }
        
        public int ExpectedRecordsAffected { get; private set; }

        /// <summary>
        /// False when there is no command or its text is null, empty or whitespace; Execute then
        /// throws before anything runs.
        /// </summary>
        public bool IsValid {
            get { 
                return Command != null && !string.IsNullOrWhiteSpace(Command.CommandText); 
            }
        }

        public IRecordset Recordset { get; private set; }

        public void Execute() {
            if (!IsValid)
                throw new InvalidOperationException();
            try {
                ExecuteCommandAndUpdateRecordset();
            } catch (Exception ex) {
                throw ReportQueryInException(ex);
            }
        }

        /// <summary>
        /// Builds a readable copy of the command text with each parameter name replaced by its
        /// value, for diagnostics only.
        /// </summary>
        public string GetFullQuery() {
            List<string> param = new List<string>();
            foreach (DbParameter cur in Command.Parameters) {
                param.Add(cur.ParameterName);
            }
            // Longest names go first so a short name does not eat the prefix of a longer one: with
            // @P1=5 and @P12=7, replacing @P1 first would turn @P12 into "52".
            param = param.OrderByDescending(n => n.Length).ToList();
            string rtn = Command.CommandText;
            foreach (string p in param) {
                DbParameter q = Command.Parameters[p];
                string val = Convert.ToString(q.Value);
                // Strings and dates are quoted, null and DBNull become NULL, bools become 1 or 0,
                // and anything else uses Convert.ToString.
                if (q.Value is string || q.Value is DateTime) val = "'" + val + "'";
                if (q.Value == null || q.Value is System.DBNull) val = "NULL";
                if (q.Value is bool) val = ((bool)q.Value) ? "1" : "0";
                rtn = rtn.Replace(q.ParameterName, val);
            }
            return rtn;
        }

        private Exception ReportQueryInException(Exception ex) {
            string msg = "";
            string query = this.GetFullQuery();
            msg = ex.Message + Environment.NewLine + "Check Exception Data";
            // The original exception stays as InnerException, and the message points the reader to
            // the Data entry.
            Exception newEx = new Exception(msg, ex);
            newEx.Data.Add("Query", query);
            return newEx;
        }
    }
}
