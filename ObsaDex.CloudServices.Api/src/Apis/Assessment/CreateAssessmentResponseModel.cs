/*
 * Result of creating an assessment: its Id plus edit and results links as Uri values.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
	public class CreateAssessmentResponseModel
	{
		public Uri EditUrl { get; set; }
		public Uri ResultsUrl { get; set; }
		public string Id { get; set; }
	}
}
