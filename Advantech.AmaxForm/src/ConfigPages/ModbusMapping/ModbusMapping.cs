/*
 * A user control holding two tabs, one for fixed and one for flexible Modbus mapping. Each tab
 * hosts a view paired with a presenter that receives the EtherCAT system. The fixed-mode pair is
 * built in the constructor. The flexible-mode pair is built only the first time its tab is
 * selected, after a firmware support check whose result both the view and the presenter receive.
 * When a theme is given, it is applied to each view as that view is created.
 */
using Advantech.AdamForm;
using Advantech.AmaxForm.ConfigPages.ModbusMapping.FixedMode;
using Advantech.AmaxForm.ConfigPages.ModbusMapping.FlexibleMode;
using System;
using System.Drawing;
using System.Windows.Forms;
using Advantech.AmaxLib.Core;
using Advantech.Adam;
using Advantech.AmaxLib;
using Advantech.Graph;
using Newtonsoft.Json;

namespace Advantech.AmaxForm.ConfigPages.ModbusMapping
{
    public partial class ModbusMapping : UserControl
    {
        private EcatSystem m_ecatSys;
        /// <summary>
        /// Column indices for a tree view; MaxColumnCount comes after the three real columns, so it
        /// equals their count, 3.
        /// </summary>
        public enum ModbusTreeViewColumnDefine
        {
            Name = 0,
            ModbusAddress,
            ModbusLength,
            MaxColumnCount,
        }
        private const string flexibleModeMatched = "Matched";
        private const string flexibleModeUnmatched = "Unmatched";
        private const string modbusFileNameFormat = "MBGroupTable{0}.json";
        const string jsonDeviceListNodeName = "DeviceList";
        const string jsonDeviceListAmaxNodeName = "AMAX";
        const string jsonDeviceNodeName = "Dev#";
        const string jsonDeviceNodeProductCode = "product_code";
        const string jsonDeviceNodeRevisionNum = "revision_number";
        const string jsonDeviceNodeDeviceName = "device_name";
        FixedModeView m_fixedModeView;
        FixedModePres m_fixedModePres;
        FlexibleModeView m_flexibleModeView;
        FlexibleModePres m_flexibleModePres;
        AmaxFormTheme m_theme;

        /// <summary>
        /// The theme may be null, in which case both views keep their default colors.
        /// </summary>
        public ModbusMapping(EcatSystem EcatSystem, AmaxFormTheme theme = null)
        {
            m_ecatSys = EcatSystem;
            m_theme = theme;

            // InitializeComponent must run first because it creates tabFixedMode, which
            // InitFixedModeSetting adds the view to.
            InitializeComponent();
            InitFixedModeSetting();
        }
        private void tabControlModbusMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null flexible presenter marks that flexible mode has not been built yet, so
            // selecting the tab again does not build a second view.
            if ((tabControlModbusMode.SelectedTab == tabFlexibleMode) && (m_flexibleModePres == null))
                InitFlexibleModeSetting();
        }
        private void InitFixedModeSetting()
        {
            m_fixedModeView = new FixedModeView();
            m_fixedModeView.AutoSize = true;
            m_fixedModeView.Size = new System.Drawing.Size(594, 556);
            tabFixedMode.Controls.Add(m_fixedModeView);
            m_fixedModePres = new FixedModePres(m_fixedModeView, m_ecatSys);
            if (m_theme != null)
            {
                m_fixedModeView.BackColor = m_theme.SurfaceBackground;
                AmaxFormTheme.ApplyThemeToControls(m_fixedModeView.Controls, m_theme);
            }
        }
        
        private void InitFlexibleModeSetting()
        {
            // Check current device, if all devices support parameter id
            bool supportParameterId = m_ecatSys.CheckFwSupport("v1.3.6_70.1.030");

            // The same flag is passed to both the view and the presenter so that both work from
            // one support result.
            m_flexibleModeView = new FlexibleModeView(supportParameterId);
            m_flexibleModeView.AutoSize = true;
            m_flexibleModeView.Size = new System.Drawing.Size(594, 556);
            tabFlexibleMode.Controls.Add(m_flexibleModeView);
            m_flexibleModePres = new FlexibleModePres(m_flexibleModeView, m_ecatSys, supportParameterId);
            if (m_theme != null)
            {
                m_flexibleModeView.BackColor = m_theme.SurfaceBackground;
                AmaxFormTheme.ApplyThemeToControls(m_flexibleModeView.Controls, m_theme);
            }
            // Only the lazily built flexible view gets this call; the fixed view, built in the
            // constructor, does not.
            UtClass.CatchUpAutoFontSizeForLazyContent(m_flexibleModeView);
        }
    }
}
