/*
 * Type categories: BasicType 0, EnumType 1, SubItemType 2.
 */
namespace Advantech.AmaxLib
{
    public enum TypeInfoClass
    {
        BasicType = 0,
        EnumType = 1,
        SubItemType = 2
    }
}
