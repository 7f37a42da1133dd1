namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Represents a "session" link, or a link with significant meaning to its parent session only.
	/// </summary>
	public interface ISessionLink : ILink
	{
		/// <summary>
		/// Gets the session.
		/// </summary>
		ISession Session { get; }
	}
}
