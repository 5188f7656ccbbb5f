// Stand-in for System.Data.OleDb's data adapter and command builder: Fill reads a select through
// stubs/Jet; Update writes the added, changed and deleted rows of a single-table select back by
// its primary key, with the statements the command builder stands for.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Jet;

namespace System.Data.OleDb
{
    public sealed class OleDbDataAdapter : IDisposable
    {
        public OleDbCommand SelectCommand { get; set; }
        internal OleDbCommandBuilder Builder;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
        }

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public int Fill(DataTable dataTable)
        {
            DataTable dtRead = Run(objEngine => objEngine.Query(SelectCommand.CommandText, SelectCommand.Parameters.Values()));
            // Columns are copied only into a table that has none, and rows are loaded by position,
            // where the provider's Fill matches columns by name and adds the missing ones.
            if (dataTable.Columns.Count == 0)
                foreach (DataColumn objColumn in dtRead.Columns) dataTable.Columns.Add(objColumn.ColumnName, objColumn.DataType);
            dataTable.BeginLoadData();
            foreach (DataRow dr in dtRead.Rows) dataTable.LoadDataRow(dr.ItemArray, true);
            dataTable.EndLoadData();
            return dtRead.Rows.Count;
        }

        public int Update(DataTable dataTable)
        {
            // This throws whenever no command builder is attached, even with no changed rows,
            // where the provider fails only on a row that needs the missing command.
            if (Builder == null) throw new InvalidOperationException("Update requires a valid InsertCommand when passed DataRow collection with new rows.");
            return Run(objEngine =>
            {
                int intRows = 0;
                foreach (DataRow dr in new List<DataRow>(dataTable.Select(null, null, DataViewRowState.Added | DataViewRowState.ModifiedCurrent | DataViewRowState.Deleted)))
                {
                    intRows += Builder.Write(objEngine, dr);
                    dr.AcceptChanges();
                }
                return intRows;
            });
        }

        // Opens the connection for the call when it is closed, and closes it again after.
        private T Run<T>(Func<JetConnection, T> objCall)
        {
            OleDbConnection objConnection = SelectCommand.Connection;
            bool blnOpened = objConnection.State != ConnectionState.Open;
            if (blnOpened) objConnection.Open();
            try
            {
                return OleDbException.Run(() => objCall(objConnection.Engine));
            }
            finally
            {
                if (blnOpened) objConnection.Close();
            }
        }

        public void Dispose()
        {
        }
    }

    public sealed class OleDbCommandBuilder : IDisposable
    {
        private OleDbDataAdapter objAdapter;

        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            objAdapter = adapter;
            adapter.Builder = this;
        }

        // The one table of the adapter's select.
        private string TableName()
        {
            Match m = Regex.Match(objAdapter.SelectCommand.CommandText, @"\bfrom\s+(\[[^\]]+\]|\w+)\s*(?:where\b|order\b|;|$)", RegexOptions.IgnoreCase);
            if (!m.Success) throw new InvalidOperationException("Dynamic SQL generation is not supported against multiple base tables.");
            return m.Groups[1].Value.Trim('[', ']');
        }

        internal int Write(JetConnection objEngine, DataRow dr)
        {
            string strTable = TableName();
            List<JetColumn> lstColumns = objEngine.Columns(strTable);
            JetColumn objKey = lstColumns.Find(c => c.PrimaryKey);
            List<object> lstValues = new List<object>();
            string strSql;
            if (dr.RowState == DataRowState.Added)
            {
                string strNames = "", strMarks = "";
                foreach (JetColumn objColumn in lstColumns)
                {
                    // Null columns are left out of the insert, so the table's defaults fill them,
                    // unlike the provider's builder.
                    if (!dr.Table.Columns.Contains(objColumn.Name) || dr[objColumn.Name] is DBNull) continue;
                    strNames += (strNames == "" ? "[" : ", [") + objColumn.Name + "]";
                    strMarks += strMarks == "" ? "?" : ", ?";
                    lstValues.Add(dr[objColumn.Name]);
                }
                strSql = strNames == "" ? "INSERT INTO [" + strTable + "] DEFAULT VALUES" : "INSERT INTO [" + strTable + "] (" + strNames + ") VALUES (" + strMarks + ")";
            }
            else
            {
                if (objKey == null) throw new InvalidOperationException("Dynamic SQL generation for the UpdateCommand is not supported against a SelectCommand that does not return any key column information.");
                if (dr.RowState == DataRowState.Deleted)
                {
                    strSql = "DELETE FROM [" + strTable + "]";
                }
                else
                {
                    string strSet = "";
                    foreach (JetColumn objColumn in lstColumns)
                    {
                        if (objColumn.AutoIncrement || !dr.Table.Columns.Contains(objColumn.Name)) continue;
                        strSet += (strSet == "" ? "[" : ", [") + objColumn.Name + "] = ?";
                        lstValues.Add(dr[objColumn.Name]);
                    }
                    strSql = "UPDATE [" + strTable + "] SET " + strSet;
                }
                // Only the key's original value is compared, unlike the provider's builder, which
                // by default compares every original value.
                strSql += " WHERE [" + objKey.Name + "] = ?";
                lstValues.Add(dr[objKey.Name, DataRowVersion.Original]);
            }
            int intRows = objEngine.Execute(strSql, lstValues);
            if (intRows == 0) throw new DBConcurrencyException("Concurrency violation: the " + (dr.RowState == DataRowState.Deleted ? "DeleteCommand" : "UpdateCommand") + " affected 0 of the expected 1 records.");
            return intRows;
        }

        public void Dispose()
        {
        }
    }
}
