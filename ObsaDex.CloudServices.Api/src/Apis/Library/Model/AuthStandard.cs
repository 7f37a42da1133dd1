/*
 * JSON writes these by their EnumMember values through the StringEnumConverter on the type; NotSet
 * has none, so its name is used.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
	[JsonConverter( typeof( StringEnumConverter ) )]
	public enum AuthStandard
	{
		NotSet,
		[EnumMember( Value = "anonymous" )]
		Anonymous,
		[EnumMember( Value = "auth_header" )]
		AuthHeader
	}
}
