/*
 * Immutable snapshot of an upload's progress: the file name, the total size and the bytes reported
 * so far. Equality compares all three values, so two events with the same numbers are equal.
 */
using System;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
	public class UploadProgressEventArgs : EventArgs, IEquatable<UploadProgressEventArgs>
	{
		public UploadProgressEventArgs(string fileName, long totalBytes, long bytesSent)
		{
			FileName = fileName;
			TotalBytes = totalBytes;
			BytesSent = bytesSent;
		}

		public string FileName { get; private set; }
		public long TotalBytes { get; private set; }
		public long BytesSent { get; private set; }

		public bool Equals(UploadProgressEventArgs other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return (FileName == other.FileName)
				&& (TotalBytes == other.TotalBytes)
				&& (BytesSent == other.BytesSent);
		}

		public override int GetHashCode()
		{
			// Combines the same three fields that Equals compares, multiplying by 397 between
			// steps; unchecked lets the products wrap around instead of throwing.
			unchecked
			{
				int hashCode = (FileName != null ? FileName.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ TotalBytes.GetHashCode();
				hashCode = (hashCode * 397) ^ BytesSent.GetHashCode();
				return hashCode;
			}
		}
	}
}
