/*
 * Media lifecycle keyed by hash: create returns the new media, get reads it, complete sends a
 * request body, and delete removes it.
 */
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public interface IMediaApi
	{
		Task<BaseMediaDto> CreateAsync( CreateMediaRequest createMediaRequest );
		Task<BaseMediaDto> GetAsync( string hash );
		Task CompleteAsync( string hash, CompleteMediaRequest completeMediaRequest );
		Task DeleteAsync( string hash );
	}
}
