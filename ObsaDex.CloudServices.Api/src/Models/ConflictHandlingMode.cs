namespace ObsaDex.CloudServices.Api.Models
{
	/// <summary>
	/// What the storage service does with a file that is completed again.
	/// </summary>
	public enum ConflictHandlingMode
	{
		ForceReUpload
	}
}
