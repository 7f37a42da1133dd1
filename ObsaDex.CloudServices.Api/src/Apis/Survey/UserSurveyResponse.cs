/*
 * A plain data holder for one answered question, with the respondent's ids, email, language,
 * platform, product, download details and email-marketing opt-in. It has no behavior.
 */
namespace ObsaDex.CloudServices.Api.Apis.Survey
{
	using System;

	public class UserSurveyResponse
	{
		public string AnswerText { get; set; }

		public string QuestionText { get; set; }

		public string ClientId { get; set; }

		public string ObsaDexId { get; set; }

		public string Email { get; set; }

		public string Language { get; set; }

		public string Platform { get; set; }

		public string Product { get; set; }

		public DateTime DownloadDate { get; set; }

		public string DownloadSource { get; set; }

		public bool IsUserOptedInForEmailMarketing { get; set; }
	}
}
