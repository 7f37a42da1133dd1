namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
	/// <summary>
	/// Named only in the Ramone interfaces' signatures.
	/// </summary>
	public class WriterContext
	{
	}
}
