/*
 * Declares what every tab page offers its host. Three events ask the host to toggle a timer or
 * show errors. Pages expose a data refresh, a tab change hook and device config load and save
 * through a ModuleIOConfig passed by ref, with IsSupportLoadSaveConfig as a separate query.
 */
using System.Runtime.CompilerServices;

namespace Advantech.AmaxForm
{
	public interface TabAmaxPageBase
	{
		
		event EventHandler_SetTimerEnable SetTimerEnable;

		
		event EventHandler_AppendErrorMessage AppendErrorMessage;

		event EventHandler_ShowErrorMessage ShowErrorMessage;

		
		bool RefreshData();

		
		void TabSelectedIndexChanged();
		/// <summary>
		/// Both config methods take the ModuleIOConfig by ref and return a bool.
		/// </summary>
		bool GetConfigFromDevice(ref ModuleIOConfig moduleIOConfig);
		bool SetConfigToDevice(ref ModuleIOConfig moduleIOConfig);
		bool IsSupportLoadSaveConfig();
	}
}
