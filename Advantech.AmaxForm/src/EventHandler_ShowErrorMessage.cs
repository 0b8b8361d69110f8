/*
 * Delegate that carries an error flag, a title and a message; TabAmaxPageBase uses it for
 * ShowErrorMessage.
 */
namespace Advantech.AmaxForm
{
	public delegate void EventHandler_ShowErrorMessage(bool isError, string title, string errMsg);
}
