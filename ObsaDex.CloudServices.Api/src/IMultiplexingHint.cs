/*
 * A named hint that supplies its name and value through two getters.
 */
namespace ObsaDex.CloudServices.Api
{
	public interface IMultiplexingHint
	{
		string GetName();
		string GetValue();
	}
}
