/*
 * Holds one user record with value equality over four properties, a hash built from the same four,
 * and indented JSON as its text form; Equals(object) checks the exact type before calling the
 * typed Equals.
 */
using System;
using Newtonsoft.Json;

#pragma warning disable 1591

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	/// <summary>
	/// Value equality on id, email, display name and first access. Two records with the same
	/// ObsaDexId but different display names are unequal.
	/// </summary>
	public class BaseUserDto : IEquatable<BaseUserDto>
	{
		public string ObsaDexId { get; set; }
		public string EmailAddress { get; set; }
		public string DisplayName { get; set; }
		public DateTime? FirstAccess { get; set; }

		public bool Equals(BaseUserDto other)
		{
			if (other == null)
			{
				return false;
			}

			// Ordinal, case-sensitive string comparison, so emails differing only in letter case
			// make two users unequal.
			return string.Equals(ObsaDexId, other.ObsaDexId) &&
			       string.Equals(EmailAddress, other.EmailAddress) &&
			       string.Equals(DisplayName, other.DisplayName) &&
			       FirstAccess.Equals(other.FirstAccess);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			// Exact type match, so a subclass instance with identical fields never compares equal.
			if (obj.GetType() != this.GetType())
			{
				return false;
			}

			return Equals((BaseUserDto)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Same 397 multiply-and-XOR scheme as the media type; null strings add 0.
				var hashCode = ObsaDexId?.GetHashCode() ?? 0;
				hashCode = (hashCode * 397) ^ (EmailAddress?.GetHashCode() ?? 0);
				hashCode = (hashCode * 397) ^ (DisplayName?.GetHashCode() ?? 0);
				// An unset FirstAccess hashes to 0.
				hashCode = (hashCode * 397) ^ FirstAccess.GetHashCode();
				return hashCode;
			}
		}
		public override string ToString()
		{
			return JsonConvert.SerializeObject(this, Formatting.Indented);
		}
}
}
