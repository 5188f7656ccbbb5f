// Stand-in for ADOX (Microsoft ADO Ext. for DDL and Security), the COM library a program makes a new
// Access database file with: Catalog.Create makes the empty file that the Access engine stand-in opens.
using System.IO;
using Jet;
using Mono.Data.Sqlite;

namespace ADOX
{
    public class Catalog
    {
        // A new, empty database at the connection string's Data Source (fails when the file exists, as ADOX does).
        public void Create(string ConnectString)
        {
            string strPath = JetConnection.GetDataSource(ConnectString);
            if (File.Exists(strPath)) throw new JetException("Database already exists.", JetException.GeneralError);
            SqliteConnection.CreateFile(strPath);
        }
    }
}
