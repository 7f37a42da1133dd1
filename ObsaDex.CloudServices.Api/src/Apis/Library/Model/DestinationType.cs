/*
 * Destination kinds numbered from zero, so the default value is SharePointTeamSite, not Unknown.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
	public enum DestinationType
	{
		SharePointTeamSite,

		OneDriveForBusiness,

		Relay,
		Present,

		ObsaDexStorage,

		Unknown,
	}
}
