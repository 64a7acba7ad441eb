/// <summary>
/// Server reply codes, where zero means success.
/// </summary>
public class WebServerManager
{
	public enum ERROR_CODE
	{
		OK = 0,
	}
}
