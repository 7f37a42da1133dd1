/*
 * Thrown by GroupApi on a 409. It derives from Exception directly, so a handler that catches
 * PresentApiException does not catch it.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public class UserAlreadyInGroupException : Exception
	{
		public UserAlreadyInGroupException()
		{
		}

		public UserAlreadyInGroupException(string message) : base(message)
		{
		}

		public UserAlreadyInGroupException(string message, Exception inner): base(message,inner)
		{
		}
	}
}
