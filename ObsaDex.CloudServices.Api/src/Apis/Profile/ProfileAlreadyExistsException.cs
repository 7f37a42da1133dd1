/*
 * An exception with the three standard constructors, which pass the message and inner exception
 * straight to Exception; it adds no state of its own.
 */
namespace ObsaDex.CloudServices.Api.Apis.Profile
{
	using System;

	public class ProfileAlreadyExistsException : Exception
	{
		public ProfileAlreadyExistsException()
		{
		}

		public ProfileAlreadyExistsException(string message) : base(message)
		{
		}

		public ProfileAlreadyExistsException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
