/*
 * Job states in declared order, with NotSet as the zero default.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
	public enum JobStatus
	{
		NotSet,
		Queued,
		Accepted,
		Provisioned,
		PublishCompleted,
		ThumbnailRequested,
		Completed,
		Failed,
		Deferred
	}
}
