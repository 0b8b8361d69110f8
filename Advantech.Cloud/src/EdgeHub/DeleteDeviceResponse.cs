using System.Collections.Generic;

namespace Advantech.EdgeHub.Library
{
    // Error bodies of the EdgeHub "delete device" request, read by the main window to say why a
    // device cannot be removed: 4101 lists the device groups (with their managers), 4102 the
    // resources that depend on the device.

    public class DelectDeviceResponseErr100
    {
        public List<DeviceGroupResult> Result { get; set; }
    }

    public class DeviceGroupResult
    {
        public LocalizedName GrpName { get; set; }
        public List<Manager> Managers { get; set; }
    }

    public class LocalizedName
    {
        public string En { get; set; }
    }

    public class Manager
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    public class DelectDeviceResponseErr500
    {
        public List<DependentResource> Result { get; set; }
    }

    public class DependentResource
    {
        public DependentName objName { get; set; }
        public string fullPath { get; set; }
    }

    public class DependentName
    {
        public string en { get; set; }
    }
}
