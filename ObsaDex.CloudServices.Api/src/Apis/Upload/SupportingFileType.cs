/*
 * String values naming the kinds of supporting file: thumbnail, XMP or encoded media.
 */
namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public static class SupportingFileType
	{
		public static readonly string Thumbnail = "thumbnail";
		public static readonly string Xmp = "xmp";
		public static readonly string EncodedMedia = "encodedMedia";
	}
}
