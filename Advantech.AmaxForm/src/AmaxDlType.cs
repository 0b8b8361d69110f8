/*
 * Three download targets, numbered 0 to 2: image, device firmware, device EEPROM.
 */
namespace Advantech.AmaxForm
{
	public enum AmaxDlType
	{
		
		Image,
		
		DeviceFw,
		
		DeviceEeprom
	}
}
