using System;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Represents an object that manages all object serializer formater instances.
	/// </summary>
	public interface IObjectSerializerFormaterManager
	{
		/// <summary>
		/// Adds the formater.
		/// </summary>
		void AddFormater( Type t, IObjectSerializerFormater converter );

		/// <summary>
		/// Adds the formater.
		/// </summary>
		void AddFormater<T>( IObjectSerializerFormater converter );

		/// <summary>
		/// Adds a type converter to the binding.
		/// </summary>
		void AddFormater<T>( Func<T, string> formater );

		/// <summary>
		/// Gets the formater.
		/// </summary>
		IObjectSerializerFormater GetFormater( Type t );

		/// <summary>
		/// Clone this instance.
		/// </summary>
		IObjectSerializerFormaterManager Clone();
	}
}
