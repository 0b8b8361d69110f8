/*
 * Three catalog kinds, numbered 0 to 2: status, control and config.
 */
namespace Advantech.AmaxForm
{
	public enum CatalogType
	{
		catalogStatus,
		catalogControl,
		catalogConfig
	}
}
