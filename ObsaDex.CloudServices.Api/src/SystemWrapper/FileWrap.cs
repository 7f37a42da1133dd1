/*
 * Implements IFile with synchronous File calls returned as finished tasks. OpenReadAsync therefore
 * throws at once on a bad path, and the caller disposes the stream it returns.
 */
using System.IO;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.SystemWrapper
{
	/// <summary>
	/// IFile over System.IO.File.
	/// </summary>
	public class FileWrap : IFile
	{
		public Task<bool> ExistsAsync(string path)
		{
			return Task.FromResult(File.Exists(path));
		}

		public Task<Stream> OpenReadAsync(string path)
		{
			return Task.FromResult<Stream>(File.OpenRead(path));
		}
	}
}
