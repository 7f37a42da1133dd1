using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Represents an ordered set of request interceptors.
	/// </summary>
	public interface IRequestInterceptorSet : IEnumerable<KeyValuePair<string, IRequestInterceptor>>
	{
		/// <summary>
		/// Adds the specified interceptor with a default name.
		/// </summary>
		/// <param name="interceptor">The interceptor.</param>
		void Add( IRequestInterceptor interceptor );

		/// <summary>
		/// Adds an interceptor to the set.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="interceptor">The interceptor.</param>
		void Add( string name, IRequestInterceptor interceptor );

		/// <summary>
		/// Finds an interceptor by the specified name.
		/// </summary>
		/// <param name="name">The name.</param>
		IRequestInterceptor Find( string name );

		/// <summary>
		/// Removes an interceptor by the specified name.
		/// </summary>
		/// <param name="name">The name.</param>
		void Remove( string name );

		/// <summary>
		/// Removes interceptors by the specifie type.
		/// </summary>
		void Remove( System.Type type );

		/// <summary>
		/// Clones this instance.
		/// </summary>
		IRequestInterceptorSet Clone();
	}
}
