/*
 * Result codes for a device download; Success is first, so it equals 0 and every failure code is
 * nonzero.
 */
namespace Advantech.AmaxForm
{
	public enum AmaxDlErr
	{
		
		Success,
		
		CreateRemoteFolderFailed,
		
		TransferFileToDeviceFailed,
		
		EnableFtpFailed,
		
		DisableFtpFailed,
		
		IncorrectFileFormat,
		
		IncorrectCheckSum
	}
}
