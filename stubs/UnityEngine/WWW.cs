// Stand-in for UnityEngine's WWW and WWWForm: nothing is sent; a request is done at once, with a
// "no network" error and empty text.
using System.Collections.Generic;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly Dictionary<string, string> fields = new Dictionary<string, string>();

		public void AddField(string fieldName, string value)
		{
			fields[fieldName] = value;
		}
	}

	public class WWW
	{
		public WWW(string url, WWWForm form)
		{
		}

		public bool isDone { get { return true; } }
		public string error { get { return "no network"; } }
		public string text { get { return ""; } }
	}
}
