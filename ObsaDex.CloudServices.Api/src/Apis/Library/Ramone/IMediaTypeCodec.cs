namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Represents a media type codec.
	/// </summary>
	public interface IMediaTypeCodec
	{
		/// <summary>
		/// Represents a codec argument that can be set to override the default codec behavior.
		/// </summary>
		object CodecArgument { get; set; }
	}
}
