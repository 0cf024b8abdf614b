/*
 * Declares the handler signature taking a sender and RecordsetChangeCompleteEvent data.
 */
namespace MigrationSupport.DataLib.SqlClient
{
    public delegate void RecordsetChangeCompleteEventHandler(object sender, RecordsetChangeCompleteEvent e);
}
