/*
 * Models one assessment question with its answer list and optional correct-answer index, and gives
 * value equality through IEquatable.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
	public class AssessmentQuestion : System.IEquatable<AssessmentQuestion>
	{
		/// <summary>
		/// Limit checked by IsOverMaxNumberAnswers: 16 answers pass, 17 do not.
		/// </summary>
		private const int _maxAnswerCount = 16;
		public int Id { get; set; }

		[JsonConverter( typeof( StringEnumConverter ) )]
		public QuestionType Type { get; set; }
		public int ElapsedTimeMilliseconds { get; set; }
		public string Text { get; set; }

		public List<AssessmentAnswer> Answers {
			get;
			set;
		}
		public int? CorrectAnswerIndex { get; set; }

		public bool IsDeleted { get; set; }
		/// <summary>
		/// Reads Answers.Count, so it throws if Answers was set to null; the constructor starts
		/// with an empty list.
		/// </summary>
		public bool IsOverMaxNumberAnswers => Answers.Count > _maxAnswerCount;

		public string CorrectAnswerIndexBitShifted {
			get {
				if( !HasChoices() ) return string.Empty;
				// Empty string for questions without choices, "0" when no index is set, else the
				// index as a one-bit mask: index 2 gives "4". C# masks the shift count to five
				// bits, so index 32 gives "1".
				return CorrectAnswerIndex == null ? "0" : ( 1 << CorrectAnswerIndex ).ToString();

			}
		}

		public bool HasChoices()
		{
			return Type == QuestionType.MultipleChoice || Type == QuestionType.TrueFalse;
		}

		public AssessmentQuestion()
		{
			Answers = new List<AssessmentAnswer>();
		}

		/// <summary>
		/// Answers are compared by text in order, so the same answers reordered make the questions unequal.
		/// Answers must be non-null on both sides.
		/// </summary>
		public bool Equals( AssessmentQuestion other )
		{
			if( other == null ) return false;
			if( ReferenceEquals( this, other ) ) return true;
			return Id == other.Id
				&& Type == other.Type
				&& ElapsedTimeMilliseconds == other.ElapsedTimeMilliseconds
				&& string.Equals( Text, other.Text )
				&& Answers.Select( a => a?.AnswerText ).SequenceEqual( other.Answers.Select( a => a?.AnswerText ) )
				&& CorrectAnswerIndex == other.CorrectAnswerIndex
				&& IsDeleted.Equals( other.IsDeleted );
		}
	}
}
