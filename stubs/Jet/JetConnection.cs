// Stand-in for the Access (Jet/ACE) database engine: the .mdb file named by a connection string's
// Data Source is a SQLite file; Jet SQL and Jet DDL are run on it through Mono.Data.Sqlite.
// Dates are kept as 'yyyy-MM-dd HH:mm:ss' text, Yes/No as 1/0.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

namespace Jet
{
    public class JetException : Exception
    {
        // HRESULTs as the OLE DB provider reports them.
        public const int SyntaxError = unchecked((int)0x80040E14);
        public const int GeneralError = unchecked((int)0x80004005);
        public const int IntegrityError = unchecked((int)0x80040E2F);

        public int ErrorCode;

        public JetException(string strMessage, int intErrorCode, Exception objInner = null) : base(strMessage, objInner)
        {
            ErrorCode = intErrorCode;
        }
    }

    // One column of a table as the engine keeps it.
    public class JetColumn
    {
        public string Name;
        public string DeclaredType;
        public bool PrimaryKey;
        public bool AutoIncrement;
    }

    public sealed class JetConnection : IDisposable
    {
        private SqliteConnection objSqlite;

        public string DataSource { get; private set; }

        // Id of the last row this connection inserted (SELECT @@IDENTITY), kept across Close/Open.
        public long LastIdentity { get; private set; }

        public JetConnection(string strConnectionString)
        {
            DataSource = GetDataSource(strConnectionString);
        }

