/*
 * Declares the alarm page view together with the value types it exchanges. Alarm rows pair an
 * input point with an output point, each given by group, slot and channel. A raw value is kept
 * apart from the format string used to display it. The view raises events for picking devices and
 * values, topology, save and load, resets and timer ticks. The caller supplies the table, the
 * per-alarm status and the timer settings through the view's methods.
 */
using Advantech.AmaxLib;
using System.Collections.Generic;

namespace Advantech.AmaxForm.ConfigPages.Alarm
{
	
	/// <summary>
	/// Describes one slot that can serve as an alarm input or output: its position, its channel
	/// count, its function type and the format its values are shown in.
	/// </summary>
	public struct AlarmDeviceInfo
	{
		
		public int groupId;

		
		public int slot;

		
		public string slotName;

		
		public int channelCount;

		
		public FunctionBitMap type;

		
		public string valueFormat;
	}

	/// <summary>
	/// Unmatched is 0 and Matched is 1.
	/// </summary>
	public enum AlarmTopologyState
	{
		
		Unmatched,
		
		Matched
	}

	/// <summary>
	/// none is 0, so a default IOSettingInfo has settingType none.
	/// </summary>
	public enum SettingType
	{
		none,
		Input,
		Output
	}

	/// <summary>
	/// Unlike AlarmSettingInfo, which holds its position fields as ints, this struct holds groupId,
	/// slot and channel as strings.
	/// </summary>
	public struct IOSettingInfo
	{
		public SettingType settingType;

		public int typeIndex;

		public int alarmIndex;

		public string groupId;

		public string slot;

		public string channel;
	}

	/// <summary>
	/// One alarm row: an enable flag and alarm type, then an input point and an output point. Each
	/// point has the same five parts: group, slot, slot name, channel, value with its display
	/// format.
	/// </summary>
	public struct AlarmSettingInfo
	{
		public int index;

		public bool isEnable;

		public int alarmType;

		public int inputGroupId;

		public int inputSlot;

		public string inputSlotName;

		public int inputChannel;

		public double inputValue;

		/// <summary>
		/// value format to show.
		/// </summary>
		public string inputValueFormat;

		public int outputGroupId;

		public int outputSlot;

		public string outputSlotName;

		public int outputChannel;

		public double outputValue;

		/// <summary>
		/// value format to show.
		/// </summary>
		public string outputValueFormat;
	}

	public interface IAlarmView
	{
		event AlarmView.EventHandler_InputDevice InputDevice;

		event AlarmView.EventHandler_OutputDevice OutputDevice;

        event AlarmView.EventHandler_InputValue InputValue;

        event AlarmView.EventHandler_OutputValue OutputValue;
        /// <summary>
        /// Carries an int payload through the generic EventHandler, unlike the other events here,
        /// which use the view's own delegate types or plain EventHandler.
        /// </summary>
        event System.EventHandler<int> ResetSingleAlarm;

        event System.EventHandler UpdateTopology;

		event System.EventHandler ShowDevicesRecord;
			
		event System.EventHandler SaveAlarmSetting;

		event System.EventHandler LoadAlarmSetting;

        /// <summary>
        /// Paired with SetTimerInterval and SetTimerStatus, which the caller uses to drive this
        /// tick.
        /// </summary>
        event System.EventHandler TimerTick;

		void ShowMessage(bool isError, string message);

		void UpdateTopologyStatus(string status);

        /// <summary>
        /// Input and output info are passed as object, so their real type is set by the caller and
        /// implementation, not by this signature.
        /// </summary>
        void InitialAlarmTable(int alarmCount, object inputInfo, object outputInfo);
		void UpdateAlarmTable(List<AlarmSettingInfo> settings);
		void ResetAlarmTable(object inputInfo, object outputInfo);

		void UpdateIOButtonInfo(int rowIndex, int columnIndex, string info, string valueFormat);

		void ResetSeletedCell(int rowIndex, int columnIndex);

        /// <summary>
        /// Takes one bool per alarm, in list order.
        /// </summary>
        void UpdateAlarmStatus(List<bool> listStatus);

        void ResetSingleAlarmStatus(int alarmIndex);
        List<AlarmSettingInfo> GetAllAlarmSetting();

        void SetTimerInterval(int interval);

        void SetTimerStatus(bool enable);
	}
}
