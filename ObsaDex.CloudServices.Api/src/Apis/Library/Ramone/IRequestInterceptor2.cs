namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Represents a request "event dispatcher" for version 2.
	/// </summary>
	public interface IRequestInterceptor2 : IRequestInterceptor
	{
		/// <summary>
		/// Called when the method has been set.
		/// </summary>
		void MethodSet( RequestContext context );
	}
}
