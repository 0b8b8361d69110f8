/*
 * Abstract base for module wrappers that keeps the sub-device handle and leaves naming, channel
 * counts and PDO layout to derived modules. Its only concrete device access is a read and a write
 * of the "LocateModule" config entry, both done through that handle.
 */
using System;
using Advantech.AmaxLib.Modules.Interfaces;

namespace Advantech.AmaxLib.Modules
{
    public abstract class AmaxModuleBase : IAmaxModule
    {
        #region Protected Fields

        /// <summary>
        /// Set once by the constructor, which rejects null, so derived classes can use it without
        /// checking.
        /// </summary>
        protected readonly Core.EcatSubDevice _ecatModule;

        #endregion

        #region IModuleIdentity Methods

        public abstract string GetModuleName();

        public abstract uint GetChannelCount();

        #endregion

        #region IPdoMapping Methods

        public abstract uint GetChannelInputDataSize();

        public abstract uint GetChannelOutputDataSize();

        public abstract uint GetChannelInputIndexOffset();

        public abstract uint GetChannelOutputIndexOffset();

        public abstract string GetInputPdoEntryName(string featureName, int channel);

        public abstract string GetOutputPdoEntryName(string featureName, int channel);

        #endregion

        #region IModuleConfiguration Methods

        public abstract string GetCfgEntryName(string featureName, int channel);

        #endregion

        #region Protected Methods

        protected AmaxModuleBase(Core.EcatSubDevice ecatSubDevice)
        {
            if (ecatSubDevice == null)
            {
                throw new ArgumentNullException(nameof(ecatSubDevice));
            }
            _ecatModule = ecatSubDevice;
        }

        /// <summary>
        /// The upper bound comes from the derived GetChannelCount; with 8 channels, indexes 0 to 7
        /// pass and -1 or 8 throw.
        /// </summary>
        protected void ValidateChannelIndex(int channel)
        {
            if (channel < 0 || channel >= GetChannelCount())
            {
                throw new ArgumentOutOfRangeException(nameof(channel),
                    $"Channel index {channel} is out of range. Valid range: 0 to {GetChannelCount() - 1}.");
            }
        }

        #endregion

        public virtual AmaxErr GetLocateModuleEnable(ref bool enabled)
        {
            string strWriteItemName = "LocateModule";
            // Cleared before the read so a failed read returns false rather than whatever value
            // the caller passed in.
            enabled = false;
            AmaxErr errCode = _ecatModule.ReadConfigByName(strWriteItemName, out var readValue);
            if (errCode == AmaxErr.AmaxSuccess)
            {
                enabled = Convert.ToBoolean(readValue);
            }
            return errCode;
        }

        public virtual AmaxErr SetLocateModuleEnable(bool enabled)
        {
            string strWriteItemName = "LocateModule";
            return _ecatModule.WriteConfigByName(strWriteItemName, enabled);
        }
    }
}
