/*
 * Holds an empty HellKeeper enemy subclass and MonsterHP, a widget that shows a monster's
 * localized name and a proportional HP bar. Each SetHPPercent call resizes the bar, turns the
 * widget on and restarts a one-second timer that turns it off again. So the bar stays visible only
 * while hits keep coming. The display name comes from GetMonsterName, which matches substrings of
 * the name passed in and looks up text by index through ScriptManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HellKeeper : EnemyObject
{
	
	// Use this for initialization
	void Start ()
	{
	
	}
}

public class MonsterHP : MonoBehaviour
{
	public UISprite spriteHPBar;
	public UILabel labelName;
	/// <summary>
	/// Full bar width, scaled by the HP fraction in SetHPPercent.
	/// </summary>
	private float kInitialLength = 139f;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// percent is treated as a fraction of the full bar. For example, 0.5 gives (int)(139 * 0.5) =
	/// 69, because the cast truncates 69.5. Values are not clamped, so 1.2 would give a bar 166
	/// wide.
	/// </summary>
	public void SetHPPercent(float percent, string name)
	{
		// Any name containing "Champion" gets the fixed bracketed tag string prepended to the
		// looked-up name. If the name matches no entry, the label shows only the tag or nothing at
		// all.
		labelName.text = name.Contains("Champion") ? "[5781f7]" + GetMonsterName(name) : GetMonsterName (name);
		// An exact zero hides the sprite object. Any other value, however small, keeps the sprite
		// shown at its truncated width, so 0.001 gives a visible bar of width 0.
		if(percent == 0)
		{
			spriteHPBar.gameObject.SetActive(false);
			spriteHPBar.width = 0;
		}
		else
		{
			spriteHPBar.gameObject.SetActive(true);
			spriteHPBar.width = (int)(kInitialLength * percent);
		}
		
		// The object must be active before StartCoroutine below, because Unity will not start a
		// coroutine on an inactive GameObject.
		this.gameObject.SetActive(true);
		
		// Stopping by name cancels the pending hide from an earlier call. Without this, a hit 0.9
		// s after the previous one would be hidden 0.1 s later instead of a full second later.
		this.StopCoroutine("TimeToHide");
		this.StartCoroutine("TimeToHide");
	}
	
	/// <summary>
	/// Hides the widget at once but leaves any running TimeToHide coroutine alone.
	/// </summary>
	void HideHpBar()
	{
		this.gameObject.SetActive(false);
	}
	
	IEnumerator TimeToHide()
	{
		yield return new WaitForSeconds(1.0f);
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The first substring match wins, so both order and exclusions matter. For example,
	/// "SkeletonA(Clone)" matches "SkeletonA" and gets index 33. Index values are not in
	/// declaration order: the Imp champions, 17 to 19, are tested before ImpA to ImpC, 14 to 16. A
	/// name that matches nothing yields an empty string.
	/// </summary>
	string GetMonsterName(string name)
	{
		if (name.Contains("Adramalrek")) {
			return ScriptManager.Instance.GetMonsterName (0);
		}else if (name.Contains("Asmotte")) {
			return ScriptManager.Instance.GetMonsterName (1);
		}else if (name.Contains("CovalA")) {
			return ScriptManager.Instance.GetMonsterName (2);
		}else if (name.Contains("CovalB")) {
			return ScriptManager.Instance.GetMonsterName (3);
		}else if (name.Contains("CovalChampionA")) {
			return ScriptManager.Instance.GetMonsterName (4);
		}else if (name.Contains("CovalChampionB")) {
			return ScriptManager.Instance.GetMonsterName (5);
		}else if (name.Contains("DemonMagicianA")) {
			return ScriptManager.Instance.GetMonsterName (6);
		}else if (name.Contains("DemonMagicianB")) {
			return ScriptManager.Instance.GetMonsterName (7);
		}else if (name.Contains("Furybear")) {
			return ScriptManager.Instance.GetMonsterName (8);
		}else if (name.Contains("HellBearA")) {
			return ScriptManager.Instance.GetMonsterName (9);
		}else if (name.Contains("HellBearB")) {
			return ScriptManager.Instance.GetMonsterName (10);
		}else if (name.Contains("HellBearChampionA")) {
			return ScriptManager.Instance.GetMonsterName (11);
		}else if (name.Contains("HellBearChampionB")) {
			return ScriptManager.Instance.GetMonsterName (12);
		}else if (name.Contains("HellKeeper")) {
			return ScriptManager.Instance.GetMonsterName (13);
		}else if (name.Contains("ImpChampionA")) {
			return ScriptManager.Instance.GetMonsterName (17);
		}else if (name.Contains("ImpChampionB")) {
			return ScriptManager.Instance.GetMonsterName (18);
		}else if (name.Contains("ImpChampionC")) {
			return ScriptManager.Instance.GetMonsterName (19);
		}else if (name.Contains("ImpA")) {
			return ScriptManager.Instance.GetMonsterName (14);
		}else if (name.Contains("ImpB")) {
			return ScriptManager.Instance.GetMonsterName (15);
		}else if (name.Contains("ImpC")) {
			return ScriptManager.Instance.GetMonsterName (16);
		}else if (name.Contains("Kerberos")) {
			return ScriptManager.Instance.GetMonsterName (20);
		}else if (name.Contains("Lilith")) {
			return ScriptManager.Instance.GetMonsterName (21);
		}else if (name.Contains("LivingScythe") && !name.Contains("LivingScytheA") && !name.Contains("LivingScytheChampionA")) {
			return ScriptManager.Instance.GetMonsterName (22);
		}else if (name.Contains("LivingSpear")) {
			return ScriptManager.Instance.GetMonsterName (23);
		}else if (name.Contains("LivingSword")) {
			return ScriptManager.Instance.GetMonsterName (24);
		}else if (name.Contains("Marbas")) {
			return ScriptManager.Instance.GetMonsterName (25);
		}else if (name.Contains("NagaA")) {
			return ScriptManager.Instance.GetMonsterName (26);
		}else if (name.Contains("NagaB")) {
			return ScriptManager.Instance.GetMonsterName (27);
		}else if (name.Contains("NagaChampionA")) {
			return ScriptManager.Instance.GetMonsterName (28);
		}else if (name.Contains("NagaChampionB")) {
			return ScriptManager.Instance.GetMonsterName (29);
		}else if (name.Contains("Nebiros") && !name.Contains("Nebiros_Event")) {
			return ScriptManager.Instance.GetMonsterName (30);
		}else if (name.Contains("NivasA")) {
			return ScriptManager.Instance.GetMonsterName (31);
		}else if (name.Contains("NivasB")) {
			return ScriptManager.Instance.GetMonsterName (32);
		}else if (name.Contains("SkeletonA")) {
			return ScriptManager.Instance.GetMonsterName (33);
		}else if (name.Contains("SkeletonB")) {
			return ScriptManager.Instance.GetMonsterName (34);
		}else if (name.Contains("SuffererA")) {
			return ScriptManager.Instance.GetMonsterName (35);
		}else if (name.Contains("SuffererB")) {
			return ScriptManager.Instance.GetMonsterName (36);
		}else if (name.Contains("SuffererChampionA")) {
			return ScriptManager.Instance.GetMonsterName (37);
		}else if (name.Contains("SuffererChampionB")) {
			return ScriptManager.Instance.GetMonsterName (38);
		}else if (name.Contains("Sytry")) {
			return ScriptManager.Instance.GetMonsterName (39);
		}else if (name.Contains("TroglodyteA")) {
			return ScriptManager.Instance.GetMonsterName (40);
		}else if (name.Contains("TroglodyteB")) {
			return ScriptManager.Instance.GetMonsterName (41);
		}else if (name.Contains("TroglodyteChampionA")) {
			return ScriptManager.Instance.GetMonsterName (42);
		}else if (name.Contains("TroglodyteChampionB")) {
			return ScriptManager.Instance.GetMonsterName (43);
		}else if (name.Contains("Imp_Event")) {
			return ScriptManager.Instance.GetMonsterName (44);
		}else if (name.Contains("DemonMagician_Event")) {
			return ScriptManager.Instance.GetMonsterName (45);
		}else if (name.Contains("Naga_Event")) {
			return ScriptManager.Instance.GetMonsterName (46);
		}else if (name.Contains("HellBear_Event")) {
			return ScriptManager.Instance.GetMonsterName (47);
		}else if (name.Contains("Nebiros_Event")) {
			return ScriptManager.Instance.GetMonsterName (48);
		}else if (name.Contains("FireDemonA")) {
			return ScriptManager.Instance.GetMonsterName (49);
		}else if (name.Contains("Leraje")) {
			return ScriptManager.Instance.GetMonsterName (50);
		}else if (name.Contains("FallenBishop")) {
			return ScriptManager.Instance.GetMonsterName (51);
		}else if (name.Contains("SworderA")) {
			return ScriptManager.Instance.GetMonsterName (52);
		}else if (name.Contains("SworderChampionA")) {
			return ScriptManager.Instance.GetMonsterName (53);
		}else if (name.Contains("LivingScytheA")) {
			return ScriptManager.Instance.GetMonsterName (54);
		}else if (name.Contains("LivingScytheChampionA")) {
			return ScriptManager.Instance.GetMonsterName (55);
		}else{
			return string.Empty;
		}
	}
}
