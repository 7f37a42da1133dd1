using System.IO;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.SystemWrapper
{
	/// <summary>
	/// The file system calls the uploads make, so a caller can hand in its own.
	/// </summary>
	public interface IFile
	{
		Task<bool> ExistsAsync(string path);

		Task<Stream> OpenReadAsync(string path);
	}
}
