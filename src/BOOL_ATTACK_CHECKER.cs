/*
 * Per timing step of a monster attack: which of its actions may still fire. Reset makes all of
 * them ready again when a new attack starts.
 */
public class BOOL_ATTACK_CHECKER
{
	public bool bReadyToMove = false;
	public bool bReadyToPlayEffect = false;
	public bool bReadyToPlaySound = false;
	public bool bReadyToShootFireball = false;
	public bool bReadyToHit = false;

	public void Reset()
	{
		bReadyToMove = true;
		bReadyToPlayEffect = true;
		bReadyToPlaySound = true;
		bReadyToShootFireball = true;
		bReadyToHit = true;
	}
}
