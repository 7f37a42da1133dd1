/*
 * Thrown by ActivationKeyApi on a 406 response. The two response-taking constructors use the
 * status description as the message and store the response. StatusCode reads from Response, which
 * only those two constructors set.
 */
using System;
using System.Net;
using RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Activation
{
	public class UnacceptableKeyException : Exception
	{
		public UnacceptableKeyException()
		{
		}

		public UnacceptableKeyException( string message )
				: base( message )
		{
		}

		public UnacceptableKeyException( string message, Exception inner )
				: base( message, inner )
		{
		}

		public UnacceptableKeyException( IRestResponse response )
				: base( response.StatusDescription )
		{
			Response = response;
		}

		public UnacceptableKeyException( IRestResponse response, Exception inner )
				: base( response.StatusDescription, inner )
		{
			Response = response;
		}

		public HttpStatusCode StatusCode {
			get { return Response.StatusCode; }
		}

		public IRestResponse Response { get; private set; }
	}
}
