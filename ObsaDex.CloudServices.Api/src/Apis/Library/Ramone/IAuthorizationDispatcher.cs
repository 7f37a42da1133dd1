namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Represents a collection of authorization handlers.
	/// </summary>
	public interface IAuthorizationDispatcher
	{
		/// <summary>
		/// Adds an authorization handler for the specified authorization scheme.
		/// </summary>
		/// <param name="authorizationScheme">The authorization scheme.</param>
		/// <param name="handler">The authorization handler.</param>
		void Add( string authorizationScheme, IAuthorizationHandler handler );

		/// <summary>
		/// Removes the authorization handler for the specified authorization scheme.
		/// </summary>
		/// <param name="authorizationScheme">The authorization scheme.</param>
		void Remove( string authorizationScheme );

		/// <summary>
		/// Gets the authorization handler the specified authorization scheme.
		/// </summary>
		/// <param name="authorizationScheme">The authorization scheme.</param>
		IAuthorizationHandler Get( string authorizationScheme );

		/// <summary>
		/// Clone this instance.
		/// </summary>
		IAuthorizationDispatcher Clone();
	}
}
