using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.ApaxForm;

namespace Advantech.Adam5550
{
    /// <summary>
    /// ADAM-5550 controller running the utility itself: its local slots through the controller's
    /// backplane driver (AdamControl), the system and one window per slot module.
    /// </summary>
    public class FormAdam5550 : ApaxFormBase
    {
        public FormAdam5550(ref StatusStrip statusBarMain, ref int[] i_iScanTime, ref AdamControl adamControl)
            : base(statusBarMain, "ADAM-5550", i_iScanTime != null && i_iScanTime.Length > 0 ? i_iScanTime[0] : 1000)
        {
            adamCtl = adamControl;
            RefreshConfiguration(true);
        }
    }

    /// <summary>One slot of the local controller: its channels' values (outputs set in the output box)
    /// and, for an analog input module, each channel's input range.</summary>
    public class A5550SlotForm : ApaxFormBase
    {
        private readonly Adam5000Type m_type;

        public A5550SlotForm()
        {
        }

        protected A5550SlotForm(StatusStrip statusBar, AdamControl adamControl, int slot, Adam5000Type type, int interval)
            : base(statusBar, ModelName(type) + " slot " + slot.ToString(), interval)
        {
            m_type = type;
            adamCtl = adamControl;
            m_iSlot = slot;
            RefreshConfiguration(true);
            if (AnalogInput.GetRangeTotal(type) > 0)
                ShowRanges(AnalogInput.GetChannelTotal(type), AnalogInput.GetRangeTotal(type), i => AnalogInput.GetRangeCode(type, i), 66);
        }

        /// <summary>The module as the 5000 slot windows name it (the type's name would be any of its
        /// aliases, e.g. "_15018" for the 5018P).</summary>
        private static string ModelName(Adam5000Type type)
        {
            switch (type)
            {
                case Adam5000Type.Adam5017H: return "ADAM-5017H";
                case Adam5000Type.Adam5017UH: return "ADAM-5017UH";
                case Adam5000Type.Adam5017P: return "ADAM-5017+";
                case Adam5000Type.Adam5018P: return "ADAM-5018+";
                default: return SerialModuleForm.ModelName(type);
            }
        }

        /// <summary>An analog input in its channel's range's format and unit, as the 5000 slot windows show it.</summary>
        protected override string ValueText(int channel, float value)
        {
            byte code;
            if (AnalogInput.GetRangeTotal(m_type) == 0 || !ReadRange(channel, out code))
                return base.ValueText(channel, value);
            return value.ToString(AnalogInput.GetFloatFormat(m_type, code), System.Globalization.CultureInfo.InvariantCulture) + " " + AnalogInput.GetUnitName(m_type, code);
        }

        protected override bool ReadRange(int channel, out byte code)
        {
            return adamCtl.GetInputRange(m_iSlot, channel, out code);
        }

        protected override bool WriteRange(int channel, byte code)
        {
            return adamCtl.SetInputRange(m_iSlot, channel, code);
        }
    }

    public class FormAdam5013_17_18_A5550 : A5550SlotForm { public FormAdam5013_17_18_A5550(ref StatusStrip statusBarMain, ref AdamControl adamControl, int i_iSlot, Adam5000Type i_AdamType, int i_iInterval) : base(statusBarMain, adamControl, i_iSlot, i_AdamType, i_iInterval) { } }
    public class FormAdam5017H_17UH_18P_A5550 : A5550SlotForm { public FormAdam5017H_17UH_18P_A5550(ref StatusStrip statusBarMain, ref AdamControl adamControl, int i_iSlot, Adam5000Type i_AdamType, int i_iInterval) : base(statusBarMain, adamControl, i_iSlot, i_AdamType, i_iInterval) { } }
    public class FormAdam5024_A5550 : A5550SlotForm { public FormAdam5024_A5550(ref StatusStrip statusBarMain, ref AdamControl adamControl, int i_iSlot, Adam5000Type i_AdamType, int i_iInterval) : base(statusBarMain, adamControl, i_iSlot, i_AdamType, i_iInterval) { } }
    public class FormAdam50XXDIO_A5550 : A5550SlotForm { public FormAdam50XXDIO_A5550(ref StatusStrip statusBarMain, ref AdamControl adamControl, int i_iSlot, Adam5000Type i_AdamType, int i_iInterval) : base(statusBarMain, adamControl, i_iSlot, i_AdamType, i_iInterval) { } }
    public class FormAdam5081_A5550 : A5550SlotForm { public FormAdam5081_A5550(ref StatusStrip statusBarMain, ref AdamControl adamControl, int i_iSlot, Adam5000Type i_AdamType, int i_iInterval) : base(statusBarMain, adamControl, i_iSlot, i_AdamType, i_iInterval) { } }
}
