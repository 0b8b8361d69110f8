/*
 * Holds one firmware version string constant for comparing device firmware support.
 */
namespace Advantech.Cloud.CloudIoPage.Cloud6024 {
    public class FirmwareSupportList {
        public const string FwVerSupportEnhancedAiValueTopic = "6.04 B01";

        public FirmwareSupportList() {
        }
    }
}
