/*
 * The stage difficulty. The dungeon names are the same three keys of the per-difficulty tables
 * in GameInformationStorage, which the difficulty is cast to.
 */
public enum DungeonType
{
	Easy = 0,
	Normal = 1,
	Hard = 2,
	SKULL_MOUNTAIN = 0,
	ROCK_OF_REALITY = 1,
	MOON_HILL = 2
}
