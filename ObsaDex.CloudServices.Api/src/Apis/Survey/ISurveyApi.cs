namespace ObsaDex.CloudServices.Api.Apis.Survey
{
	using System.Threading.Tasks;

	/// <summary>
	/// Reads a user's answers to a survey about a product.
	/// </summary>
	public interface ISurveyApi
	{
		Task<UserSurveyResponses> GetSurveyResponsesAsync(string product, string obsaDexId, string surveyId);
	}
}
