/*
 * Delegate that carries one error message string; TabAmaxPageBase uses it for AppendErrorMessage.
 */
namespace Advantech.AmaxForm
{
	public delegate void EventHandler_AppendErrorMessage(string errMsg);
}
