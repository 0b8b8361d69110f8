/*
 * Two mapping modes: FixedMode is 0 and FlexibleMode is 1.
 */
namespace Advantech.AmaxForm
{
	public enum EthernetIpMappingMode
	{
		
		FixedMode,
		
		FlexibleMode
	}
}
