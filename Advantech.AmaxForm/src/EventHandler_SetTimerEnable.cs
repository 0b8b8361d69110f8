/*
 * Delegate that carries one on or off flag; TabAmaxPageBase uses it for SetTimerEnable.
 */
namespace Advantech.AmaxForm
{
	public delegate void EventHandler_SetTimerEnable(bool enable);
}
