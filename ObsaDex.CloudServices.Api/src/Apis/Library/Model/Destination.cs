/*
 * Holds one destination as read from JSON. Type and every SupportedActions item go through
 * StringEnumConverter, so the body carries them as enum names; AuthStandard has no converter on
 * this property.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
	/// <summary>
	/// A place the user can publish files to.
	/// </summary>
	public class Destination
	{
		public string Id { get; set; }
		public string Name { get; set; }
		[JsonConverter( typeof( StringEnumConverter ) )]
		public DestinationType Type { get; set; }
		[JsonProperty( ItemConverterType = typeof( StringEnumConverter ) )]
		public List<DestinationAction> SupportedActions { get; set; }
		public AuthStandard AuthStandard { get; set; }
	}
}
