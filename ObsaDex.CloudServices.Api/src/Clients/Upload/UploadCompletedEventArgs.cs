/*
 * Carries the name of the file whose upload finished. Only this assembly can create it, and
 * FileName cannot change afterwards.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
	[ExcludeFromCodeCoverage]
	public class UploadCompletedEventArgs : EventArgs
	{
		internal UploadCompletedEventArgs(string fileName)
		{
			FileName = fileName;
		}

		public string FileName { get; private set; }
	}
}
