using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Represents an object that has parameters.
	/// </summary>
	public interface IParameters
	{
		/// <summary>
		/// Gets the parameters.
		/// </summary>
		Dictionary<string, string> Parameters { get; }
	}
}
