/*
 * An exception that can carry a list of chunk descriptions as well as the usual message and inner
 * exception.
 */
using System;
using System.Collections.Generic;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public class MissingChunksException : Exception
	{
		/// <summary>
		/// Stays null unless a constructor that takes a list is used; those constructors store the
		/// given list itself.
		/// </summary>
		public List<ChunkMetadata> MissingChunks { get; private set; }

		public MissingChunksException() { }
		public MissingChunksException(string message) : base(message) { }
		public MissingChunksException(string message, Exception exception) : base(message, exception) { }

		/// <summary>
		/// Leaves the message at Exception's default text.
		/// </summary>
		public MissingChunksException(List<ChunkMetadata> missingChunks)
		{
			MissingChunks = missingChunks;
		}

		public MissingChunksException(string message, List<ChunkMetadata> missingChunks) : base(message)
		{
			MissingChunks = missingChunks;
		}

		public MissingChunksException(string message, List<ChunkMetadata> missingChunks, Exception inner) : base(message, inner)
		{
			MissingChunks = missingChunks;
		}
	}
}
