// Namespaces that files of this part import with "using" but take no type from: the types they
// use live in Advantech.AdamForm and its sub-namespaces. Declaring them keeps those using lines
// valid.
namespace Advantech.AdamForm.WebModule { }
namespace Advantech.AdamForm.Security { }
namespace Advantech.AdamForm.Cloud { }
namespace Advantech.AdamForm.CommonLib { }
namespace Advantech.AdamForm.AdamRestfulLib.Json { }
namespace ADAMForm.Common { }
namespace ADAMForm.Cryptography { }
namespace AdamForm.Properties { }
// The bare IOUserCtl namespace of the user-control library; JsonData.cs and
// AdamTCPLocal2Cloud.Types.cs import it but use nothing from it.
namespace IOUserCtl { }
