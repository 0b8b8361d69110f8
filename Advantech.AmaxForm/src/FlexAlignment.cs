/*
 * Byte_Align is an alias for EightBits, so both equal 0 and SixteenBits is 1.
 */
namespace Advantech.AmaxForm
{
	public enum FlexAlignment
	{
		EightBits,
		Byte_Align = EightBits,
		SixteenBits
	}
}
