// Named in a using directive of FormBuildTableByVirtualListPres; nothing of it is used, so it holds no type.
namespace Advantech.AmaxForm.ConfigPages.ModbusMapping.VirtualMode
{
}
