/*
 * Turns on visual styles and runs frmFMSTest as the main window until it closes.
 */
using System; 
namespace FMSTest
{
	static class FMSTest_Startup
	{
		[STAThreadAttribute()]
		static void Main()
		{
			
			System.Windows.Forms.Application.EnableVisualStyles();
			System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
			System.Windows.Forms.Application.Run(new frmFMSTest());
			
		}
	}
}
