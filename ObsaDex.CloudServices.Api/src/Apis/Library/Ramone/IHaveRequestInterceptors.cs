namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Represents an object that has request interceptors.
	/// </summary>
	public interface IHaveRequestInterceptors
	{
		/// <summary>
		/// Gets the interceptors.
		/// </summary>
		IRequestInterceptorSet RequestInterceptors { get; }
	}
}
