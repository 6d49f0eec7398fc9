/*
 * Requests GetServiceData dispatches on; values count from zero, Ping being 0.
 */
namespace AnswerCloudKnownObjects.enums
{
	public enum RequestType
	{
		Ping,
		InitClassifier,
		SkepticClassify,
		Statistics,
		ValidateWord,
		WordsStatistics
	}
}
