/*
 * Declares the power module view: DI indicators are created for a channel count, then voltage per
 * channel and current are shown as text with over and under limit flags.
 */
namespace Advantech.AmaxForm
{
	public interface ISettingAmaxPower
	{
		
		void InitialDiLed(uint channelCount);

		
		void SetCurrentInfo(string current, bool overCurrent);

		
		void SetDiStatus(bool[] status);

		
		void SetVoltageInfo(int channel, string volt, bool overVoltage, bool underVoltage);
	}
}
