/*
 * Sign-in kind sent with registration, authorization and guest uploads.
 */
namespace WebProtocol
{
	public enum PlatformType
	{
		GuestPlay,
		GooglePlus,
	}
}
