/*
 * Builds per-channel configuration entry names and sets or reads the locate flag.
 * GetLocateModuleEnable returns the flag through ref, and both locate methods report an AmaxErr.
 */
namespace Advantech.AmaxLib.Modules.Interfaces
{
    public interface IModuleConfiguration
    {
        string GetCfgEntryName(string featureName, int channel);
        AmaxErr SetLocateModuleEnable(bool enabled);
        AmaxErr GetLocateModuleEnable(ref bool enabled);
    }
}
