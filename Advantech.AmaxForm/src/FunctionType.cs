/*
 * Four key kinds, numbered 0 to 3: single, group, eight-bit aligned and sixteen-bit aligned.
 */
namespace Advantech.AmaxForm
{
	public enum FunctionType
	{
		
		SingleKey,
		
		GroupKey,
		
		EightBitAlignedKey,
		
		SixteenBitAlignedKey
	}
}
