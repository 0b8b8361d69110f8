namespace Advantech.Cloud.CloudIoPage.Cloud6224
{
    /// <summary>
    /// Converts a DI operation mode between the cloud config ("Md") and the module library's byte
    /// code (Advantech.Adam.DIMode). Both number the modes alike: 0 DI, 1 counter, 2 low latch,
    /// 3 high latch, 4 frequency.
    /// </summary>
    internal static class DiOperationModeConverter
    {
        public static byte ToAdam(int mode)
        {
            return (byte)mode;
        }

        public static int ToEdgeHub(byte mode)
        {
            return mode;
        }
    }
}
