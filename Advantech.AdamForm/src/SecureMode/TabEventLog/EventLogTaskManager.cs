namespace Advantech.AdamForm.SecureMode.TabEventLog
{
}
