namespace ObsaDex.CloudServices.Api.SystemWrapper
{
	/// <summary>
	/// The one stream call a chunk upload makes.
	/// </summary>
	public interface IReadOnlyStreamWrap
	{
		int Read(byte[] buffer, int offset, int count);
	}
}
