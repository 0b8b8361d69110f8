/*
 * Where a mapped value lives: input PDO 0, output PDO 1, SDO 2, local internal 3.
 */
namespace Advantech.AmaxLib.Protocol
{
    public enum IoType : int
    {
        InputPDO = 0,
        OutputPDO = 1,
        SDO = 2,
        LocalInternal = 3
    }
}
