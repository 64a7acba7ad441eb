/*
 * The status of the opponent in a multiplayer game; only stored and returned.
 */
public enum EnemyPlayerStatus
{
}
