/*
 * Reads server information; its factory method takes no access token provider.
 */
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public interface IInstanceApi
	{
		Task<ServerInformation> GetServerInformationAsync();
	}
}
