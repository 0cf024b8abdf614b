/*
 * Declares the handler signature taking a sender and FieldChangeCompleteEvent data.
 */
using MigrationSupport.DataLib;

namespace MigrationSupport.DataLib.SqlClient
{
    public delegate void FieldChangeCompleteEventHandler(object sender, FieldChangeCompleteEvent e);
}
