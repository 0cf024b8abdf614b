/*
 * Serves a form that posts a SQL statement back to itself, runs it, and prints each result set as
 * an HTML table. FrameworkInitialize adds the head, begin and end user controls in that order.
 * Render addresses them by index, including casting the first one to _t_head to read g_AccountID.
 * A statement runs only when it is non-empty and g_AccountID is non-zero; otherwise the form is
 * redisplayed, with a sign-in prompt when text was posted.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FMStocks_Bus;
using FMStocks_DB;
using MigrationSupport.DataLib.SqlClient;
using dbase = FMStocks_DB.DBase;
using dbProcs = FMStocks_DB.DBProcedures;

namespace DemoFMSWeb_csh
{ 
    public partial class __runsql : System.Web.UI.Page
    {
        public __runsql()
        {
            AppRelativeVirtualPath = "~/_runsql.aspx";
        }

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            AddUserControl("~/t_head.ascx", "_t_head1");
            AddUserControl("~/t_begin.ascx", "_t_begin1");
            AddUserControl("~/t_end.ascx", "_t_end1");
            Request.ValidateInput();
        }

        private void AddUserControl(string path, string id)
        {
            Control control = LoadControl(path);
            control.ID = id;
            Controls.Add(control);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            Response.Buffer = true;
            writer.Write("\r\n\r\n\r\n<html>\r\n<head>\r\n");
            // Controls[0] must stay the t_head control, since the login check below casts it to
            // _t_head.
            Controls[0].RenderControl(writer);
            writer.Write("\r\n\r\n\t<title>Run SQL Command</title>\r\n</head>\r\n<body>\r\n");
            Controls[1].RenderControl(writer);
            writer.Write("\r\n\r\n<form method=\"post\" action=\"_RunSQL.aspx\">\r\n<textarea rows=\"15\" cols=\"40\" id=\"SQLStatement\" name=\"SQLStatement\">\r\n");

            // The same value refills the textarea and also decides whether anything runs, so a
            // first visit shows a sample query without executing it.
            string sql = Request["SQLStatement"];
            if (!string.IsNullOrEmpty(sql))
            {
                Response.Write(HttpUtility.HtmlEncode(sql));
            }
            else
            {
                Response.Write("select * from stocks where company like '%.com%'");
            }

            writer.Write("\r\n</textarea>\r\n<input type=\"submit\" value=\"GO\">\r\n");

            // An account ID of zero is taken to mean no one is signed in. The posted statement is
            // then echoed in the textarea but never sent to the database.
            if (!string.IsNullOrEmpty(sql) && ((_t_head)Controls[0]).g_AccountID == 0)
            {
                Response.Write("<p class=\"error\">Please log in to run SQL statements.</p>");
            }
            else if (!string.IsNullOrEmpty(sql))
            {
                // The connection string is read once and used both for the displayed copy and for
                // opening the connection.
                dsn = db.ConnectionString();
                var shown = new System.Data.SqlClient.SqlConnectionStringBuilder(dsn);
                shown.Remove("Password");     // the page shows where it runs, not the credentials
                Response.Write("<p>(Using DSN: " + HttpUtility.HtmlEncode(shown.ConnectionString) + ")</p>");
                conn.Open(dsn);
                // Only DbException is caught, and its message is shown HTML-encoded. The result
                // checks below still run afterwards.
                try { rs = conn.Execute(sql); }
                catch (System.Data.Common.DbException ex) { Response.Write("<p class=\"error\">" + HttpUtility.HtmlEncode(ex.Message) + "</p>"); }
                if (rs == null)
                {
                    Response.Write("<b>rs is nothing</b><br>");
                }
                else if (rs.State == ConnectionState.Closed)
                {
                    // A closed state at this point is reported as having no results, rather than
                    // drawing an empty table.
                    Response.Write("<b>No results returned</b><br>");
                }
                else
                {
                    // Walks each result set in turn. Open ones get a header row of field names
                    // followed by one row per record until EOF, and closed ones are skipped. The
                    // loop ends when NextRecordset returns null.
                    while (rs != null)
                    {
                        if (rs.State != ConnectionState.Closed)
                        {
                            Response.Write("<table border=1>");
                            Response.Write("<tr>\r\n");
                            foreach (Field field in rs.Fields)
                            {
                                f = field;
                                Response.Write("\t<td><strong>" + HttpUtility.HtmlEncode(f.Name) + "</strong></td>");
                            }
                            Response.Write("</tr>\r\n");

                            while (!rs.EOF)
                            {
                                Response.Write("<tr>\r\n");
                                foreach (Field field in rs.Fields)
                                {
                                    f = field;
                                    // Each value passes through ToStr and then HtmlEncode, so
                                    // stored text containing markup appears literally in the cell.
                                    Response.Write("\t<td>" + HttpUtility.HtmlEncode(SystemExtensions.ToStr(f.Value)) + "</td>");
                                }
                                Response.Write("</tr>\r\n");
                                rs.MoveNext();
                            }
                            Response.Write("</table><br>");
                        }
                        // The code advances after every pass, whether or not the current set was
                        // printed, so later sets in a multi-statement batch are still reached.
                        rs = rs.NextRecordset();
                    }
                }
            }

            writer.Write("\r\n</form>\r\n");
            // The closing user control is rendered after the form whether or not a statement ran.
            Controls[2].RenderControl(writer);
            writer.Write("\r\n\r\n</body>\r\n</html>\r\n");
        }
    }
}
