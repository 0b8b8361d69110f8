/*
 * Describes a module's per-channel PDO layout: input and output data sizes, index offsets, and
 * entry names built from a feature name and a channel number.
 */
namespace Advantech.AmaxLib.Modules.Interfaces
{
    public interface IPdoMapping
    {
        uint GetChannelInputDataSize();
        uint GetChannelOutputDataSize();
        uint GetChannelInputIndexOffset();
        uint GetChannelOutputIndexOffset();
        string GetInputPdoEntryName(string featureName, int channel);
        string GetOutputPdoEntryName(string featureName, int channel);
    }
}
