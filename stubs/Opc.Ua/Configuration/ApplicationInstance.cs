// Stand-in for the OPC UA stack's application configuration helper (Opc.Ua.Configuration): the
// client application's name and type with the configuration its sessions use.
namespace Opc.Ua.Configuration
{
    public class ApplicationInstance
    {
        public string ApplicationName { get; set; }

        public ApplicationType ApplicationType { get; set; }

        public ApplicationConfiguration ApplicationConfiguration { get; set; }
    }
}
