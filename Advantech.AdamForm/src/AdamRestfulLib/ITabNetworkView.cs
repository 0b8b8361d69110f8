/*
 * Contract for the network tab. Address fields are read and written directly as properties, and
 * the parameterless Apply event signals that handling code should read them.
 */
namespace Advantech.AdamForm.AdamRestfulLib
{
    public interface ITabNetworkView
    {
        string DefaultGateway { get; set; }
        int HostIdle { get; set; }
        string IpAddr { get; set; }
        int IpMode { get; set; }
        string MacAddr { get; set; }

        string SubnetAddr { get; set; }

        bool ApplyNetworkEnabled { set; }

        void ShowMessage(bool isError, string message);

        event EventHandler_TabNetwork_Apply Apply;
    }
}
