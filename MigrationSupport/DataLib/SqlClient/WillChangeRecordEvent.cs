/*
 * Declares the handler signature taking a sender and WillChangeRecordEvent data.
 */
using MigrationSupport.DataLib;

namespace MigrationSupport.DataLib.SqlClient
{
    public delegate void WillChangeRecordEventHandler(object sender, WillChangeRecordEvent e);
}
