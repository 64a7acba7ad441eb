/*
 * Monster grades, in the order of Constants.MonsterScore.
 */
public enum MonsterGrade
{
	GENERAL = 0,
	ELITE = 1,
	DIRECTOR = 2,
	BOSS = 3
}
