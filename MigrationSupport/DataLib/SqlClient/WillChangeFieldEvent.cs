/*
 * Declares the handler signature taking a sender and WillChangeFieldEvent data.
 */
using MigrationSupport.DataLib;

namespace MigrationSupport.DataLib.SqlClient
{
    public delegate void WillChangeFieldEventHandler(object sender, WillChangeFieldEvent e);
}
