namespace WebProtocol
{
	// Base of every packet: requests derive from it too, as WebServerManagerInstance.RequestDelegate returns it.
	public class Response
	{
		public int code;
		public string message;
	}
}
