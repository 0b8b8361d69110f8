/*
 * Delete, open and untrust pass an int index and return bool, while opening the certificate folder
 * takes and returns nothing.
 */
namespace Advantech.AdamForm.SecureMode.DeviceCerManager
{
    public delegate bool EventHandler_FormDevCerManagerView_DeleteCert(int index);

    public delegate bool EventHandler_FormDevCerManagerView_OpenCert(int index);

    public delegate void EventHandler_FormDevCerManagerView_OpenCertFolder();

    public delegate bool EventHandler_FormDevCerManagerView_UntrustCert(int index);
}
