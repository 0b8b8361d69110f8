/*
 * Gives a module's name and its channel count.
 */
namespace Advantech.AmaxLib.Modules.Interfaces
{
    public interface IModuleIdentity
    {
        string GetModuleName();
        uint GetChannelCount();
    }
}
