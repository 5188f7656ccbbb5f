// Stand-in for the host framework's Outlook security manager: a plain object that holds the switch that suppresses Outlook's object-model warnings (the Outlook stand-in shows none).
namespace AddinExpress.Outlook
{
    public class SecurityManager
    {
        public bool DisableOOMWarnings { get; set; }

        public void ConnectTo(object objOutlookApp)
        {
        }

        public void Disconnect(object objOutlookApp)
        {
        }
    }
}
