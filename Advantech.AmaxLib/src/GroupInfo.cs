/*
 * Holds a group id and its sub-device id range. LastSubDeviceId starts at -1.
 */
namespace Advantech.AmaxLib
{
    public class GroupInfo
    {
        public int GroupId;
        public int FirstSubDeviceId;
        public int LastSubDeviceId;
        public GroupInfo()
        {
            LastSubDeviceId = -1;
        }
    }
}
