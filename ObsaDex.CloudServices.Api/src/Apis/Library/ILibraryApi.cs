/*
 * Contract for the library service: destinations, putting files, publish listings and details, and
 * jobs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace ObsaDex.CloudServices.Api.Apis.Library
{
	public interface ILibraryApi
	{
		/// <summary>
		/// Unsigned, so it cannot be negative.
		/// </summary>
		uint AssetScaleFactor { get; set; }
		Task<bool> RemoveDestinationAsync( string destinationId );
		/// <summary>
		/// Overloads filter by required actions, by destination types, or by both. Calling with no
		/// arguments binds to this parameterless overload, not to either params overload.
		/// </summary>
		Task<List<Destination>> GetUserDestinationsAsync();
		Task<List<Destination>> GetUserDestinationsAsync( params DestinationAction[] requiredSupportedActions );
		Task<List<Destination>> GetUserDestinationsAsync( params DestinationType[] destinationTypes );
		Task<List<Destination>> GetUserDestinationsAsync( IEnumerable<DestinationAction> requiredSupportedActions, IEnumerable<DestinationType> destinationTypes );
		Task<PutFileResponse> PutFileInDestinationAsync( PutFileRequest request );
		/// <summary>
		/// Listing overloads add a folder, a pagination option, or both.
		/// </summary>
		Task<PublishListing> ListPublishesAsync( string destinationId );
		Task<PublishListing> ListPublishesAsync( string destinationId, LibraryApiPaginationOption pagination );
		Task<PublishListing> ListPublishesAsync( string destinationId, string folder );
		Task<PublishListing> ListPublishesAsync( string destinationId, string folder, LibraryApiPaginationOption pagination );
		Task<PublishDetail> GetPublishAsync( string destinationId, string publishId );
		Task<Job> GetJobAsync( string jobId );
	}
}
