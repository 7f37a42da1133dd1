using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Represents an object that is selectable by relation.
	/// </summary>
	public interface ISelectable
	{
		/// <summary>
		/// Gets the relation types. Should never return null, but always assume so.
		/// </summary>
		IEnumerable<string> RelationTypes { get; }

		/// <summary>
		/// Gets the media type.
		/// </summary>
		MediaType MediaType { get; }
	}
}
