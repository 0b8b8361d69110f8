/*
 * Column indexes for a tree view; MaxColumnCount equals 4, the count of columns before it.
 */
namespace Advantech.AmaxForm
{
	public enum ColumnTreeViewColumnDefine
	{
		
		Name,
		
		Value,
		
		ModbusAddress,
		
		ModbusAddress2,
		
		MaxColumnCount
	}
}
