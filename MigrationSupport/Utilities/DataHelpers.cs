/*
 * Extension methods that open a SqlCommand's connection and fill a DataSet through a
 * SqlDataAdapter; Execute fills a new DataSet with the command as it is.
 */
using System.Data;
using System.Data.SqlClient;

namespace MigrationSupport
{
    using static CS.VB.Base;
    using CS.VB;

    public static class DataHelpers
    {



        /// <summary>
        /// An open connection is closed, not disposed, before a new one built from connectionString
        /// replaces it and is opened.
        /// </summary>
        public static void InitializeConnection(this SqlCommand comm, string connectionString)
        {
            if (((comm.Connection != null) && comm.Connection.State == ConnectionState.Open)) comm.Connection.Close();
            comm.Connection = new SqlConnection(connectionString);
            comm.Connection.Open();
        }

        public static void Fill(this DataSet dataset, SqlCommand command, SqlConnection connection = null)
        {
            if (connection != null)
            {
                // A clone takes the other connection, so the caller's command keeps its own.
                if (command.Connection != connection)
                {
                    command = command.Clone();
                    command.Connection = connection;
                }
            }

            // The adapter opens a closed connection for the fill and closes it afterwards.
            using (SqlDataAdapter adp = new SqlDataAdapter(command))
            {
                adp.Fill(dataset);
            }
        }

        public static DataSet Execute(this SqlCommand command)
        {
            DataSet dataSet1 = new DataSet();
            dataSet1.Fill(command);

            return dataSet1;
        }





    }
}
