// Stand-in for the cloud MQTT wrapper libraries that AdamTCPLocal2Cloud imports
// (Advantech.APIWrapper.Mqtt, Advantech.RemoteIOWrapper.Mqtt, Advantech.AzureConnString) but of
// which it uses no member: one empty internal type each, so that the namespaces exist.
namespace Advantech.APIWrapper.Mqtt
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Advantech.RemoteIOWrapper.Mqtt
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Advantech.AzureConnString
{
    internal static class NamespaceAnchor
    {
    }
}
