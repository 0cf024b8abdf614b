/*
 * Runs a fixed series of checks against the FMStocks and SylaLio account, product and ticker
 * classes and reports each result. RunTests sets the report path, deletes any old report and logs
 * the database connection string, then runs Test1 to Test5 in order. Every message goes through
 * msgText, which adds it to the text box, the debug output and the report file via writeLog.
 * Failures are tracked through the shared MigrationSupport.GlobalException state, which each test
 * clears, fills from caught exceptions and reads to report either Completed or the error.
 */
using System;
using MigrationSupport.Extensions;

namespace FMSTest
{
	public class frmFMSTest : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cmdTest;
		private System.Windows.Forms.TextBox Text1;
		#region "Windows Form Designer generated code"
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cmdTest = new System.Windows.Forms.Button();
			this.Text1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			//
			//cmdTest
			//
			this.cmdTest.BackColor = System.Drawing.SystemColors.Control;
			this.cmdTest.CausesValidation = true;
			this.cmdTest.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdTest.Enabled = true;
			this.cmdTest.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdTest.Font = new System.Drawing.Font("MS Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdTest.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdTest.Location = new System.Drawing.Point(24, 448);
			this.cmdTest.Name = "cmdTest";
			this.cmdTest.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdTest.Size = new System.Drawing.Size(161, 41);
			this.cmdTest.TabIndex = 1;
			this.cmdTest.TabStop = true;
			this.cmdTest.Text = "Test";
			this.cmdTest.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cmdTest.Click += new System.EventHandler(this.cmdTest_Click);
			//
			//Text1
			//
			this.Text1.AcceptsReturn = true;
			this.Text1.AutoSize = false;
			this.Text1.BackColor = System.Drawing.SystemColors.Window;
			this.Text1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Text1.CausesValidation = true;
			this.Text1.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.Text1.Enabled = true;
			this.Text1.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Text1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Text1.HideSelection = true;
			this.Text1.Location = new System.Drawing.Point(24, 24);
			this.Text1.MaxLength = 0;
			this.Text1.Multiline = true;
			this.Text1.Name = "Text1";
			this.Text1.ReadOnly = false;
			this.Text1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Text1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.Text1.Size = new System.Drawing.Size(1001, 401);
			this.Text1.TabIndex = 0;
			this.Text1.TabStop = true;
			this.Text1.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.Text1.Visible = true;
			//
			//frmFMSTest
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1046, 496);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.cmdTest,
				this.Text1
			});
			this.Name = "frmFMSTest";
			this.Text = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultLocation;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion //Windows Form Designer generated code
		
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Set by the first Dispose call, so later calls do nothing.
		/// </summary>
		private bool _disposed = false;
		/// <summary>
		/// Report file path; RunTests sets it before its first message, and writeLog relies on
		/// that.
		/// </summary>
		private string logPath = "";
		
		public frmFMSTest()
		{
			InitializeComponent();
			// In the designer the tests must not run, so it stops after building the controls.
			if (DesignMode)
			{
				return;
			}
			// InitializeComponent attaches no Load handler, so the constructor calls Form_Load
			// itself; in batch mode the tests therefore run before the form is shown.
			Form_Load(null, null);
		}
		
		protected override void Dispose(bool disposing)
		{
			// Repeated calls fall through the empty branch, so components and the base form are
			// disposed only once.
			if (_disposed)
			{
			} else
			{
				if (disposing)
				{
					if (components != null)
					{
						components.Dispose();
					}
				}
				_disposed = true;
				base.Dispose(disposing);
			}
		}
		/// <summary>
		/// Passing this marker to msgText clears the text box instead of logging it.
		/// </summary>
		const string CLSTEXT = "<CLS>";
		private void cmdTest_Click(object sender, System.EventArgs e)
		{
			RunTests();
		}
		
		public void RunTests()
		{
			
			// The report sits next to the executable; deleting it first gives each run a fresh
			// report, since writeLog only appends.
			logPath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "FMSTest.rpt");
			if (System.IO.File.Exists(logPath))
			{
				System.IO.File.Delete(logPath);
			}
			
			FMStocks_DB.DBHelper CN = null;
			// The helper is built here only to log which database connection the tests use.
			CN = new FMStocks_DB.DBHelper();
			msgText("Database = " + CN.GetConnectionString());
			CN = null;
			// Tests run in a fixed order; Test2 to Test5 each catch their own exceptions, so one
			// failing does not stop the next.
			Test1();
			Test2();
			Test3();
			Test4();
			Test5();
			
		}
		
		private void Test1()
		{
			// The body runs under ResumeNext and reads GlobalException.Instance.Number after calls
			// to tell whether they failed, rather than catching exceptions.
			MigrationSupport.Utils.ResumeNext(delegate
			{
				
				FMStocks_Bus.Account objAccount = null;
				objAccount = new FMStocks_Bus.Account();
				if (MigrationSupport.GlobalException.Instance.Number != 0)
				{
					msgText("Could not create an instance of the FMStocks_Bus.Account. Refer to the setup instructions for FMStocks.\r\n" + "Error: " + MigrationSupport.GlobalException.Instance.Description + " (" + MigrationSupport.GlobalException.Instance.Number + ")");
				}
				
				int intAccountID = 0;
				string strPassword = "";
				string strEmailAddress = "";
				
				strPassword = "pw";
				strEmailAddress = "test.user@mail.example";
				
				
				FMStocks_Bus.Account objA = null;
				string strName = "";
				bool blnVerified = false;
				
				objA = new FMStocks_Bus.Account();
				// On a failed login the test tries to create an account with the same email and
				// password.
				blnVerified = objA.VerifyLogin(strEmailAddress, strPassword, ref strName, ref intAccountID);
				if (blnVerified)
				{
					msgText("VerifyLogin call was successful");
				}
				else
				{
					if (MigrationSupport.GlobalException.Instance.Number != 0)
					{
						msgText("VerifyLogin call failed.\r\n" + "Error: " + MigrationSupport.GlobalException.Instance.Description + " (" + MigrationSupport.GlobalException.Instance.Number + ")");
					}
					else
					{
						msgText("VerifyLogin call failed");
					}
					intAccountID = objAccount.Add("Pat", "Tester", strPassword, strEmailAddress);
					// A zero ID counts as failure even when no error number was recorded.
					if (MigrationSupport.GlobalException.Instance.Number != 0 || intAccountID == 0)
					{
						msgText("Unable to add a new account. This usually means you tried to create an account using an email address that is already in use.\r\n" + "Error: " + MigrationSupport.GlobalException.Instance.Description + " (" + MigrationSupport.GlobalException.Instance.Number + ")");
					}
					else
					{
						msgText("A new account was successfully added with the ID of " + intAccountID);
					}
				}
				
				objA = null;
				objAccount = null;

			});
		}
		
		private void Test2()
		{
			FMStocks_Bus.Account objA = null;
			try 
			{
				
				MigrationSupport.GlobalException.Clear();
				
				objA = new FMStocks_Bus.Account();
				int lAccountID = 0;
				string strName = "";
				string strEmail = "";
				decimal Balance = 0.00M;
				
				// Only the ref values are used; lAccountID starts at 0 and carries whatever
				// VerifyLogin writes into GetAccountInfo.
				objA.VerifyLogin("ta1", "ta", ref strName, ref lAccountID);
				objA.GetAccountInfo(lAccountID, ref strName, ref strEmail, ref Balance);
				msgText("AccountID =" + lAccountID + "\r\n" + "FullName =" + strName + "\r\n" + "Email =" + strEmail + "\r\n" + "Balance =" + Balance.ToStr());
			}
			catch(Exception ex)
			{
				
				MigrationSupport.GlobalException.Initialize(ex);
			}
			finally
			{
				
				objA = null;
				// msgText calls writeLog, which clears GlobalException, so Number is nonzero here
				// only if the catch recorded an exception after the last message.
				if (MigrationSupport.GlobalException.Instance.Number != 0)
				{
					msgText("Test2: " + MigrationSupport.GlobalException.Instance.Description);
				}
				else
				{
					msgText("Test2: Completed");
				}
			}
		}
		
		private void Test3()
		{
			FMStocks_DB.Account objDB = null;
			try 
			{
				
				MigrationSupport.GlobalException.Clear();
				
				// Calls the data-layer Account directly rather than the business-layer Account
				// used in Test2.
				objDB = new FMStocks_DB.Account();
				int lAccountID = 0;
				string strName = "";
				string strEmail = "";
				decimal Balance = 0.00M;
				
				objDB.VerifyUser("ta1", "ta", ref lAccountID, ref strName);
				
				// GetTypeName prefixes each section so the report shows which class produced it.
				msgText(objDB.GetTypeName() + "VerifyUser" + "\r\n" + "AccountID =" + lAccountID + "\r\n" + "FullName  =" + strName + "\r\n");
				objDB.GetAccountInfo(lAccountID.ToInt(), ref strName, ref strEmail, ref Balance);
				msgText(objDB.GetTypeName() + "GetAccountInfo" + "\r\n" + "AccountID =" + lAccountID + "\r\n" + "FullName  =" + strName + "\r\n" + "Email     =" + strEmail + "\r\n" + "Balance   =" + Balance.ToStr());
				MigrationSupport.DataLib.SqlClient.Recordset RS = null;
				RS = objDB.Summary(lAccountID);
				msgText(objDB.GetTypeName() + "Summary" + "\r\n" + utils.reportRecordSet(RS));
			}
			catch(Exception ex)
			{
				
				MigrationSupport.GlobalException.Initialize(ex);
			}
			finally
			{
				
				objDB = null;
				if (MigrationSupport.GlobalException.Instance.Number != 0)
				{
					msgText("Test3: " + MigrationSupport.GlobalException.Instance.Description);
				}
				else
				{
					msgText("Test3: Completed");
				}
			}
		}
		
		private void Test4()
		{
			SylaLio_Bus.Product objProductBus = null;
			try 
			{
				
				MigrationSupport.GlobalException.Clear();
				
				objProductBus = new SylaLio_Bus.Product();
				MigrationSupport.DataLib.SqlClient.Recordset RS = null;
				// RS is reused; each recordset is reported before the next call replaces it.
				RS = objProductBus.List();
				
				msgText(objProductBus.GetTypeName() + "List" + "\r\n" + utils.reportRecordSet(RS));
				
				RS = objProductBus.FindByDescription("Gorilla");
				msgText(objProductBus.GetTypeName() + "FindByDescription" + "\r\n" + utils.reportRecordSet(RS));
				
				RS = objProductBus.GetBySKU(1004007);
				msgText(objProductBus.GetTypeName() + "GetBySKU" + "\r\n" + utils.reportRecordSet(RS));
			}
			catch(Exception ex)
			{
				
				MigrationSupport.GlobalException.Initialize(ex);
			}
			finally
			{
				
				objProductBus = null;
				if (MigrationSupport.GlobalException.Instance.Number != 0)
				{
					msgText("Test4: " + MigrationSupport.GlobalException.Instance.Description);
				}
				else
				{
					msgText("Test4: Completed");
				}
			}
		}
		
		private void Test5()
		{
			FMStocks_Bus.Ticker objTicker = null;
			try 
			{
				
				MigrationSupport.GlobalException.Clear();
				
				objTicker = new FMStocks_Bus.Ticker();
				MigrationSupport.DataLib.SqlClient.Recordset CachedRS = null;
				object vFundDates = null;
				object vFundData = null;
				// vFundDates and vFundData are filled by reference but not reported; only the
				// returned recordset is printed.
				CachedRS = objTicker.GetFundamentals("GE", ref vFundDates, ref vFundData);
				msgText(objTicker.GetTypeName() + "GetFundamentals" + "\r\n" + utils.reportRecordSet(CachedRS));
				CachedRS = objTicker.ListByCompany("General Electric");
				msgText(objTicker.GetTypeName() + "ListByCompany" + "\r\n" + utils.reportRecordSet(CachedRS));
				CachedRS = objTicker.ListByTicker("GEER");
				msgText(objTicker.GetTypeName() + "ListByTicker" + "\r\n" + utils.reportRecordSet(CachedRS));
				bool blnExtant = false;
				blnExtant = objTicker.VerifySymbol("GE");
				msgText(objTicker.GetTypeName() + "VerifySymbol" + "\r\n" + "bool = " + blnExtant.ToStr());
			}
			catch(Exception ex)
			{
				
				MigrationSupport.GlobalException.Initialize(ex);
			}
			finally
			{
				
				objTicker = null;
				if (MigrationSupport.GlobalException.Instance.Number != 0)
				{
					msgText("Test5: " + MigrationSupport.GlobalException.Instance.Description);
				}
				else
				{
					msgText("Test5: Completed");
				}
			}
		}
		
		
		private void msgText(string str)
		{
			// A message exactly equal to the marker clears the box and is not logged.
			if (str == CLSTEXT)
			{
				Text1.Text = "";
			}
			else
			{
				string strTemp = "";
				
				// Each message gets a dashed separator line, then goes to the report file, the
				// debug output and the text box; because writeLog clears GlobalException, every
				// msgText call resets the error state that callers check.
				strTemp = "-------------------------------------------" + "\r\n" + str + "\r\n";
				writeLog(strTemp);
				System.Diagnostics.Debug.WriteLine(strTemp);
				Text1.Text = Text1.Text + "\r\n" + strTemp;
			}
		}
		
		private void Form_Load(object sender, System.EventArgs e)
		{
			// Only when the command line matches /batch* do the tests run on their own; otherwise
			// they wait for the Test button.
			if (MigrationSupport.Utils.Command().Like("/batch*"))
			{
				RunTests();
				// Lets pending window messages, such as the text box updates, be processed after
				// the run.
				System.Windows.Forms.Application.DoEvents();
			}
		}
		
		public void writeLog(string rpt)
		{
			System.IO.StreamWriter fh = null;
			
			try 
			{
				
				MigrationSupport.GlobalException.Clear();
				// AppendText opens the file for appending and creates it if missing, so messages
				// pile up across calls within one run.
				fh = new System.IO.FileInfo(logPath).AppendText();
				fh.WriteLine(rpt);
			}
			catch(Exception ex)
			{
				
				// Write failures are recorded in GlobalException instead of being thrown, so
				// logging does not stop a test.
				MigrationSupport.GlobalException.Initialize(ex);
			}
			// Closing happens after the catch, so the file is released whether or not the write
			// failed.
			if (fh != null)
			{
				fh.Close();
			}
			fh = null;
		}
		
		/// <summary>
		/// Reads the whole report named by the parameter, which shadows the field; returns a note
		/// when the file is empty and an empty string if opening or reading fails, with the
		/// exception recorded in GlobalException.
		/// </summary>
		public string readLog(string logPath)
		{
			string functionReturnValue = "";
			System.IO.StreamReader fh = null;
			
			try 
			{
				
				MigrationSupport.GlobalException.Clear();
				// FileShare.ReadWrite lets it read a report that another writer still has open.
				fh = new System.IO.StreamReader(new System.IO.FileStream(logPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite));
				// Peek returns -1 when no characters are available, which here means the file is
				// empty.
				if (fh.Peek() == -1)
				{
					functionReturnValue = logPath + "  is empty";
				}
				else
				{
					functionReturnValue = fh.ReadToEnd();
				}
			}
			catch(Exception ex)
			{
				
				MigrationSupport.GlobalException.Initialize(ex);
			}
			if (fh != null)
			{
				fh.Close();
			}
			fh = null;
			return functionReturnValue;
		}
	}
}
