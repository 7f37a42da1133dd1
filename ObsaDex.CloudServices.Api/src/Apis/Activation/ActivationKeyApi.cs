/*
 * Client for the key endpoints, passing "/v/1" and the token provider to BaseApi. Every public
 * method builds a RestRequest through a private helper that rejects blank IDs or keys. It sends
 * the request with AuthenticateAndExecuteTaskAsync, then passes the response to
 * HandleErrorResponses before reading any body. Only 200 and 404 come back normally; every other
 * status throws, so a 404 returns instead of raising.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Activation
{
	public class ActivationKeyApi : BaseApi, IActivationKeyApi
	{
		public ActivationKeyApi( IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config ) : base( accessTokenProvider, config, "/v/1" )
		{
		}

		/// <summary>
		/// Sends POST to key/{ObsaDexId}/{Key} with no body, so both values travel only in the
		/// path.
		/// </summary>
		public async Task AddKeyAsync( string obsaDexId, string key )
		{
			var request = GetKeyActionRequest( obsaDexId, key, Method.POST );
			var response = await RestClient.AuthenticateAndExecuteTaskAsync( request, _accessTokenProvider ).ConfigureAwait( false );
			HandleErrorResponses( response );
		}

		public async Task DeleteKeyAsync( string obsaDexId, string key )
		{
			var request = GetKeyActionRequest( obsaDexId, key, Method.DELETE );
			var response = await RestClient.AuthenticateAndExecuteTaskAsync( request, _accessTokenProvider ).ConfigureAwait( false );
			HandleErrorResponses( response );
		}

		public async Task<UserKeys> GetKeysAsync( string obsaDexId )
		{
			var request = GetKeyByObsaDexIdRequest( obsaDexId );
			var response = await RestClient.AuthenticateAndExecuteTaskAsync( request, _accessTokenProvider ).ConfigureAwait( false );
			HandleErrorResponses( response );
			// Parsing runs only after the status check; a null or empty body yields an empty
			// UserKeys.
			return KeysFromResponseContent( response.Content() );
		}

		public async Task<KeyItem> GetKeyInfoAsync( string obsaDexId, string key )
		{
			var request = GetKeyActionRequest( obsaDexId, key, Method.GET );
			var response = await RestClient.AuthenticateAndExecuteTaskAsync( request, _accessTokenProvider ).ConfigureAwait( false );
			HandleErrorResponses( response );
			return JsonConvert.DeserializeObject<KeyItem>( response.Content() );
		}

		/// <summary>
		/// Both values are checked before the request is built: null, empty or whitespace throws
		/// ArgumentException. They then fill the key/{ObsaDexId}/{Key} path.
		/// </summary>
		private static RestRequest GetKeyActionRequest( string obsaDexId, string key, Method method )
		{
			if( string.IsNullOrWhiteSpace( obsaDexId ) )
			{
				throw new ArgumentException( "ObsaDex ID cannot be null or empty", nameof( obsaDexId ) );
			}

			if( string.IsNullOrWhiteSpace( key ) )
			{
				throw new ArgumentException( "Software key cannot be null or empty", nameof( key ) );
			}

			var request = new RestRequest {
				Resource = "key/{ObsaDexId}/{Key}",
				Method = method,
				RequestFormat = DataFormat.Json
			};
			request.AddUrlSegment( "ObsaDexId", obsaDexId );
			request.AddUrlSegment( "Key", key );
			return request;
		}

		private static RestRequest GetKeyByObsaDexIdRequest( string obsaDexId )
		{
			if( string.IsNullOrWhiteSpace( obsaDexId ) )
			{
				throw new ArgumentException( "ObsaDex ID cannot be null or empty", nameof( obsaDexId ) );
			}

			var request = new RestRequest {
				Resource = "key/{ObsaDexId}",
				Method = Method.GET,
				RequestFormat = DataFormat.Json
			};
			request.AddUrlSegment( "ObsaDexId", obsaDexId );
			return request;
		}

		private static UserKeys KeysFromResponseContent( string responseContent )
		{
			var userKeys = new UserKeys();
			if( string.IsNullOrEmpty( responseContent ) )
			{
				return userKeys;
			}
			// JObject.Parse throws on malformed text or on JSON that is not an object, such as an
			// array.
			var jsonMap = JObject.Parse( responseContent );
			if( jsonMap == null )
			{
				throw new ActivationKeyApiException( $"Unable to parse response content: {responseContent}" );
			}
			// Each property is one key: {"K1": {...}} gives one ProductKey whose Key is K1 and
			// whose KeyItem comes from re-serializing the value and deserializing it.
			foreach( var productKey in jsonMap )
			{
				userKeys.Add( new ProductKey {
					Key = productKey.Key,
					KeyItem = JsonConvert.DeserializeObject<KeyItem>( productKey.Value.ToString() )
				} );
			}
			return userKeys;
		}

		private static void HandleErrorResponses( IRestResponse response )
		{
			// Maps the status to an outcome; callers rely on it throwing for anything but 200 or
			// 404 before they touch the body.
			switch( response.StatusCode )
			{
				// 403 throws ActivationKeyApiException carrying the ToErrorString text of the
				// response.
				case HttpStatusCode.Forbidden:
					throw new ActivationKeyApiException( response.ToErrorString() );
				// 406 throws UnacceptableKeyException, which keeps the whole response for callers.
				case HttpStatusCode.NotAcceptable:
					throw new UnacceptableKeyException( response );
				// 200 and 404 both pass, so GetKeyInfoAsync then deserializes whatever body a 404
				// carried.
				case HttpStatusCode.OK:
				case HttpStatusCode.NotFound:
					break;
				// Any other code, such as 201, 204 or 500, throws
				// UnexpectedServerResponseException.
				default:
					throw new UnexpectedServerResponseException( "Unexpected HttpStatusCode", response );
			}
		}
	}
}
