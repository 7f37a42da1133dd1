/*
 * Settings for a new upload: the file name is required, while the parent id and supporting file
 * type are set only through the second constructor.
 */
namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public class NewUploadDetails
	{
		/// <summary>
		/// With this constructor the parent id and supporting file type stay null.
		/// </summary>
		public NewUploadDetails(string fileName)
		{
			FileName = fileName;
		}

		public NewUploadDetails(string fileName, string parentId, string supportingFileType)
			: this(fileName)
		{
			ParentId = parentId;
			SupportingFileType = supportingFileType;
		}

		public string FileName { get; private set; }
		public IMultiplexingHint MultiplexingHint { get; set; }
		public string SharedStorageId { get; set; }
		public string ParentId { get; private set; }
		public string SupportingFileType { get; private set; }
		public bool ShouldGenerateAssessment { get; set; }
	}
}
