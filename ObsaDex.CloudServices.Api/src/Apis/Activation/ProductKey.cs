/*
 * Pairs a key string, taken from a JSON property name, with its parsed details.
 */
namespace ObsaDex.CloudServices.Api.Apis.Activation
{
	public class ProductKey
	{
		public string Key { get; set; }
		public KeyItem KeyItem { get; set; }
	}
}
