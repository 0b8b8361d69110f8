/*
 * Declares an internal class with nothing but an empty constructor.
 */
namespace Advantech.Library
{
	internal class CommonDefine
	{
	    public CommonDefine()
	    {
	    }
	}
}
