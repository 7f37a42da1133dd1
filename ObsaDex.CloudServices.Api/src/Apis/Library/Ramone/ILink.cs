using System;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Represents a typical link used with protocols such as Atom, JSON, and XML.
	/// </summary>
	public interface ILink : ISelectable
	{
		/// <summary>
		/// Gets the href value for the link.
		/// </summary>
		Uri HRef { get; }

		/// <summary>
		/// Gets the title of the link.
		/// </summary>
		string Title { get; }
	}
}
