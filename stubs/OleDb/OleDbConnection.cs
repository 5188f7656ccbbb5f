// Stand-in for System.Data.OleDb (the OLE DB data provider, not implemented by Mono): the classes
// the product calls, handing every statement on to the Access engine stand-in (stubs/Jet).
// Compiled into TCCommonCode.
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using Jet;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : IDisposable
    {
        internal JetConnection Engine;

        public string ConnectionString { get; set; }

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public ConnectionState State
        {
            get { return Engine != null && Engine.IsOpen ? ConnectionState.Open : ConnectionState.Closed; }
        }

        public void Open()
        {
            if (State == ConnectionState.Open) throw new InvalidOperationException("The connection is already open.");
            if (Engine == null || Engine.DataSource != JetConnection.GetDataSource(ConnectionString)) Engine = new JetConnection(ConnectionString);
            OleDbException.Run(() => { Engine.Open(); return 0; });
        }

        public void Close()
        {
            if (Engine != null) Engine.Close();
        }

        public void Dispose()
        {
            Close();
        }

        // The tables, or the primary-key columns, of the file; restrictions[2] names one table.
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            JetConnection objEngine = OpenEngine();
            string strTable = restrictions != null && restrictions.Length > 2 ? restrictions[2] as string : null;
            DataTable dt = new DataTable();
            // Only TABLE_NAME and one other column are built, where the provider's schema tables
            // have many; a schema other than Tables or Primary_Keys throws only once a table
            // passes the filter.
            dt.Columns.Add("TABLE_NAME");
            dt.Columns.Add(schema == OleDbSchemaGuid.Tables ? "TABLE_TYPE" : "COLUMN_NAME");
            foreach (string strName in objEngine.TableNames())
            {
                if (strTable != null && !strName.Equals(strTable, StringComparison.OrdinalIgnoreCase)) continue;
                if (schema == OleDbSchemaGuid.Tables) dt.Rows.Add(strName, "TABLE");
                else if (schema == OleDbSchemaGuid.Primary_Keys) objEngine.Columns(strName).FindAll(c => c.PrimaryKey).ForEach(c => dt.Rows.Add(strName, c.Name));
                else throw new ArgumentException("The schema is not supported.", nameof(schema));
            }
            return dt;
        }

        internal JetConnection OpenEngine()
        {
            if (State != ConnectionState.Open) throw new InvalidOperationException("ExecuteNonQuery requires an open and available Connection. The connection's current state is closed.");
            return Engine;
        }
    }

    public sealed class OleDbSchemaGuid
    {
        /// <summary>
        /// Each run of this stub gives these schema GUIDs new random values, unlike the provider's
        /// fixed published GUIDs, so they match only within one process.
        /// </summary>
        public static readonly Guid Tables = Guid.NewGuid();
        public static readonly Guid Primary_Keys = Guid.NewGuid();
    }

    public sealed class OleDbException : ExternalException
    {
        internal OleDbException(string message, int errorCode, Exception inner) : base(message, inner)
        {
            HResult = errorCode;
        }

        // Runs an engine call, giving its errors as the provider does.
        internal static T Run<T>(Func<T> objCall)
        {
            try
            {
                return objCall();
            }
            catch (JetException ex)
            {
                throw new OleDbException(ex.Message, ex.ErrorCode, ex);
            }
        }
    }

    public sealed class OleDbParameter
    {
        public string ParameterName { get; set; }
        public object Value { get; set; }

        public OleDbParameter()
        {
        }

        public OleDbParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }
    }

    public sealed class OleDbParameterCollection : List<OleDbParameter>
    {
        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            OleDbParameter objParameter = new OleDbParameter(parameterName, value);
            Add(objParameter);
            return objParameter;
        }

        internal List<object> Values()
        {
            return ConvertAll(p => p.Value);
        }
    }

    public sealed class OleDbCommand : IDisposable
    {
        public string CommandText { get; set; }
        public OleDbConnection Connection { get; set; }
        public OleDbParameterCollection Parameters { get; private set; }

        public OleDbCommand() : this(null, null)
        {
        }

        public OleDbCommand(string cmdText) : this(cmdText, null)
        {
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
            Parameters = new OleDbParameterCollection();
        }

        public int ExecuteNonQuery()
        {
            // A command with no connection fails here with NullReferenceException, where the
            // provider throws InvalidOperationException.
            JetConnection objEngine = Connection.OpenEngine();
            return OleDbException.Run(() => objEngine.Execute(CommandText, Parameters.Values()));
        }

        public object ExecuteScalar()
        {
            JetConnection objEngine = Connection.OpenEngine();
            DataTable dt = OleDbException.Run(() => objEngine.Query(CommandText, Parameters.Values()));
            return dt.Rows.Count > 0 && dt.Columns.Count > 0 ? dt.Rows[0][0] : null;
        }

        public void Dispose()
        {
        }
    }
}
