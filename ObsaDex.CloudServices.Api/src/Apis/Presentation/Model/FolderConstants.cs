namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	/// <summary>
	/// Being const, this can serve as a default parameter value, as in
	/// IFolderApi.CreateFolderAsync.
	/// </summary>
	public static class FolderConstants
	{
		//passing a null value for the parentFolderHash parameter means "root folder".
		public const string RootFolder = null;
	}
}
