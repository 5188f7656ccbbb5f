// bs365 connection info: where the TimeCard data lives and how to reach it.
namespace bs365
{
    public class cConnectionInfo
    {
        public enum DBConnectionType
        {
            /// <summary>
            /// The constructor sets this value until a real type is chosen.
            /// </summary>
            DBConTypeNotDecided,
            MsAccess97,
            MsAccess2007,
            SQLServer,
            SharePoint
        }

        public DBConnectionType ConnectionType { get; set; }
        public string StrConnectionDBPath { get; set; }
        public string DBUserName { get; set; }
        public string DBPassword { get; set; }
        public string DatabaseName { get; set; }
        public bool IsNewDataBase { get; set; }
        public string SPDomain { get; set; }
        public string SPAuthentication { get; set; }

        /// <summary>
        /// Every string property starts as "" rather than null, and IsNewDataBase stays false, so a
        /// fresh object can be read and concatenated without null checks.
        /// </summary>
        public cConnectionInfo()
        {
            ConnectionType = DBConnectionType.DBConTypeNotDecided;
            StrConnectionDBPath = "";
            DBUserName = "";
            DBPassword = "";
            DatabaseName = "";
            SPDomain = "";
            SPAuthentication = "";
        }
    }
}
