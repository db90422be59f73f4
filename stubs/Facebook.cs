// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in service that is not rebuilt: never logged in, and its
// Graph API answers FB.graphAnswer; only a test's own call may change either.
namespace Facebook.Unity
{
	public enum HttpMethod { GET, POST }

	public delegate void FacebookDelegate<T>(T result);

	public interface IGraphResult
	{
		string Error { get; }
		string RawResult { get; }
	}

	public static class FB
	{
		public static bool IsLoggedIn { get; set; }
		public static string graphAnswer = "{\"data\":[]}";

		class GraphResult : IGraphResult
		{
			public string Error { get; init; }
			public string RawResult { get; init; }
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
			=> callback(IsLoggedIn ? new GraphResult { RawResult = graphAnswer } : new GraphResult { Error = "not logged in" });
	}
}
