namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Represents a codec that can be used to serialize a CLR type as a stream.
	/// </summary>
	public interface IMediaTypeWriter : IMediaTypeCodec
	{
		/// <summary>
		/// Writes to the specified stream.
		/// </summary>
		void WriteTo( WriterContext context );
	}
}
