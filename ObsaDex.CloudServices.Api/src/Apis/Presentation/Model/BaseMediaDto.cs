/*
 * Holds one media record with value equality, a matching hash code and indented JSON as its text
 * form. Both Equals overloads end in the typed one, and GetHashCode mixes the same ten properties,
 * so equal instances hash alike.
 */
using System;
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	/// <summary>
	/// Value equality over all ten properties, including ViewCount. The same media fetched twice
	/// compares unequal once its view count changes.
	/// </summary>
	public class BaseMediaDto : IEquatable<BaseMediaDto>
	{
		public string Hash { get; set; }
		public string StorageFileId { get; set; }
		public string QuizId { get; set; }
		public string Title { get; set; }
		public MediaPrivacy Privacy { get; set; }
		/// <summary>
		/// Non-nullable, so a missing value deserializes as DateTime.MinValue rather than null.
		/// </summary>
		public DateTime ShareDateTime { get; set; }
		public DateTime? UploadDateTime { get; set; }
		public BaseUserDto Owner { get; set; }
		public long ViewCount { get; set; }
		public BaseFolderDto ParentFolder { get; set; }

		/// <summary>
		/// Strings compare ordinally and case-sensitively. Owner and ParentFolder go through static
		/// object.Equals, so two nulls match, one null fails, and otherwise the instance's own
		/// Equals decides.
		/// </summary>
		public bool Equals(BaseMediaDto other)
		{
			if (other == null)
			{
				return false;
			}

			return string.Equals(Hash, other.Hash) &&
			       string.Equals(StorageFileId, other.StorageFileId) &&
			       string.Equals(QuizId, other.QuizId) &&
			       string.Equals(Title, other.Title) &&
			       Equals(Privacy, other.Privacy) &&
			       UploadDateTime.Equals(other.UploadDateTime) &&
			       ShareDateTime.Equals(other.ShareDateTime) &&
			       Equals(Owner, other.Owner) &&
			       Equals(ParentFolder, other.ParentFolder) &&
			       ViewCount.Equals(other.ViewCount);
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

			// Exact runtime types must match, so a subclass instance never equals a plain
			// BaseMediaDto with identical fields.
			if (obj.GetType() != this.GetType())
			{
				return false;
			}

			return Equals((BaseMediaDto)obj);
		}

		/// <summary>
		/// Every property is settable and feeds the hash, so changing one while the instance sits
		/// in a set or as a dictionary key leaves it under a stale hash.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				// Each step multiplies by 397 and XORs in the next field; unchecked lets overflow
				// wrap instead of throwing, and null references add 0.
				var hashCode = Hash?.GetHashCode() ?? 0;
				hashCode = (hashCode * 397) ^ (StorageFileId?.GetHashCode() ?? 0);
				hashCode = (hashCode * 397) ^ (QuizId?.GetHashCode() ?? 0);
				hashCode = (hashCode * 397) ^ (Title?.GetHashCode() ?? 0);
				hashCode = (hashCode * 397) ^ Privacy.GetHashCode();
				// An unset UploadDateTime hashes to 0.
				hashCode = (hashCode * 397) ^ UploadDateTime.GetHashCode();
				hashCode = (hashCode * 397) ^ ShareDateTime.GetHashCode();
				hashCode = (hashCode * 397) ^ (Owner?.GetHashCode() ?? 0);
				hashCode = (hashCode * 397) ^ (ParentFolder?.GetHashCode() ?? 0);
				hashCode = (hashCode * 397) ^ ViewCount.GetHashCode();
				return hashCode;
			}
		}

		public override string ToString()
		{
			return JsonConvert.SerializeObject(this, Formatting.Indented);
		}
	}
}
