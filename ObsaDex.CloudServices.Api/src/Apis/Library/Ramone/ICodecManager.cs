using System;
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Represents a codec manager.
	/// </summary>
	public interface ICodecManager
	{
		/// <summary>
		/// Adds a codec to the manager.
		/// </summary>
		/// <typeparam name="TClrType">The CLR type of codec.</typeparam>
		/// <typeparam name="TCodec">The type of the codec.</typeparam>
		void AddCodec<TClrType, TCodec>( MediaType mediaType ) where TCodec : IMediaTypeCodec;

		/// <summary>
		/// Adds a codec to the manager.
		/// </summary>
		/// <typeparam name="TClrType">The CLR type of codec.</typeparam>
		/// <param name="mediaType">Type of the media.</param>
		/// <param name="codecType">Type of the codec.</param>
		void AddCodec<TClrType>( MediaType mediaType, Type codecType );

		/// <summary>
		/// Adds a codec.
		/// </summary>
		/// <param name="clrType">Type of the CLR.</param>
		/// <param name="mediaType">Type of the media.</param>
		/// <param name="codecType">Type of the codec.</param>
		void AddCodec( Type clrType, MediaType mediaType, Type codecType );

		/// <summary>
		/// Adds a codec to the manager.
		/// </summary>
		/// <typeparam name="TCodec">The type of the codec.</typeparam>
		/// <param name="mediaType">Type of the media.</param>
		void AddCodec<TCodec>( MediaType mediaType ) where TCodec : IMediaTypeCodec;

		/// <summary>
		/// Adds a codec.
		/// </summary>
		/// <param name="mediaType">Type of the media.</param>
		/// <param name="codecType">Type of the codec.</param>
		void AddCodec( MediaType mediaType, Type codecType );

		/// <summary>
		/// Retrieves the best writer for the specified type and canonical content type.
		/// </summary>
		/// <param name="t">The CLR type.</param>
		/// <param name="mediaType">Type of the media.</param>
		MediaTypeWriterRegistration GetWriter( Type t, MediaType mediaType );

		/// <summary>
		/// Retrieves the readers for the specified type.
		/// </summary>
		/// <param name="t">The CLR type.</param>
		IEnumerable<MediaTypeReaderRegistration> GetReaders( Type t );

		/// <summary>
		/// Retrieves a single reader for the specified CLR type and media type.
		/// </summary>
		MediaTypeReaderRegistration GetReader( Type t, MediaType mediaType );
	}
}
