using System;
using Advantech.AmaxLib.Core;

namespace Advantech.AmaxForm.ConfigPages.AccessControl
{
    /// <summary>
    /// Presenter for access control settings.
    /// </summary>
    internal class AccessCtrlPres
    {
        private readonly IAccessCtrlView m_view;
        private readonly EcatSystem m_ecatSys;
        private int m_currentMode;

        private const int IndexOverall = 0xFF;

        /// <summary>
        /// Initializes a new instance of <see cref="AccessCtrlPres"/>.
        /// </summary>
        /// <param name="view">Access control view.</param>
        /// <param name="ecatSystem">EtherCAT system object.</param>
        public AccessCtrlPres(IAccessCtrlView view, EcatSystem ecatSystem)
        {
            m_view = view;
            m_ecatSys = ecatSystem;

            m_view.RefreshSettingEvent += View_RefreshSetting;
            m_view.ApplyModeEvent += View_ApplyMode;
            m_view.ApplyEntryEvent += View_ApplyEntry;
            m_view.ApplyAllEvent += View_ApplyAll;

            View_RefreshSetting();
        }

        /// <summary>
        /// Refreshes all entries and the overall mode from the device.
        /// </summary>
        private void View_RefreshSetting()
        {
            // Entry 0 is read first only to get the overall mode, which decides how every entry is
            // formatted; if this read fails, no entry is shown.
            if (!m_ecatSys.GetAccessControl_Config(0, out bool enabled0, out int mode, out byte[] gateways0))
            {
                m_view.ShowMessage("Failed to read access control settings from device.", true);
                return;
            }

            // The cached mode is the one used later to parse and write entries, so it must match
            // what the fields were built with.
            m_currentMode = mode;
            m_view.ControlledMode = mode;

            // Eight entries are read and written; a failed read stops the loop, leaving later rows
            // as they were.
            for (int i = 0; i < 8; i++)
            {
                if (!m_ecatSys.GetAccessControl_Config(i, out bool enabled, out int modeDummy, out byte[] gateways))
                {
                    m_view.ShowMessage($"Failed to read entry {i} from device.", true);
                    return;
                }

                m_view.SetEntryEnable(i, enabled);
                // Every row is formatted with the overall mode from entry 0, not the mode returned
                // for that row.
                m_view.SetEntryFields(i, BuildDisplayFields(mode, gateways));
            }
        }

        /// <summary>
        /// Applies the selected mode to the device.
        /// </summary>
        /// <param name="mode">Selected mode.</param>
        /// <returns>True if succeeded.</returns>
        private bool View_ApplyMode(int mode)
        {
            // Index 0xFF addresses the overall mode rather than an entry, so no enable flag or
            // address bytes are sent.
            if (!m_ecatSys.SetAccessControl_Config(IndexOverall, false, mode, null))
            {
                m_view.ShowMessage("Failed to set access control mode.", true);
                return false;
            }

            m_view.ShowMessage("Access control mode applied successfully.", false);
            // The cached mode changes only after the device accepts the write, so a failed write
            // leaves entries parsed in the old mode.
            m_currentMode = mode;
            m_view.ApplyModeToUI(mode);
            return true;
        }


        /// <summary>
        /// Applies one row in current controlled mode.
        /// </summary>
        /// <param name="index">Row index.</param>
        /// <param name="showDone">True to show ApplyDone.</param>
        /// <returns>True if succeeded.</returns>
        private bool View_ApplyEntry(int index, bool showDone = true)
        {
            bool enable = m_view.GetEntryEnable(index);
            string[] fields = m_view.GetEntryFields(index);
            // Fields are parsed with the cached mode, so rows shown in one mode must be reloaded
            // or re-entered before they are applied in another.
            byte[] gateways = ParseDisplayFields(m_currentMode, fields);

            if (gateways == null)
            {
                m_view.ShowMessage($"Invalid IP/MAC value for entry {index}.", true);
                return false;
            }

            if (!m_ecatSys.SetAccessControl_Config(index, enable, m_currentMode, gateways))
            {
                m_view.ShowMessage($"Failed to apply entry {index}.", true);
                return false;
            }

            if (showDone)
            {
                m_view.ShowMessage($"Entry {index} applied successfully.", false);
            }

            return true;
        }

        /// <summary>
        /// Applies all rows in current controlled mode.
        /// </summary>
        /// <returns>True if all succeeded.</returns>
        private bool View_ApplyAll()
        {
            // Stops at the first failing entry; earlier entries stay written on the device, and
            // the error message names the entry that failed.
            for (int i = 0; i < 8; i++)
            {
                if (!View_ApplyEntry(i, false))
                {
                    return false;
                }
            }

            m_view.ShowMessage("All access control entries applied successfully.", false);
            return true;
        }

        /// <summary>
        /// Builds display fields from raw device data.
        /// </summary>
        /// <param name="mode">Current mode.</param>
        /// <param name="raw">Raw byte array.</param>
        /// <returns>Display string array.</returns>
        private string[] BuildDisplayFields(int mode, byte[] raw)
        {
            // Mode 0 means IP: four decimal octets, while any other value is treated as a MAC of
            // six hex bytes.
            if (mode == 0)
            {
                string[] ipFields = new string[4];
                for (int i = 0; i < 4; i++)
                {
                    // A null or short array fills the missing octets with "0", so a display row
                    // always has four fields.
                    ipFields[i] = raw != null && i < raw.Length ? raw[i].ToString() : "0";
                }

                return ipFields;
            }

            string[] macFields = new string[6];
            for (int i = 0; i < 6; i++)
            {
                // Written as two hex digits, for example 10 becomes "0A", which the hex parse
                // below reads back.
                macFields[i] = raw != null && i < raw.Length ? raw[i].ToString("X2") : "00";
            }

            return macFields;
        }

        /// <summary>
        /// Parses display fields into device bytes.
        /// </summary>
        /// <param name="mode">Current mode.</param>
        /// <param name="fields">Display fields.</param>
        /// <returns>Raw byte array or null on error.</returns>
        private byte[] ParseDisplayFields(int mode, string[] fields)
        {
            try
            {
                if (mode == 0)
                {
                    if (fields == null || fields.Length < 4)
                    {
                        return null;
                    }

                    byte[] bytes = new byte[4];
                    for (int i = 0; i < 4; i++)
                    {
                        // A non-numeric or empty field throws, and the catch turns that into null.
                        int value = int.Parse(fields[i]);
                        if (value < 0 || value > 255)
                        {
                            return null;
                        }

                        bytes[i] = (byte)value;
                    }

                    return bytes;
                }

                if (fields == null || fields.Length < 6)
                {
                    return null;
                }

                byte[] rawBytes = new byte[6];
                for (int i = 0; i < 6; i++)
                {
                    // Parsed as base 16, so "0A" gives 10; a value above FF, or any other bad
                    // text, throws and yields null.
                    rawBytes[i] = Convert.ToByte(fields[i], 16);
                }

                return rawBytes;
            }
            catch
            {
                return null;
            }
        }
    }
}
