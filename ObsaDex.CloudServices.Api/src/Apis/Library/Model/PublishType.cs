/*
 * Whether a publish is a file or a folder; NotSet is zero.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
	public enum PublishType
	{
		NotSet,
		File,
		Folder
	}
}
