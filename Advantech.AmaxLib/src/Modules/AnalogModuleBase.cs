using System;
using Advantech.AmaxLib.Core;

namespace Advantech.AmaxLib.Modules
{
    /// <summary>
    /// Base class for analog I/O modules (AI/AO) providing common value-range logic.
    /// </summary>
    public abstract class AnalogModuleBase : AmaxModuleBase
    {
        #region Construction

        protected AnalogModuleBase(EcatSubDevice ecatSubDevice) : base(ecatSubDevice)
        {
        }

        #endregion

        #region Common IModuleIdentity Methods

        /// <summary>
        /// Gets available range enumeration items from the device.
        /// Uses channel 0 prefix to build the range feature name.
        /// </summary>
        public bool GetRangeEnum(out string[] enumItems, out int[] ids)
        {
            // The range enumeration is read from channel 0 only, so every channel is assumed to
            // offer the same range list.
            string rangeFeatureName = string.Format(GetChannelPrefix(), 0) + "Range";
            return _ecatModule.GetEnumItems(rangeFeatureName, out enumItems, out ids) == AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// Gets the high and low value range for a specific channel using cached channel transfer information.
        /// </summary>
        public bool GetRangeHighLow(int channel, ref float high, ref float low, ref string unitName)
        {
            // Values come from the per-channel cache, not the device, so they reflect the range as
            // of the last cache refresh; always returns true.
            var rangeInfo = GetChannelRangeInfo(channel);
            high = (float)rangeInfo.fHigh;
            low = (float)rangeInfo.fLow;
            unitName = rangeInfo.strUnit;
            return true;
        }

        /// <summary>
        /// Looks up the <see cref="ValueRangeInfo"/> by a range identifier.
        /// </summary>
        public bool GetRangeInfo(int rangeId, out ValueRangeInfo valueRangeInfo)
        {
            return LookupValueRangeInfo(rangeId, out valueRangeInfo);
        }

        /// <summary>
        /// Converts a range ID to the corresponding range display name.
        /// </summary>
        public bool GetRangeName(int id, ref string rangeName)
        {
            bool result = GetRangeEnum(out string[] enumItems, out int[] ids);

            if (result)
            {
                // An id not in the list falls back to the first enum item and still returns true;
                // an empty item list throws here.
                int foundIndex = Array.IndexOf(ids, id);
                rangeName = foundIndex == -1 ? enumItems[0] : enumItems[foundIndex];
            }

            return result;
        }

        #endregion

        #region Protected Abstract Methods

        /// <summary>
        /// Gets the PDO channel name prefix format string (e.g. "AI{0}_" or "AO{0}_").
        /// </summary>
        protected abstract string GetChannelPrefix();

        /// <summary>
        /// Gets the cached <see cref="ValueRangeInfo"/> for the specified channel.
        /// Each derived module manages its own channel transfer info cache.
        /// </summary>
        protected abstract ValueRangeInfo GetChannelRangeInfo(int channel);

        #endregion

        #region Protected Static Transfer Methods

        /// <summary>
        /// Converts raw data to scaled (engineering unit) data using the AI formula.
        /// </summary>
        /// <param name="origData">The raw data object to be converted.</param>
        /// <param name="resolution">The ADC/DAC resolution in bits.</param>
        /// <param name="rangeInfo">The value range information for the channel.</param>
        /// <param name="fromScaledData">Whether the data is already in scaled format.</param>
        /// <param name="scaledFactor">Factor used when data is already scaled.</param>
        /// <returns>The scaled engineering value.</returns>
        protected static double TransferToScaleData(object origData, uint resolution,
            ValueRangeInfo rangeInfo, bool fromScaledData, double scaledFactor)
        {
            // Already-scaled values are just divided, e.g. 12345 with factor 10 gives 1234.5;
            // resolution and range are ignored.
            if (fromScaledData)
            {
                return Convert.ToDouble(origData) / scaledFactor;
            }

            double rangeSpan = rangeInfo.fHigh - rangeInfo.fLow;
            double rawValue = Convert.ToDouble(origData);
            // Full scale is 2^resolution - 1, e.g. 65535 for 16 bits; with range 0..10, raw 32768
            // gives about 5.0001.
            double maxRaw = Math.Pow(2, resolution) - 1;
            return rangeSpan * rawValue / maxRaw + rangeInfo.fLow;
        }

        /// <summary>
        /// Converts scaled (engineering unit) data to raw data using the AO formula.
        /// </summary>
        /// <param name="scaledData">The scaled engineering value to be converted.</param>
        /// <param name="resolution">The ADC/DAC resolution in bits.</param>
        /// <param name="rangeInfo">The value range information for the channel.</param>
        /// <returns>The raw ADC/DAC value.</returns>
        protected static ushort TransferToRawData(double scaledData, uint resolution,
            ValueRangeInfo rangeInfo)
        {
            double rangeSpan = rangeInfo.fHigh - rangeInfo.fLow;
            double maxRaw = Math.Pow(2, resolution) - 1;
            double perCount = rangeSpan / maxRaw;
            // Inverse of the AI formula: with range 0..10 at 16 bits, 5.0 gives round(5 /
            // (10/65535)) = 32768. A value outside the range takes the code of the nearer end.
            return (ushort)Math.Min(Math.Max(Math.Round((scaledData - rangeInfo.fLow) / perCount), 0), ushort.MaxValue);
        }

        #endregion

        #region Protected Static Lookup Methods

        /// <summary>
        /// Looks up the <see cref="ValueRangeInfo"/> from the global <see cref="EcatSubDevice.ValueRangeTable"/> by gain code.
        /// </summary>
        protected static bool LookupValueRangeInfo(int rangeId, out ValueRangeInfo valueRangeInfo)
        {
            // Returns the default (all-zero) info when no gain code matches; callers must check
            // the return value.
            valueRangeInfo = new ValueRangeInfo();
            var table = EcatSubDevice.ValueRangeTable;
            for (int i = 0; i < table.Length; i++)
            {
                if ((int)table[i].iGainCode == rangeId)
                {
                    valueRangeInfo = table[i];
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
