namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Represents a CLR type reader that retrieves data in a specific media type.
	/// </summary>
	public interface IMediaTypeReader : IMediaTypeCodec
	{
		/// <summary>
		/// Reads the object in the appropriate media type.
		/// </summary>
		/// <param name="context">The context.</param>
		object ReadFrom( ReaderContext context );
	}
}
