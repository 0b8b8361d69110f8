/*
 * Identifies one device by name, product code and revision number, with its pdoAssign text and its
 * group and slot ids.
 */
namespace Advantech.AmaxForm
{
	public struct FmDeviceInfo
	{
		
		public string deviceName;
		
		public uint productCode;
		
		public uint revisionNumber;
		
		public string pdoAssign;
		
		public int groupID;
		
		public int slotID;
	}
}
