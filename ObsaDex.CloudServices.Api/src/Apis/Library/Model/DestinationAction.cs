/*
 * Destination actions; IsRelay is pinned to 5, so no member has value 4 and Captures is 6.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
	public enum DestinationAction
	{
		NotSet,
		Share,
		List,
		Publish,
		IsRelay = 5,
		Captures
	}
}
