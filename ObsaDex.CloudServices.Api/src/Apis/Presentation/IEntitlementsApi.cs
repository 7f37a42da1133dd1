/*
 * Takes the wanted entitlement names and returns a string-to-string dictionary.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public interface IEntitlementsApi
	{
		Task<IDictionary<string, string>> GetEntitlementsAsync( string[] whichEntitlements );
	}
}
