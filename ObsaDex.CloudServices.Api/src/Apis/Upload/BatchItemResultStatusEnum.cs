namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	/// <summary>
	/// How one item of a batch query fared.
	/// </summary>
	public enum BatchItemResultStatusEnum
	{
		Ok,
		NotFound
	}
}
