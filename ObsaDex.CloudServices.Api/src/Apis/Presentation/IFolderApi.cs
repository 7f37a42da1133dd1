/*
 * Creates folders or fetches the root folder for an ObsaDex ID; omitting parentFolderHash passes
 * null, which FolderConstants treats as root.
 */
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public interface IFolderApi
	{
		Task<FolderDto> CreateFolderAsync( string obsaDexId, string name, string parentFolderHash = FolderConstants.RootFolder );
		Task<FolderDto> GetRootFolderAsync( string obsaDexId );
	}
}
