/*
 * Wraps grade response models and picks out their instances by email or ObsaDex ID. A model is
 * chosen by its first instance only, and then all of its instances are returned.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
	public class AssessmentResponses
	{
		/// <summary>
		/// The caller's list is kept by reference, so later changes to it show up in every query.
		/// </summary>
		private readonly List<AssessmentGradeResponseModel> _assessmentResponses;

		public AssessmentResponses( List<AssessmentGradeResponseModel> assessmentResponses )
		{
			_assessmentResponses = assessmentResponses;
		}

		public List<AssessmentInstance> GetResponsesByEmail( string email )
		{
			// == is a case-sensitive ordinal match; models with no instances are skipped, which
			// also keeps First from throwing.
			return _assessmentResponses
					.Where( a => a.Instances.Any() && a.Instances.First().Email == email )
					.SelectMany( a => a.Instances ).ToList();
		}

		/// <summary>
		/// Matches the same way as GetResponsesByEmail, using the ObsaDex ID.
		/// </summary>
		public List<AssessmentInstance> GetResponsesByObsaDexId( string tscId )
		{
			return _assessmentResponses
					.Where( a => a.Instances.Any() && a.Instances.First().ObsaDexId == tscId )
					.SelectMany( a => a.Instances ).ToList();
		}

		public IEnumerable<string> GetIdentifiers()
		{
			return _assessmentResponses
				.Select( assessmentGradeResponseModel => assessmentGradeResponseModel.Identifier )
				.ToList();
		}
	}
}
