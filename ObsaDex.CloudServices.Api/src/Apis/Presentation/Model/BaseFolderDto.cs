/*
 * A folder data object with value equality over all six properties and a ToString that renders
 * indented JSON.
 */
using Newtonsoft.Json;
using System;

#pragma warning disable 1591

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	public class BaseFolderDto : IEquatable<BaseFolderDto>
	{
		public BaseFolderDto()
		{
		}

		/// <summary>
		/// Copies owner, parent, hash and name. The two counts are not copied and stay 0, and a
		/// null source leaves every property at its default.
		/// </summary>
		public BaseFolderDto(BaseFolderDto baseFolderDto)
		{
			Owner = baseFolderDto?.Owner;
			ParentFolder = baseFolderDto?.ParentFolder;
			Hash = baseFolderDto?.Hash;
			Name = baseFolderDto?.Name;
		}

		public BaseUserDto Owner { get; set; }
		public BaseFolderDto ParentFolder { get; set; }
		public string Hash { get; set; }
		public string Name { get; set; }

		public int SubFolderCount { get; set; }
		public int MediaCount { get; set; }

		public bool Equals(BaseFolderDto other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Owner and ParentFolder are compared through their own Equals, so the comparison
			// walks up the whole parent chain. Because the copy constructor skips the counts, a
			// copy equals its source only when both source counts are 0.
			return
				Equals(Owner, other.Owner) && Equals(ParentFolder, other.ParentFolder) &&
				string.Equals(Hash, other.Hash) &&
				string.Equals(Name, other.Name) && SubFolderCount == other.SubFolderCount && MediaCount == other.MediaCount; 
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

			// Requires the exact runtime type, so through this overload a subclass instance is not
			// equal to a BaseFolderDto holding the same values.
			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((BaseFolderDto)obj);
		}

		public override int GetHashCode()
		{
			// Unchecked lets the multiply-by-397 chain wrap on overflow instead of throwing. Null
			// members contribute 0, and ParentFolder is hashed recursively, just as Equals
			// compares it.
			unchecked
			{
				var hashCode = Owner?.GetHashCode() ?? 0;
				hashCode = (hashCode * 397) ^ (ParentFolder?.GetHashCode() ?? 0);
				hashCode = (hashCode * 397) ^ (Hash?.GetHashCode() ?? 0);
				hashCode = (hashCode * 397) ^ (Name?.GetHashCode() ?? 0);
				hashCode = (hashCode * 397) ^ SubFolderCount;
				hashCode = (hashCode * 397) ^ MediaCount;

				return hashCode;
			}
		}

		public override string ToString()
		{
			return JsonConvert.SerializeObject(this, Formatting.Indented);
		}
	}
}
