/*
 * An exception with the three standard constructors; SurveyApi throws it for rejected or
 * unexpected survey responses.
 */
namespace ObsaDex.CloudServices.Api.Apis.Survey
{
	using System;

	public class SurveyApiException : Exception
	{
		public SurveyApiException()
		{
		}

		public SurveyApiException(string message) : base(message)
		{
		}

		public SurveyApiException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
