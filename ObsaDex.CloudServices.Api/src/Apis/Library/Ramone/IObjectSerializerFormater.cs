namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Represents an object that can format any object into a string.
	/// </summary>
	public interface IObjectSerializerFormater
	{
		/// <summary>
		/// Formats the specified source.
		/// </summary>
		string Format( object src );
	}
}
