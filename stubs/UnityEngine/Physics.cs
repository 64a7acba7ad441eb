// Stand-in for UnityEngine's Physics, RaycastHit and Collider: the blank scene has no colliders,
// so a ray hits nothing.
namespace UnityEngine
{
	public class Collider : Component
	{
	}

	public struct RaycastHit
	{
		public Collider collider { get; }
		public Vector3 point { get; }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = default(RaycastHit);
			return false;
		}
	}
}
