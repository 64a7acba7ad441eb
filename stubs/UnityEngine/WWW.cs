// Stand-in for UnityEngine's WWW and WWWForm: nothing is sent; a request is done at once (a yield on it
// waits one frame) with empty text.
namespace UnityEngine
{
	public class WWWForm
	{
		public void AddField(string fieldName, string value)
		{
		}
	}

	public class WWW
	{
		public WWW(string url, WWWForm form)
		{
		}

		public string text { get { return ""; } }
	}
}
