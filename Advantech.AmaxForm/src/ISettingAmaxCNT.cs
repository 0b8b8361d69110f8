/*
 * Declares the counter settings view. The caller fills each option list with strings, then
 * refreshes the view with indexes into those lists and raw uint values. It also shows or hides
 * each feature section with a flag. The view raises one event per apply or clear action, covering
 * counter mode and value, boundary, pin settings, filter, frequency input, rotation, compare
 * output, pulse output and pulse gate.
 */
using System.Runtime.CompilerServices;

namespace Advantech.AmaxForm
{
	public interface ISettingAmaxCNT
	{
		
		
		/// <summary>
		/// The mode index and filter index refer to lists set by SetCntModeComboBox and
		/// SetDigitalFilterComboBox; the counter value is a raw uint.
		/// </summary>
		void RefreshCNTInfo(int cntModeIdx, uint setCntValue, int digitalFltIdx);

		
		void RefreshCNTBoundary(bool cntBoundaryEnable, uint cntBoundary);

		
		/// <summary>
		/// Latch flag, an index into the list set by SetZpinPolarityComboBox, and the pin function
		/// as text.
		/// </summary>
		void RefreshZPinSetting(bool zpinLatchEnable, int zpinPolarityIdx, string zPinFunction);

		
		/// <summary>
		/// Same shape as RefreshZPinSetting; the polarity index refers to the list set by
		/// SetLpinPolarityComboBox.
		/// </summary>
		void RefreshLPinSetting(bool lpinLatchEnable, int lpinPolarityIdx, string lPinFunction);

		
		void SetCntModeComboBox(string[] strRanges);

		void SetDigitalFilterComboBox(string[] strDigitalFlt);

		
		void SetLpinFunctionComboBox(string[] strFunction);

		
		void SetLpinPolarityComboBox(string[] strPolarity);

		
		

		void SetZpinFunctionComboBox(string[] strFunction);

		
		void SetZpinPolarityComboBox(string[] strPolarity);

		
		event SettingAmaxCNT.EventHandler_ApplyCntBoundaryClick ApplyCntBoundaryClick;

		
		event SettingAmaxCNT.EventHandler_ApplyZPinSettingClick ApplyZPinSettingClick;

		
		event SettingAmaxCNT.EventHandler_ApplyLPinSettingClick ApplyLPinSettingClick;

		event SettingAmaxCNT.EventHandler_ApplyFilterClick ApplyFilterClick;

		
		/// <summary>
		/// The event is named ApplySetCntModeClick, but its delegate type is
		/// EventHandler_ApplySetRangeClick.
		/// </summary>
		event SettingAmaxCNT.EventHandler_ApplySetRangeClick ApplySetCntModeClick;

		
		event SettingAmaxCNT.EventHandler_ApplyCntSetValueClick ApplySetCntValueClick;

		
		event SettingAmaxCNT.EventHandler_ClearOFClick ClearOFClick;
		
		event SettingAmaxCNT.EventHandler_ClearLatchClick ClearLatchClick;

		event SettingAmaxCNT.EventHandler_ApplyFreqInputClick ApplyFreqInputClick;

		
		event SettingAmaxCNT.EventHandler_ApplyReverseRotationClick ApplyReverseRotationClick;

		
		event SettingAmaxCNT.EventHandler_ApplyCompareSettingClick ApplyCompareSettingClick;

		event SettingAmaxCNT.EventHandler_CompareClearClick CompareClearClick;

		

		
		event SettingAmaxCNT.EventHandler_ApplyPulseOutSettingClick ApplyPulseOutSettingClick;

		
		event SettingAmaxCNT.EventHandler_ClearPulseOutSettingClick ClearPulseOutSettingClick;

		
		event SettingAmaxCNT.EventHandler_ApplyPulseGatePolarityClick ApplyPulseGatePolarityClick;

		

		
		void SetZpinFunctionVisable(bool visable);

		
		void SetLpinFunctionVisable(bool visable);

		
		void SetCounterBoundaryVisable(bool visable);

		
		void SetExternalPinSettingVisable(bool visable);

		
		/// <summary>
		/// Takes the frequency input option texts together with the visibility flag;
		/// RefreshFreqInputSetting later selects among them by index.
		/// </summary>
		void SetFrequencyInputVisable(bool visable, string[] strFreqInput);

		
		void SetReverionOfRotationVisable(bool visable);

		
		/// <summary>
		/// Takes four option lists along with the flag: source, latch polarity, output polarity and
		/// direction.
		/// </summary>
		void SetCompareOutSettingVisable(bool visable, string[] strSrc, string[] latchPolarity, string[] outPolarity, string[] strDir);
		
		/// <summary>
		/// srcIdx, latchPolarityIdx, outPolarityIdx and dirIdx index the four lists given to
		/// SetCompareOutSettingVisable, in that order. Width and offset are raw uint values.
		/// </summary>
		void RefreshPositionCompareSetting(bool enabled, int srcIdx, int latchPolarityIdx, int outPolarityIdx, uint width, int dirIdx, uint offsetValue);

		
		/// <summary>
		/// Positive width, negative width and pulse count are all raw uint values.
		/// </summary>
		void RefreshPulseTrainOutputSetting(bool isEnable, uint pulseTrainPosWidth, uint pulseTrainNegWidth, uint pulseTrainNumber);

		
		void SetPulseTrainOutputVisable(bool visable);

		
		void SetPulseGatePanelVisable(bool visable);

		
		/// <summary>
		/// The index refers to the list given to SetPulseGateComboBox.
		/// </summary>
		void RefreshPulseGateSetting(int pulseGatePolarityIdx);
		
		/// <summary>
		/// Takes a single flag, named v.
		/// </summary>
		void SetCounterValueVisable(bool v);

		
		void RefreshFreqInputSetting(int freqInputIdx);

		
		void RefreshSetCntValueSetting(uint cntValue);

		
		/// <summary>
		/// The index refers to the list given to SetReverionOfRotationComboBox.
		/// </summary>
		void RefreshReversionOfRotationSetting(int reversionOfRotationIdx);

		void SetReverionOfRotationComboBox(string[] strReversionOfRotation);

		void SetDigitalFilterVisable(bool visable);

		void SetPulseGateComboBox(string[] strPolarity);
	}
}
