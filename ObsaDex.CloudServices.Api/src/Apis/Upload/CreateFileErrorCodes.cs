/*
 * Fixed error code strings for creating a file: unauthorized, unknown shared storage id, or
 * storage limit exceeded.
 */
namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public static class CreateFileErrorCodes
	{
		public static readonly string CreateFileUnauthorized = "unauthorized";
		public static readonly string SharedStorageIdNotFound = "shared_storage_id_not_found";
		public static readonly string StorageLimitExceeded = "storage_limit_exceeded";
	}
}
