/*
 * Pairs an alaisName with a keyName, both held as strings.
 */
namespace Advantech.AmaxForm
{
	
	public struct FmKey
	{
		
		public string alaisName;
		
		public string keyName;
	}
}
