/*
 * A table mode backed by int and numbered from 1, so default(FlexibleTableMode) is 0 and names no
 * member.
 */
namespace Advantech.AmaxLib.Protocol
{
    public enum FlexibleTableMode : int
    {
        AdaptiveWithSingleFile = 1,
        AutoSelectInMultiFile = 2
    }
}
