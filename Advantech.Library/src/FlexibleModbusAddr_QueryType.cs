/*
 * Defines two query kinds: Length is 1 and Base is 2.
 */
namespace Advantech.Library
{
    public enum FlexibleModbusAddr_QueryType
    {
        Length = 1,
        Base = 2,
    }
}
