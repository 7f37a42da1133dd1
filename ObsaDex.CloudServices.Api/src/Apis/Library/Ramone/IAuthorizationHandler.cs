namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Represents a handler for an authorization request.
	/// </summary>
	public interface IAuthorizationHandler
	{
		/// <summary>
		/// Returns true iff an appropriate authorization header was added.
		/// </summary>
		bool HandleAuthorizationRequest( AuthorizationContext context );
	}
}
