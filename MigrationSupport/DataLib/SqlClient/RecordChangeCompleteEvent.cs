/*
 * Declares the handler signature taking a sender and RecordChangeCompleteEvent data.
 */
using MigrationSupport.DataLib;

namespace MigrationSupport.DataLib.SqlClient
{
    public delegate void RecordChangeCompleteEventHandler(object sender, RecordChangeCompleteEvent e);
}
