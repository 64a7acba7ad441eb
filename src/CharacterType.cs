/*
 * The two heroes; the values are the keys of the per-hero tables and resource names.
 */
public enum CharacterType
{
	AMOS = 0,
	ANDRA = 1
}
