/*
 * Holds one key's details as read from the key endpoints. DataMember attributes list camel-case
 * JSON names, AssocationDate is tied to associationDate, and LicenseType is read and written as
 * its enum name through StringEnumConverter.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ObsaDex.CloudServices.Api.Apis.Activation
{
	public class KeyItem
	{
		[DataMember( Name = "product" )]
		public string Product { get; set; }

		[DataMember( Name = "version" )]
		public string Version { get; set; }

		[DataMember( Name = "licenseType" )]
		[JsonConverter( typeof( StringEnumConverter ) )]
		public LicenseType LicenseType { get; set; }

		[DataMember( Name = "generationDate" )]
		public DateTime GenerationDate { get; set; }

		[DataMember( Name = "associationDate" )]
		public DateTime AssocationDate { get; set; }

		[DataMember( Name = "isCounterfeitKey" )]
		public bool IsCounterfeitKey { get; set; }
	}
}
