/*
 * Runs OleDb work against one Access connection string. Most methods open their own connection in
 * a using block and close it on return. CheckConnection instead keeps one in a field until
 * CloseSqlConnection, and GetAddUpdateDataTable and GetNewAutoId use a connection the caller
 * supplies and owns. Every public method except the constructor and CloseSqlConnection first asks
 * LogAndCheck and returns a fallback (false, null, 0, -1 or nothing) when it declines.
 * excuteSQLCommands catches any exception, ExecuteCommand catches only OleDbException, and the
 * rest let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Windows.Forms;
using bs365;

namespace TCCommonCode.DBCode
{
    /// <summary>
    /// Runs the data layer's statements on the Access file named by the connection string.
    /// </summary>
    public class cDataBaseCommands
    {
        private string strConnectionString;
        /// <summary>
        /// Only CheckConnection opens this field; the other queries use their own connections.
        /// </summary>
        private OleDbConnection objConnection;

        public cDataBaseCommands(string ConnectionString)
        {
            strConnectionString = ConnectionString;
        }

        public bool CheckConnection()
        {
            if (!cCommonFunctions.LogAndCheck("CheckConnection", "TCCommonCode.DBCode.cDataBaseCommands", "", "")) return false;
            // Closing first keeps repeated checks from leaving an earlier connection open.
            CloseSqlConnection();
            objConnection = new OleDbConnection(strConnectionString);
            // Open throws for an unreachable or invalid database rather than returning, so the
            // caller sees an exception instead of false.
            objConnection.Open();
            return objConnection.State == ConnectionState.Open;
        }

        public void CloseSqlConnection()
        {
            if (objConnection != null)
            {
                objConnection.Close();
                objConnection = null;
            }
        }

        /// <summary>
        /// Runs each non-empty command in turn; false as soon as one fails.
        /// </summary>
        public bool excuteSQLCommands(string[] SQLCommand)
        {
            if (!cCommonFunctions.LogAndCheck("excuteSQLCommands", "TCCommonCode.DBCode.cDataBaseCommands", "", "")) return false;
            try
            {
                using (OleDbConnection connection = new OleDbConnection(strConnectionString))
                {
                    connection.Open();
                    // All commands share one connection and no transaction, so commands that ran
                    // before a failure stay applied.
                    foreach (string strCommand in SQLCommand)
                    {
                        // Blank or whitespace-only entries are skipped and the rest are trimmed
                        // before they run.
                        if (string.IsNullOrWhiteSpace(strCommand)) continue;
                        new OleDbCommand(strCommand.Trim(), connection).ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// True when every listed table is in the database.
        /// </summary>
        public bool VerifyDataBase(List<string> PossibleTableColumns)
        {
            if (!cCommonFunctions.LogAndCheck("VerifyDataBase", "TCCommonCode.DBCode.cDataBaseCommands", "", "")) return false;
            using (OleDbConnection connection = new OleDbConnection(strConnectionString))
            {
                connection.Open();
                List<string> lstTables = new List<string>();
                // The restriction array {catalog, schema, table, type} with type "TABLE" lists
                // user tables only, leaving out views and system tables.
                foreach (DataRow dr in connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" }).Rows)
                    lstTables.Add(dr["TABLE_NAME"].ToString().ToLowerInvariant());
                foreach (string strTable in PossibleTableColumns)
                {
                    // Names are compared lower-cased, so "Tasks" matches "TASKS". An empty list
                    // returns true.
                    if (!lstTables.Contains(strTable.ToLowerInvariant())) return false;
                }
                return true;
            }
        }

        public DataTable GetDataTable(string Query)
        {
            if (!cCommonFunctions.LogAndCheck("GetDataTable", "TCCommonCode.DBCode.cDataBaseCommands", "", "")) return null;
            using (OleDbConnection connection = new OleDbConnection(strConnectionString))
            {
                DataTable objDt = new DataTable();
                // Fill opens the closed connection itself and closes it again afterwards.
                new OleDbDataAdapter(Query, connection).Fill(objDt);
                return objDt;
            }
        }

        /// <summary>
        /// Fills a table from a single-table select and gives back the adapter, with insert,
        /// update and delete commands, that writes its changes.
        /// </summary>
        public DataTable GetAddUpdateDataTable(string SelectCommand, ref OleDbDataAdapter dataAdapter, OleDbConnection connection)
        {
            if (!cCommonFunctions.LogAndCheck("GetAddUpdateDataTable", "TCCommonCode.DBCode.cDataBaseCommands", "", "")) return null;
            dataAdapter = new OleDbDataAdapter(SelectCommand, connection);
            // The builder attaches itself to the adapter and derives the insert, update and delete
            // commands from the select. For that, the select must return a primary key or unique
            // column.
            new OleDbCommandBuilder(dataAdapter);
            DataTable objDt = new DataTable();
            dataAdapter.Fill(objDt);
            return objDt;
        }

        /// <summary>
        /// The id of the row last inserted on this connection.
        /// </summary>
        public int GetNewAutoId(OleDbConnection connection)
        {
            if (!cCommonFunctions.LogAndCheck("GetNewAutoId", "TCCommonCode.DBCode.cDataBaseCommands", "", "")) return 0;
            // Only a connection opened here is closed again. @@IDENTITY belongs to the
            // connection's session, so the value is only meaningful when the insert ran on this
            // same connection while it stayed open.
            bool blnOpened = connection.State != ConnectionState.Open;
            if (blnOpened) connection.Open();
            try
            {
                return Convert.ToInt32(new OleDbCommand("SELECT @@IDENTITY", connection).ExecuteScalar());
            }
            finally
            {
                if (blnOpened) connection.Close();
            }
        }

        /// <summary>
        /// 0 when the command ran, otherwise the provider's error code.
        /// </summary>
        public int ExecuteCommand(string strCommand)
        {
            if (!cCommonFunctions.LogAndCheck("ExecuteCommand", "TCCommonCode.DBCode.cDataBaseCommands", "", "")) return -1;
            try
            {
                using (OleDbConnection connection = new OleDbConnection(strConnectionString))
                {
                    connection.Open();
                    new OleDbCommand(strCommand, connection).ExecuteNonQuery();
                }
                return 0;
            }
            catch (OleDbException ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                // On failure the provider's error code is returned, which is non-zero. -1 means
                // LogAndCheck declined, and 0 means success, which is what AlterPrimaryKey tests.
                return ex.ErrorCode;
            }
        }

        public bool HasPrimarykey(string strTableName)
        {
            if (!cCommonFunctions.LogAndCheck("HasPrimarykey", "TCCommonCode.DBCode.cDataBaseCommands", "", "")) return false;
            using (OleDbConnection connection = new OleDbConnection(strConnectionString))
            {
                connection.Open();
                // The restrictions {catalog, schema, table} select the key rows of this one table,
                // and any row means a key exists.
                return connection.GetOleDbSchemaTable(OleDbSchemaGuid.Primary_Keys, new object[] { null, null, strTableName }).Rows.Count > 0;
            }
        }

        /// <summary>
        /// Makes the column the table's primary key; when that fails the message is shown.
        /// </summary>
        public void AlterPrimaryKey(string strTableName, string strColumnName, string strMessage)
        {
            if (!cCommonFunctions.LogAndCheck("AlterPrimaryKey", "TCCommonCode.DBCode.cDataBaseCommands", "", "")) return;
            // The constraint is always named PrimaryKey. When the command fails, for example
            // because the column holds duplicate values, the caller's message is shown.
            if (ExecuteCommand("ALTER TABLE [" + strTableName + "] ADD CONSTRAINT PrimaryKey PRIMARY KEY ([" + strColumnName + "])") != 0)
            {
                cCommonFunctions.ShowMessageBox(strMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
