namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Represents a request "event dispatcher" if you will. Represents some invariant "hook" into the "code" of a request.
	/// </summary>
	public interface IRequestInterceptor
	{
		/// <summary>
		/// Called when the headers are ready.
		/// </summary>
		void HeadersReady( RequestContext context );

		/// <summary>
		/// Called when the request data has been sent.
		/// </summary>
		void DataSent( RequestContext context );
	}
}
