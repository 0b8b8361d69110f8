/*
 * Declares nested types for this partial user control: a parameterless delegate that returns a
 * bool, and two private enums that each list a small fixed set of modes.
 */
using Advantech.Adam;
using Advantech.Common;
using Advantech.Graph;
using AdamForm.Properties;
using IOUserCtl;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using static Advantech.Common.AdamSecureConfig;

namespace Advantech.AdamForm
{
    public partial class AdamTCPLocal2Cloud : UserControl
    {
        public delegate bool EventHandler_VerifyPassword();
        /// <summary>
        /// DataChange is declared first, so it has value zero and is the default of an unset field
        /// of this type.
        /// </summary>
        private enum PublishMode
        {
            DataChange,
            CyclicInterval
        }
        /// <summary>
        /// Members take values 0, 1 and 2 in order, so Disable is zero and the default.
        /// </summary>
        private enum WdtFsvEnum
        {
            Disable,
            ConnectionAndBrokerPing,
            ConnectionAndPublishToDevice,
        }
    }
}
