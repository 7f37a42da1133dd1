/*
 * Contract for reading, exporting, creating, deleting, transferring and clearing assessments. The
 * two CSV exports return raw text, and delete and clear return a bool.
 */
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
	public interface IAssessmentApi
	{
		Task<AssessmentModel> GetAssessmentAsync( string assessmentId );
		/// <summary>
		/// Responses come wrapped for lookup by email or ObsaDex ID.
		/// </summary>
		Task<AssessmentResponses> GetAssessmentResponsesAsync( string assessmentId );
		Task<AnalyticsReportResponse> GetAnalyticsReportAsync( string id );
		Task<string> GetAssessmentDetailsCsvAsync( string id );
		Task<string> GetAssessmentAnalyticsCsvAsync( string id );
		/// <summary>
		/// Takes CreateAssessmentModel, not the CreateAssessmentRequest type, and returns the new
		/// id with edit and results links.
		/// </summary>
		Task<CreateAssessmentResponseModel> CreateAssessmentAsync( CreateAssessmentModel createAssessmentModel );
		Task<bool> DeleteAssessmentAsync( string assessmentId, bool keepAnalytics );
		Task TransferAssessmentOwnershipAsync( string assessmentId, string newOwnerObsaDexId );
		Task<bool> ClearAssessmentDataAsync( string assessmentId );
	}
}
