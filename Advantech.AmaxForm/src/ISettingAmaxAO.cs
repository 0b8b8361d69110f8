/*
 * Declares the analog output settings view. Its events cover applying safety, set-as-safety,
 * output, range, slew rate and under-4 mA output settings. The caller fills option lists as text,
 * selects them by index and refreshes the output panel from high and low limits, the current value
 * and a format string.
 */
namespace Advantech.AmaxForm
{
	public interface ISettingAmaxAO
	{

		/// <summary>
		/// Readable and writable, so both the view and its caller can change this flag.
		/// </summary>
		bool AOValueModified { get; set; }

		
		bool EnableSafety { get; set; }

		
		/// <summary>
		/// Read-only here; GetCurrentChannel is a separate member.
		/// </summary>
		int SelectedChannels { get; }

		
		event SettingAmaxAO.EventHandler_ApplySafetySettingClick ApplySafetySettingClick;

		
		event SettingAmaxAO.EventHandler_ApplySetAsSafetyClick ApplySetAsSafetyClick;

		
		event SettingAmaxAO.EventHandler_ApplySetOutputClick ApplySetOutputClick;

		
		event SettingAmaxAO.EventHandler_ApplySetRangeClick ApplySetRangeClick;

		
		event SettingAmaxAO.EventHandler_ApplySlewRateClick ApplySlewRateClick;
		
		event SettingAmaxAO.EventHandler_ApplyOutUnder4mASettingClick ApplyOutUnder4mASettingClick;

		
		int GetCurrentChannel();

		
		/// <summary>
		/// The high and low limits, the output value and the format string are all passed together.
		/// </summary>
		void RefreshOutputPanel(float fHigh, float fLow, float fOutputVal, string szAoDataFormat);

		
		void RefreshRange(int index);

		
		/// <summary>
		/// The safety value is passed as text, not as a number.
		/// </summary>
		void RefreshSafetyFcn(bool bEnable, string safetyValue);

		
		/// <summary>
		/// Takes an enable flag plus an index into the options set by SetSlewRateComboBox.
		/// </summary>
		void RefreshSlewRate(bool enabled, int slewRateindex);
		
		void RefreshOutputUnder4mASetting(bool bEnable, string value);

		
		void SetChannelComboBox(int iChNum);

		
		void SetChannelTextBox(int iChannel);

		
		void SetHighLowInfo(float fHigh, float fLow);

		
		void SetRangeComboBox(string[] strRanges);

		
		void SetSlewRateComboBox(string[] strSlewRate);
		
		void VisibleOutputUnder4mASetting(bool bVisible);
	}
}
