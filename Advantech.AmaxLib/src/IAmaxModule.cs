using Advantech.AmaxLib.Modules.Interfaces;

namespace Advantech.AmaxLib
{
    /// <summary>
    /// A function module of a sub-device (AI, AO, DI, DO, counter, power, COM): its identity, PDO
    /// layout and configuration entries.
    /// </summary>
    public interface IAmaxModule : IModuleIdentity, IPdoMapping, IModuleConfiguration
    {
    }
}