        public static string GetDataSource(string strConnectionString)
        {
            foreach (string strPart in (strConnectionString ?? "").Split(';'))
            {
                int intEq = strPart.IndexOf('=');
                if (intEq > 0 && strPart.Substring(0, intEq).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    return strPart.Substring(intEq + 1).Trim().Trim('"').Replace('\\', Path.DirectorySeparatorChar);
            }
            return "";
        }

        public bool IsOpen
        {
            get { return objSqlite != null; }
        }

        public void Open()
        {
            if (objSqlite != null) return;
            if (!File.Exists(DataSource)) throw new JetException("Could not find file '" + DataSource + "'.", JetException.GeneralError);
            JetFunctions.Register();
            SqliteConnection objNew = new SqliteConnection("Data Source=" + DataSource + ";Version=3;");
            objNew.Open();
            try
            {
                using (SqliteCommand objCmd = new SqliteCommand("PRAGMA foreign_keys = ON; SELECT count(*) FROM sqlite_master;", objNew))
                    objCmd.ExecuteScalar();
            }
            catch (Exception ex)
            {
                objNew.Dispose();
                throw new JetException("Unrecognized database format '" + DataSource + "'.", JetException.GeneralError, ex);
            }
            objSqlite = objNew;
        }

        public void Close()
        {
            if (objSqlite == null) return;
            objSqlite.Dispose();
            objSqlite = null;
        }

        public void Dispose()
        {
            Close();
        }

        public DataTable Query(string strJetSql, IList<object> lstParameters)
        {
            using (SqliteCommand objCmd = Prepare(strJetSql, lstParameters))
            {
                try
                {
                    using (SqliteDataReader objReader = objCmd.ExecuteReader())
                        return ReadTable(objReader);
                }
                catch (SqliteException ex)
                {
                    throw Wrap(ex);
                }
            }
        }

        public int Execute(string strJetSql, IList<object> lstParameters)
        {
            List<JetToken> t = JetSql.Tokenize(strJetSql);
            if (t.Count >= 3 && t[0].Is("ALTER") && t[1].Is("TABLE"))
                return AlterTable(t);
            if (t.Count >= 3 && t[0].Is("SELECT"))
            {
                Query(strJetSql, lstParameters);
                return 0;
            }
            using (SqliteCommand objCmd = Prepare(strJetSql, lstParameters))
            {
                try
                {
                    int intRows = objCmd.ExecuteNonQuery();
                    if (t.Count > 0 && t[0].Is("INSERT"))
                    {
                        objCmd.CommandText = "SELECT last_insert_rowid()";
                        objCmd.Parameters.Clear();
                        LastIdentity = Convert.ToInt64(objCmd.ExecuteScalar());
                    }
                    return intRows;
                }
                catch (SqliteException ex)
                {
                    throw Wrap(ex);
                }
            }
        }

        public List<string> TableNames()
        {
            List<string> lstNames = new List<string>();
            foreach (DataRow dr in Native("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%'").Rows)
                lstNames.Add(dr[0].ToString());
            return lstNames;
        }

        public List<JetColumn> Columns(string strTable)
        {
            List<JetColumn> lstColumns = new List<JetColumn>();
            string strCreate = CreateStatement(strTable);
            foreach (DataRow dr in Native("PRAGMA table_info([" + strTable + "])").Rows)
            {
                JetColumn objCol = new JetColumn { Name = dr["name"].ToString(), DeclaredType = dr["type"].ToString(), PrimaryKey = Convert.ToInt64(dr["pk"]) > 0 };
                objCol.AutoIncrement = objCol.PrimaryKey && objCol.DeclaredType.Equals("INTEGER", StringComparison.OrdinalIgnoreCase) && strCreate.ToUpperInvariant().Contains("AUTOINCREMENT");
                lstColumns.Add(objCol);
            }
            return lstColumns;
        }

        private string CreateStatement(string strTable)
        {
            return Convert.ToString(Native("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = ?", strTable).Rows[0][0]);
        }

        // SQLite SQL as it is, with its values, for the engine's own look-ups.
        private DataTable Native(string strSql, params object[] arrValues)
        {
            CheckOpen();
            using (SqliteCommand objCmd = new SqliteCommand(strSql, objSqlite))
            {
                foreach (object objValue in arrValues) objCmd.Parameters.Add(new SqliteParameter { Value = objValue });
                using (SqliteDataReader objReader = objCmd.ExecuteReader())
                {
                    DataTable dt = new DataTable();
                    dt.Load(objReader);
                    return dt;
                }
            }
        }

        private void CheckOpen()
        {
            if (objSqlite == null) throw new InvalidOperationException("The connection is not open.");
        }

        private static JetException Wrap(SqliteException ex)
        {
            int intCode = ex.Message.Contains("constraint") ? JetException.IntegrityError : ex.Message.Contains("syntax") || ex.Message.Contains("no such") ? JetException.SyntaxError : JetException.GeneralError;
            return new JetException(ex.Message, intCode, ex);
        }

        private SqliteCommand Prepare(string strJetSql, IList<object> lstParameters)
        {
            CheckOpen();
            List<JetToken> t = JetSql.Tokenize(strJetSql);
            string strSql;
            if (t.Count >= 3 && t[0].Is("CREATE") && t[1].Is("TABLE")) strSql = JetSql.CreateTable(t);
            else strSql = JetSql.Translate(t, 0, t.Count).Trim();
            if (strSql.IndexOf("last_insert_rowid()", StringComparison.Ordinal) >= 0)
                strSql = strSql.Replace("last_insert_rowid()", LastIdentity.ToString(CultureInfo.InvariantCulture));
            SqliteCommand objCmd = new SqliteCommand(strSql, objSqlite);
            if (lstParameters != null && lstParameters.Count > 0)
            {
                List<string> lstTargets = InsertTargets(t);
                Dictionary<string, string> dicTypes = lstTargets == null ? null : ColumnTypes(t[2].Name);
                for (int i = 0; i < lstParameters.Count; i++)
                {
                    string strType = null;
                    if (dicTypes != null && i < lstTargets.Count) dicTypes.TryGetValue(lstTargets[i].ToUpperInvariant(), out strType);
                    objCmd.Parameters.Add(new SqliteParameter { Value = ToStored(lstParameters[i], strType) });
                }
            }
            return objCmd;
        }

        // Column names of INSERT INTO t (a, b, ...) VALUES (?, ?, ...): where the parameters go.
        private static List<string> InsertTargets(List<JetToken> t)
        {
            if (t.Count < 5 || !t[0].Is("INSERT") || !t[1].Is("INTO") || t[3].Text != "(") return null;
            List<string> lstNames = new List<string>();
            int intClose = JetSql.MatchParen(t, 3);
            foreach (int[] arrItem in JetSql.SplitCommas(t, 4, intClose)) lstNames.Add(t[arrItem[1] - 1].Name);
            return lstNames;
        }

        private Dictionary<string, string> ColumnTypes(string strTable)
        {
            Dictionary<string, string> dicTypes = new Dictionary<string, string>();
            foreach (DataRow dr in Native("PRAGMA table_info([" + strTable + "])").Rows)
                dicTypes[dr["name"].ToString().ToUpperInvariant()] = dr["type"].ToString().ToUpperInvariant();
            return dicTypes;
        }

        // A value as the file keeps it; text given for a date or number column is read as Jet
        // reads it, in the current culture.
        public static object ToStored(object objValue, string strColumnType)
        {
            if (objValue == null || objValue is DBNull) return DBNull.Value;
            if (objValue is DateTime) return ((DateTime)objValue).ToString(JetSql.DateFormat, CultureInfo.InvariantCulture);
            // Jet stores a Yes/No True as -1, but this stub stores true as 1, so sums of such
            // columns or comparisons with -1 give other results than in Access.
            if (objValue is bool) return (bool)objValue ? 1 : 0;
            // Jet keeps Currency and Decimal values exactly, but here a decimal is stored as a
            // double, so digits beyond double precision can be lost before FromStored turns it
            // back into a decimal.
            if (objValue is decimal) return Convert.ToDouble(objValue);
            if (objValue is string && strColumnType != null)
            {
                string strValue = (string)objValue;
                DateTime dtValue;
                double dblValue;
                if (strColumnType.StartsWith("DATE") && DateTime.TryParse(strValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out dtValue))
                    return dtValue.ToString(JetSql.DateFormat, CultureInfo.InvariantCulture);
                if (IsNumberType(strColumnType) && double.TryParse(strValue, NumberStyles.Any, CultureInfo.CurrentCulture, out dblValue))
                    return dblValue;
                if (strColumnType == "BIT" && bool.TryParse(strValue, out bool blnValue))
                    return blnValue ? 1 : 0;
            }
            return objValue;
        }

        private static bool IsNumberType(string strType)
        {
            return strType.StartsWith("INT") || strType == "SMALLINT" || strType == "TINYINT" || strType == "SINGLE" || strType == "DOUBLE" || strType == "CURRENCY" || strType.StartsWith("DECIMAL");
        }

        // .NET type of a column by its declared Jet type.
        private static Type TypeOf(string strType)
        {
            strType = (strType ?? "").ToUpperInvariant();
            if (strType.StartsWith("DATE") || strType == "TIME") return typeof(DateTime);
            if (strType == "BIT") return typeof(bool);
            if (strType == "INT" || strType == "INTEGER") return typeof(int);
            if (strType == "SMALLINT") return typeof(short);
            if (strType == "TINYINT") return typeof(byte);
            if (strType == "SINGLE") return typeof(float);
            if (strType == "DOUBLE" || strType == "REAL") return typeof(double);
            if (strType == "CURRENCY" || strType.StartsWith("DECIMAL")) return typeof(decimal);
            if (strType.StartsWith("TEXT") || strType.StartsWith("LONGTEXT")) return typeof(string);
            return null;
        }

        // Rows with columns typed as their table columns; computed columns take the type of
        // their first value.
        private static DataTable ReadTable(SqliteDataReader objReader)
        {
            DataTable dt = new DataTable();
            int intCount = objReader.FieldCount;
            Type[] arrTypes = new Type[intCount];
            List<object[]> lstRows = new List<object[]>();
            while (objReader.Read())
            {
                object[] arrValues = new object[intCount];
                for (int i = 0; i < intCount; i++)
                {
                    if (arrTypes[i] == null) arrTypes[i] = TypeOf(objReader.GetDataTypeName(i)) ?? typeof(object);
                    arrValues[i] = objReader.IsDBNull(i) ? DBNull.Value : RawValue(objReader, i);
                }
                lstRows.Add(arrValues);
            }
            for (int i = 0; i < intCount; i++)
            {
                Type objType = TypeOf(objReader.GetDataTypeName(i));
                if (objType == null)
                {
                    objType = typeof(object);
                    foreach (object[] arrValues in lstRows)
                        if (!(arrValues[i] is DBNull)) { objType = arrValues[i].GetType(); break; }
                    foreach (object[] arrValues in lstRows)
                        if (!(arrValues[i] is DBNull) && arrValues[i].GetType() != objType) { objType = typeof(object); break; }
                }
                arrTypes[i] = objType;
                string strName = objReader.GetName(i);
                string strUnique = strName;
                for (int n = 1; dt.Columns.Contains(strUnique); n++) strUnique = strName + n;
                dt.Columns.Add(strUnique, objType);
            }
            dt.BeginLoadData();
            foreach (object[] arrValues in lstRows)
            {
                for (int i = 0; i < intCount; i++)
                    if (!(arrValues[i] is DBNull)) arrValues[i] = FromStored(arrValues[i], arrTypes[i]);
                dt.Rows.Add(arrValues);
            }
            dt.EndLoadData();
            dt.AcceptChanges();
            return dt;
        }

        // The stored value (long, double, string or bytes) without the driver's own conversion.
        private static object RawValue(SqliteDataReader objReader, int i)
        {
            return objReader.GetValue(i);
        }

        private static object FromStored(object objValue, Type objType)
        {
            if (objType == typeof(object) || objValue.GetType() == objType) return objValue;
            if (objType == typeof(DateTime))
            {
                string strValue = objValue.ToString();
                DateTime dtValue;
                if (DateTime.TryParseExact(strValue, JetSql.DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtValue)) return dtValue;
                return DateTime.Parse(strValue, CultureInfo.InvariantCulture);
            }
            if (objType == typeof(bool)) return Convert.ToDouble(objValue, CultureInfo.InvariantCulture) != 0;
            return Convert.ChangeType(objValue, objType, CultureInfo.InvariantCulture);
        }

        // ALTER TABLE t ADD [COLUMN] c type | ADD CONSTRAINT n FOREIGN KEY/PRIMARY KEY (...) |
        // DROP [COLUMN] c | DROP CONSTRAINT n. SQLite adds constraints only by rebuilding the table.
        private int AlterTable(List<JetToken> t)
        {
            CheckOpen();
            string strTable = t[2].Name;
            int i = 3;
            if (t[i].Is("ADD"))
            {
                i++;
                if (t[i].Is("CONSTRAINT") || t[i].Is("PRIMARY") || t[i].Is("FOREIGN") || t[i].Is("UNIQUE"))
                {
                    RebuildTable(strTable, null, JetSql.Translate(t, i, t.Count).Trim());
                    return 0;
                }
                if (t[i].Is("COLUMN")) i++;
                NativeExecute("ALTER TABLE [" + strTable + "] ADD COLUMN " + JetSql.ColumnDefinition(t, i, t.Count));
                return 0;
            }
            if (t[i].Is("DROP"))
            {
                i++;
                if (t[i].Is("CONSTRAINT"))
                {
                    RebuildTable(strTable, t[i + 1].Name, null);
                    return 0;
                }
                if (t[i].Is("COLUMN")) i++;
                NativeExecute("ALTER TABLE [" + strTable + "] DROP COLUMN [" + t[i].Name + "]");
                return 0;
            }
            // Jet also accepts ALTER TABLE ... ALTER COLUMN, but this stub knows only ADD and DROP
            // and rejects anything else as a syntax error.
            throw new JetException("Syntax error in ALTER TABLE statement.", JetException.SyntaxError);
        }

        // Recreates the table from its CREATE statement without the named constraint and/or with
        // one more table constraint, keeping its rows.
        private void RebuildTable(string strTable, string strDropConstraint, string strAddConstraint)
        {
            string strCreate = CreateStatement(strTable);
            List<JetToken> t = JetSql.Tokenize(strCreate);
            int intOpen = 0;
            while (t[intOpen].Text != "(") intOpen++;
            int intClose = JetSql.MatchParen(t, intOpen);
            List<string> lstItems = new List<string>();
            foreach (int[] arrItem in JetSql.SplitCommas(t, intOpen + 1, intClose))
            {
                if (strDropConstraint != null && t[arrItem[0]].Is("CONSTRAINT") && t[arrItem[0] + 1].Name.Equals(strDropConstraint, StringComparison.OrdinalIgnoreCase)) continue;
                lstItems.Add(Join(t, arrItem[0], arrItem[1]));
            }
            if (strAddConstraint != null)
            {
                lstItems.Add(strAddConstraint);
            }
            string strColumns = "";
            foreach (JetColumn objCol in Columns(strTable)) strColumns += (strColumns == "" ? "[" : ", [") + objCol.Name + "]";
            string strTemp = strTable + "_jet_rebuild";
            NativeExecute("PRAGMA foreign_keys = OFF");
            try
            {
                using (SqliteTransaction objTrans = objSqlite.BeginTransaction())
                {
                    NativeExecute("CREATE TABLE [" + strTemp + "] (" + string.Join(", ", lstItems.ToArray()) + ")");
                    NativeExecute("INSERT INTO [" + strTemp + "] (" + strColumns + ") SELECT " + strColumns + " FROM [" + strTable + "]");
                    NativeExecute("DROP TABLE [" + strTable + "]");
                    NativeExecute("ALTER TABLE [" + strTemp + "] RENAME TO [" + strTable + "]");
                    objTrans.Commit();
                }
            }
            finally
            {
                NativeExecute("PRAGMA foreign_keys = ON");
            }
        }

        private static string Join(List<JetToken> t, int intStart, int intEnd)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = intStart; i < intEnd; i++) sb.Append(t[i].Space && sb.Length > 0 ? " " : "").Append(t[i].Text);
            return sb.ToString();
        }

        private void NativeExecute(string strSql)
        {
            try
            {
                using (SqliteCommand objCmd = new SqliteCommand(strSql, objSqlite))
                    objCmd.ExecuteNonQuery();
            }
            catch (SqliteException ex)
            {
                throw Wrap(ex);
            }
        }
    }
}
