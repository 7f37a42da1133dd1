/*
 * Pairs a survey id with the list of its responses; it holds no logic.
 */
namespace ObsaDex.CloudServices.Api.Apis.Survey
{
	using System.Collections.Generic;

	public class UserSurveyResponses
	{
		public string SurveyId { get; set; }

		public List<UserSurveyResponse> SurveyResponses { get; set; }
	}
}
