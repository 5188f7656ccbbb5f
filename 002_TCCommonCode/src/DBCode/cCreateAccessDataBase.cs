/*
 * Creates an empty Access database file through ADOX, then shapes it with DDL statements sent over
 * one OleDb connection opened at that moment. Calls must come in order. CreateAccessDataBase opens
 * the connection that every later statement uses. CreateTable sets the current table. The first
 * column call for that table issues CREATE TABLE, and each later one issues ALTER TABLE ADD
 * COLUMN. Foreign keys name their own tables, and DestroyDBObject closes the shared connection.
 */
using System;
using System.Data.OleDb;
using bs365;

namespace TCCommonCode.DBCode
{
    /// <summary>
    /// Builds a new Access file table by table: CreateTable names the table, the first column
    /// (usually the auto-increment key) creates it, later columns and keys are added to it.
    /// </summary>
    public class cCreateAccessDataBase
    {
        /// <summary>
        /// Opened by CreateAccessDataBase and shared by every statement until DestroyDBObject.
        /// </summary>
        private OleDbConnection objConnection;
        private string strTableName;
        /// <summary>
        /// False right after CreateTable. The first AddColumn sets it, so later columns go through
        /// ALTER TABLE.
        /// </summary>
        private bool blnTableExists;

        public void CreateAccessDataBase(string DatabasePath)
        {
            if (!cCommonFunctions.LogAndCheck("CreateAccessDataBase", "TCCommonCode.DBCode.cCreateAccessDataBase", "", "")) return;
            // The same connection string both creates the file and then opens it.
            new ADOX.Catalog().Create(cCommonFunctions.GetAccessConnectionString(DatabasePath));
            objConnection = new OleDbConnection(cCommonFunctions.GetAccessConnectionString(DatabasePath));
            objConnection.Open();
        }

        public void CreateTable(string TableName)
        {
            strTableName = TableName;
            blnTableExists = false;
        }

        public void CreatePrimaryAutoIncrementKey(string ColumnName, string Description, string KeyName)
        {
            // Example: ("ID", …, "PK_Tasks") gives "[ID] COUNTER CONSTRAINT [PK_Tasks] PRIMARY
            // KEY".
            AddColumn("[" + ColumnName + "] COUNTER CONSTRAINT [" + KeyName + "] PRIMARY KEY");
        }

        /// <summary>
        /// Size is the length of a text column (255 when 0); a column that may not be null gets
        /// NOT NULL.
        /// </summary>
        public void CreateColumn(string ColumnName, string Description, cCommonFunctions.MSAccessDatabaseType DataType, int Size, bool Nullable)
        {
            string strType;
            switch (DataType)
            {
                // dbText with Size 0 or below gives TEXT(255), and with Size 50 gives TEXT(50).
                // Any type not listed here becomes SINGLE.
                case cCommonFunctions.MSAccessDatabaseType.dbText: strType = "TEXT(" + (Size > 0 ? Size : 255) + ")"; break;
                case cCommonFunctions.MSAccessDatabaseType.dbMemo: strType = "MEMO"; break;
                case cCommonFunctions.MSAccessDatabaseType.dbLong: strType = "LONG"; break;
                case cCommonFunctions.MSAccessDatabaseType.dbInteger: strType = "SHORT"; break;
                case cCommonFunctions.MSAccessDatabaseType.dbBoolean: strType = "YESNO"; break;
                case cCommonFunctions.MSAccessDatabaseType.dbCurrency: strType = "CURRENCY"; break;
                case cCommonFunctions.MSAccessDatabaseType.dbDate: strType = "DATETIME"; break;
                default: strType = "SINGLE"; break;
            }
            // Example: a non-nullable text column Name with Size 50 becomes "[Name] TEXT(50) NOT
            // NULL".
            AddColumn("[" + ColumnName + "] " + strType + (Nullable ? "" : " NOT NULL"));
        }

        public void CreateForeignKey(string KeyName, string TableName, string ReferencedTableName, string ColumnName, string ReferencedColumnName)
        {
            // Uses the table named here rather than the current table, so it can run once both
            // tables exist.
            Execute("ALTER TABLE [" + TableName + "] ADD CONSTRAINT [" + KeyName + "] FOREIGN KEY ([" + ColumnName + "]) REFERENCES [" + ReferencedTableName + "] ([" + ReferencedColumnName + "])");
        }

        public void DestroyDBObject()
        {
            if (objConnection != null)
            {
                objConnection.Close();
                objConnection = null;
            }
        }

        private void AddColumn(string strDefinition)
        {
            // Example: for table T the first column gives CREATE TABLE [T] (col), and later ones
            // give ALTER TABLE [T] ADD COLUMN col. The flag is only set after the statement
            // succeeds, so a failed CREATE makes the next column try CREATE again.
            Execute(blnTableExists ? "ALTER TABLE [" + strTableName + "] ADD COLUMN " + strDefinition : "CREATE TABLE [" + strTableName + "] (" + strDefinition + ")");
            blnTableExists = true;
        }

        private void Execute(string strCommand)
        {
            new OleDbCommand(strCommand, objConnection).ExecuteNonQuery();
        }
    }
}
