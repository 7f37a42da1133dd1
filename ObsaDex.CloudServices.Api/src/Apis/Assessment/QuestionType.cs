/*
 * Question kinds; only MultipleChoice and TrueFalse count as having choices.
 */
namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
	public enum QuestionType
	{
		FillInTheBlank,
		ShortAnswer,
		MultipleChoice,
		TrueFalse
	}
}
