/*
 * Decides which highlight markers the menu shows, and plays one-off menu effects.
 * PushDataToUIEffect must run first, because every check reads the game-information object, the
 * character and the owned-count and price dictionaries it stores. SetEffectSettingBtn finds the
 * best owned weapon and angel, scans upward for the highest tier the player's currency can buy,
 * and lights the matching tab marker plus eff_Setting. The CheckUserConfirm methods run as the
 * player views an item; once the buyable item is reached they turn that tab's marker off and set a
 * flag that keeps it off until ResetUIEffect. The dungeon methods light arrows and dungeon markers
 * from the clear index, and the rest toggle or spawn effect objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEffect : MonoBehaviour
{

    private static UIEffect _sharedInstance;

    // Setting Tab Effect List
    public GameObject
        eff_Setting,
        eff_Mission,
        eff_EquipTab,
        eff_AngelTab,
        eff_SkillTab,
        eff_PotionTab,
        eff_NextItem,
        eff_MissionClear;
    /// <summary>
    /// SetPotionEffect indexes this as (potion index − 1) / 2, so it needs five entries for odd
    /// potion indices 1 to 9; DeactivePotionEffect walks all of them.
    /// </summary>
    public List<GameObject> potionEffList;
    /// <summary>
    /// Owned weapon counts keyed by tier 0 to 9. SetEffectEquipBtn reads every key from 9 down, so
    /// a missing key throws KeyNotFoundException, and a value above zero counts as owned.
    /// </summary>
    private Dictionary<int, int> _amosWeaponDict;
    private Dictionary<int, int> _andraWeaponDict;
    /// <summary>
    /// Owned angel counts, keyed and read the same way as the weapon dictionaries.
    /// </summary>
    private Dictionary<int, int> _angelDict;
    /// <summary>
    /// Skill levels keyed 0 to 5; every scan treats a value of 10 as not buyable.
    /// </summary>
    private Dictionary<int, int> _skillDict;
    /// <summary>
    /// Potion entries keyed 0 to 9; a value of 10 excludes that potion from the scans.
    /// </summary>
    private Dictionary<int, int> _potionDict;

    /// <summary>
    /// Tier prices shared by both characters' weapons; tiers 1 to 4 are compared with black soul
    /// and 5 to 9 with red soul.
    /// </summary>
    private Dictionary<int, int> _weaponPriceDict;
    private Dictionary<int, int> _angelPriceDict;
    /// <summary>
    /// Potion prices: even keys are compared with gold, odd keys with red soul.
    /// </summary>
    private Dictionary<int, int> _potionPriceDict;

    /// <summary>
    /// Highest owned tier found by the last scan. Starts at 1 and stays unchanged when no tier has
    /// a positive count; tier 9 is treated as the top and never lights a marker.
    /// </summary>
    private int amosBestWeapon = 1;
    private int andraBestWeapon = 1;
    private int bestAngel = 1;

    /// <summary>
    /// Highest affordable tier or index from the last scan. These are never reset, so when nothing
    /// is affordable the previous value remains (0 at start).
    /// </summary>
    private int buyableAmosWeapon;
    private int buyableAndraWeapon;
    private int buyableAngel;
    private int buyableAmosSkill;
    private int buyableAndraSkill;
    private int buyablePotion;

    /// <summary>
    /// Set once the player has viewed the buyable item of that category. While true, the matching
    /// tab marker is not relit; ResetUIEffect clears all six.
    /// </summary>
    private bool isCheckUserAmosEquipEffect;
    private bool isCheckUserAndraEquipEffect;
    private bool isCheckUserAngelEffect;
    private bool isCheckUserAmosSkillEffect;
    private bool isCheckUserAndraSkillEffect;
    private bool isCheckUserPotionEffect;


    #region Tutorial Variables

    // Select Stage Tab Effect List
    public GameObject eff_StageTab;
    /// <summary>
    /// Navigation and dungeon markers that SetEffectDungeon and SetSelectDungeonEffect set from the
    /// clear index.
    /// </summary>
    public GameObject eff_BackArrow;
    public GameObject eff_NextArrow;
    public GameObject eff_BackDungeon;
    public GameObject eff_CurrentDungeon;
    public GameObject eff_NextDungeon;

    #endregion

    public GameObject eff_EnchantLight;

    private GameInformationStorage _gis;
    private CharacterInformation _characterInfo;

    private void Awake()
    {
        _sharedInstance = this;
    }

    private void Start()
    {
        // Runs on every start, so the isFirstUser value read in SetEffectStageTab is the one
        // written here.
        PlayerPrefs.SetString("isFirstUser", string.Empty);
    }

    /// <summary>
    /// Must be called before any check method, since they all dereference these fields. It stores
    /// the caller's references, so later changes to those dictionaries are seen by the next scan.
    /// </summary>
    public void PushDataToUIEffect(CharacterInformation characterInformation, GameInformationStorage gis,
                                    Dictionary<int, int> amosWeaponDictionary,
                                    Dictionary<int, int> andraWeaponDictionary,
                                    Dictionary<int, int> angelDictionary, Dictionary<int, int> skillDictionary,
                                    Dictionary<int, int> potionDictionary,
                                    Dictionary<int, int> weaponPriceDictionary,
                                    Dictionary<int, int> angelPriceDictionary,
                                    Dictionary<int, int> potionPriceDictionary)
    {
        _characterInfo = characterInformation;
        _gis = gis;
        _amosWeaponDict = amosWeaponDictionary;
        _andraWeaponDict = andraWeaponDictionary;
        _angelDict = angelDictionary;
        _skillDict = skillDictionary;
        _potionDict = potionDictionary;
        _weaponPriceDict = weaponPriceDictionary;
        _angelPriceDict = angelPriceDictionary;
        _potionPriceDict = potionPriceDictionary;
    }


    #region Effect

    public static UIEffect GetSharedInstance()
    {
        return _sharedInstance;
    }

    /// <summary>
    /// Clears the six confirm flags so the next SetEffectSettingBtn can relight markers the player
    /// already acknowledged; the effect objects themselves are not touched.
    /// </summary>
    public void ResetUIEffect()
    {
        isCheckUserAmosEquipEffect = false;
        isCheckUserAndraEquipEffect = false;
        isCheckUserAngelEffect = false;
        isCheckUserAmosSkillEffect = false;
        isCheckUserAndraSkillEffect = false;
        isCheckUserPotionEffect = false;
    }

    /// <summary>
    /// Runs the four category checks in order and only ever turns markers on; turning them off is
    /// left to the CheckUserConfirm methods. Equipment runs before angels, so bestAngel is still
    /// stale during the first SetBuyableItems pass, and only the second pass from SetEffectAngelBtn
    /// uses the fresh value.
    /// </summary>
    public void SetEffectSettingBtn(List<int> listSkillPrice)
    {
        #region Check Equipment Items

        SetEffectEquipBtn();

        #endregion

        #region Check Angel Item

        SetEffectAngelBtn();

        #endregion

        #region Check Skill Items

        SetEffectSkillButtons(listSkillPrice);

        #endregion

        #region Check Potion Items

        SetEffectPotionButtons();

        #endregion
    }

    /// <summary>
    /// For each of the three categories, walks tiers from best owned plus one up to 9 and keeps the
    /// last tier whose price is strictly below the currency value XORed with Constants.davinci.
    /// Example: amosBestWeapon 3, black soul 500, tier 4 priced 400 and red soul 0 gives
    /// buyableAmosWeapon 4. A currency value equal to the price does not count, and with no tier
    /// affordable the pass leaves 0.
    /// </summary>
    public void SetBuyableItems()
    {
        buyableAmosWeapon = buyableAndraWeapon = buyableAngel = 0;

        // Tier 9 is the top, so there is nothing above it to scan.
        if (amosBestWeapon != 9)
        {
            for (int i = amosBestWeapon + 1; i < 10; i++)
            {
                // Tiers below 5 cost black soul; 5 and above cost red soul.
                if (i < 5)
                {
                    if ((_gis.GetBlackSoul() ^ Constants.davinci) > _weaponPriceDict[i])
                    {
                        buyableAmosWeapon = i;
                    }
                }
                else if (i >= 5)
                {
                    if ((_gis.GetRedSoul() ^ Constants.davinci) > _weaponPriceDict[i])
                    {
                        buyableAmosWeapon = i;
                    }
                }
            }
        }


        if (andraBestWeapon != 9)
        {
            for (int i = andraBestWeapon + 1; i < 10; i++)
            {
                if (i < 5)
                {
                    if ((_gis.GetBlackSoul() ^ Constants.davinci) > _weaponPriceDict[i])
                    {
                        buyableAndraWeapon = i;
                    }
                }
                else if (i >= 5)
                {
                    if ((_gis.GetRedSoul() ^ Constants.davinci) > _weaponPriceDict[i])
                    {
                        buyableAndraWeapon = i;
                    }
                }
            }
        }

        if (bestAngel != 9)
        {
            for (int i = bestAngel + 1; i < 10; i++)
            {
                if (i < 5)
                {
                    if ((_gis.GetBlackSoul() ^ Constants.davinci) > _angelPriceDict[i])
                    {
                        buyableAngel = i;
                    }
                }
                else if (i >= 5)
                {
                    if ((_gis.GetRedSoul() ^ Constants.davinci) > _angelPriceDict[i])
                    {
                        buyableAngel = i;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans down from tier 9 and stops at the first positive count, so the best weapon is the
    /// highest tier owned.
    /// </summary>
    private void SetEffectEquipBtn()
    {

        for (int i = 9; i >= 0; i--)
        {
            if (_amosWeaponDict[i] > 0)
            {
                amosBestWeapon = i;
                break;
            }
        }

        for (int i = 9; i >= 0; i--)
        {
            if (_andraWeaponDict[i] > 0)
            {
                andraBestWeapon = i;
                break;
            }
        }

        SetBuyableItems();

        // Only the active character's weapons decide the marker; a character type other than AMOS
        // or ANDRA lights nothing.
        switch (_gis.GetCurrentCharacterType())
        {
            case CharacterType.AMOS:
                // Lit only when not yet confirmed, not at the top tier, and a strictly higher tier
                // is affordable. For example, best 3 with buyable 4 lights it, while buyable left
                // at 0 from an earlier scan does not.
                if (!isCheckUserAmosEquipEffect && amosBestWeapon != 9 && amosBestWeapon < buyableAmosWeapon)
                {
                    eff_EquipTab.SetActive(true);
                    eff_Setting.SetActive(true);
                }

                break;
            case CharacterType.ANDRA:
                if (!isCheckUserAndraEquipEffect && andraBestWeapon != 9 && andraBestWeapon < buyableAndraWeapon)
                {
                    eff_EquipTab.SetActive(true);
                    eff_Setting.SetActive(true);
                }

                break;
        }
    }

    /// <summary>
    /// Same downward scan as for weapons, followed by a full SetBuyableItems pass that now sees the
    /// updated bestAngel.
    /// </summary>
    private void SetEffectAngelBtn()
    {
        for (int i = 9; i >= 0; i--)
        {
            if (_angelDict[i] > 0)
            {
                bestAngel = i;
                break;
            }
        }

        SetBuyableItems();

        if (!isCheckUserAngelEffect && bestAngel != 9 && bestAngel < buyableAngel)
        {
            eff_AngelTab.SetActive(true);
            eff_Setting.SetActive(true);
        }
    }

    /// <summary>
    /// Checks the active character's three skills (indices 0 to 2 for ANDRA, 3 to 5 for AMOS), so
    /// listSkillPrice needs at least six entries. A skill is a candidate when black soul strictly
    /// exceeds its price and its level is not 10; any candidate lights the skill tab and
    /// eff_Setting.
    /// </summary>
    public void SetEffectSkillButtons(List<int> listSkillPrice)
    {
        bool isBuyable = false;

        switch (_gis.GetCurrentCharacterType())
        {
            case CharacterType.ANDRA:
                for (int i = 0; i < 3; i++)
                {
                    if ((_gis.GetBlackSoul() ^ Constants.davinci) > listSkillPrice[i] && _skillDict[i] != 10)
                    {
                        buyableAndraSkill = i;
                        isBuyable = true;
                    }
                }

                if (!isCheckUserAndraSkillEffect && isBuyable)
                {
                    eff_SkillTab.SetActive(true);
                    eff_Setting.SetActive(true);
                }
                break;
            case CharacterType.AMOS:
                for (int i = 3; i < 6; i++)
                {
                    if ((_gis.GetBlackSoul() ^ Constants.davinci) > listSkillPrice[i] && _skillDict[i] != 10)
                    {
                        buyableAmosSkill = i;
                        isBuyable = true;
                    }
                }

                if (!isCheckUserAmosSkillEffect && isBuyable)
                {
                    eff_SkillTab.SetActive(true);
                    eff_Setting.SetActive(true);
                }
                break;
        }

    }

    /// <summary>
    /// Checks all ten potion slots: even slots are priced in gold, odd slots in red soul, and slots
    /// whose value is 10 are skipped. The last candidate ends up in buyablePotion, and any
    /// candidate lights the potion tab.
    /// </summary>
    public void SetEffectPotionButtons()
    {
        bool isBuyable = false;
        for (int i = 0; i < 10; i++)
        {
            if (i % 2 == 0)
            {
                if ((_gis.GetGold() ^ Constants.davinci) > _potionPriceDict[i] && _potionDict[i] != 10)
                {
                    buyablePotion = i;
                    isBuyable = true;
                }
            }
            else if (i % 2 != 0)
            {
                if ((_gis.GetRedSoul() ^ Constants.davinci) > _potionPriceDict[i] && _potionDict[i] != 10)
                {
                    buyablePotion = i;
                    isBuyable = true;
                }
            }
        }

        if (!isCheckUserPotionEffect && isBuyable)
        {
            eff_PotionTab.SetActive(true);
            eff_Setting.SetActive(true);
        }
    }


    /// <summary>
    /// Lights the mission marker when any of the three daily missions is cleared but not yet
    /// rewarded, and turns it off otherwise, so unlike the shop markers it is recomputed both ways
    /// on each call.
    /// </summary>
    public void SetEffectMissionButtons()
    {
        TodayMissionManager missionManager = TodayMissionManager.GetSharedInstance();
        if ((missionManager.GetIsClearTodayMission(0) && !missionManager.GetIsRewardTodayMission(0)) ||
            (missionManager.GetIsClearTodayMission(1) && !missionManager.GetIsRewardTodayMission(1)) ||
            (missionManager.GetIsClearTodayMission(2) && !missionManager.GetIsRewardTodayMission(2)))
        {
            eff_Mission.SetActive(true);
        }
        else
        {
            eff_Mission.SetActive(false);
        }
    }

    public void SetEffectMissionClear(bool isActivation)
    {
        eff_MissionClear.SetActive(isActivation);
    }

    #region CheckUserConfirmClick

    private void CheckAllConfirmEffect() // If there are all confirm btn deactivate, set eff_setting inActive
    {
        if (!eff_EquipTab.activeSelf && !eff_AngelTab.activeSelf && !eff_SkillTab.activeSelf &&
            !eff_PotionTab.activeSelf)
        {
            eff_Setting.SetActive(false);
        }
    }

    #endregion

    #region Tutorial Effect

    /// <summary>
    /// The stage tab lights in two ways. In the first-user branch, taken when no stage of
    /// difficulty 0 is cleared, it also lights the back arrow and back dungeon. Otherwise the tab
    /// lights when the current difficulty's clear index is exactly 9, 18 or 27. Any other state
    /// turns the tab off but leaves the arrows as they are.
    /// </summary>
    public void SetEffectStageTab()
    {
        Debug.Log("UIEffect SetEffectStageTab");
        if ((PlayerPrefs.GetString("isFirstUser") == string.Empty) && (_gis.GetClearDungeonStageIndex(0) == 0))
        {
            eff_StageTab.SetActive(true);
            eff_BackArrow.SetActive(true);
            eff_BackDungeon.SetActive(true);
        }
        else if ((_gis.GetClearDungeonStageIndex((int)_gis.GetStageDifficulty()) == 9) ||
                (_gis.GetClearDungeonStageIndex((int)_gis.GetStageDifficulty()) == 18) ||
                (_gis.GetClearDungeonStageIndex((int)_gis.GetStageDifficulty()) == 27))
        {
            eff_StageTab.SetActive(true);
        }
        else
        {
            eff_StageTab.SetActive(false);
        }
    }

    /// <summary>
    /// Reads the current dungeon and difficulty from storage. Only when the clear index is 9, 18 or
    /// 27 does it set each arrow and dungeon marker from a table keyed by current dungeon 0 to 3.
    /// Example: clear index 18 while dungeon 1 is shown lights the next arrow and next dungeon and
    /// clears the current marker; the same index while dungeon 2 is shown lights only the
    /// current-dungeon marker. Otherwise it clears the tab, arrows and back/next dungeon markers
    /// but leaves eff_CurrentDungeon unchanged.
    /// </summary>
    public void SetEffectDungeon()
    {
        Debug.Log("UIEffect SetEffectDungeon");
        int currentDungeonIndex = _gis.GetCurrentDungeonForDifficulty((int)_gis.GetStageDifficulty());
        int difficulty = (int)_gis.GetStageDifficulty();
        int clearIndex = _gis.GetClearDungeonStageIndex(difficulty);
        if ((clearIndex == 9) || (clearIndex == 18) || (clearIndex == 27))
        {
            // A dungeon index outside 0 to 3 matches no case and leaves every marker as it was.
            switch (currentDungeonIndex)
            {
                case 0:
                    eff_BackArrow.SetActive(clearIndex == 27);
                    eff_BackDungeon.SetActive(clearIndex == 27);
                    eff_CurrentDungeon.SetActive(false);
                    eff_NextDungeon.SetActive(clearIndex == 9);
                    eff_NextArrow.SetActive(clearIndex >= 9);
                    break;
                case 1:
                    eff_BackArrow.SetActive(false);
                    eff_BackDungeon.SetActive(false);
                    eff_CurrentDungeon.SetActive(clearIndex == 9);
                    eff_NextArrow.SetActive(clearIndex >= 18);
                    eff_NextDungeon.SetActive(clearIndex == 18);
                    break;
                case 2:
                    eff_BackArrow.SetActive(clearIndex == 9);
                    eff_BackDungeon.SetActive(clearIndex == 9);
                    eff_CurrentDungeon.SetActive(clearIndex == 18);
                    eff_NextArrow.SetActive(clearIndex == 27);
                    eff_NextDungeon.SetActive(clearIndex == 27);
                    break;
                case 3:
                    eff_BackArrow.SetActive(clearIndex == 18);
                    eff_BackDungeon.SetActive(clearIndex == 18);
                    eff_CurrentDungeon.SetActive(clearIndex == 27);
                    eff_NextArrow.SetActive(false);
                    eff_NextDungeon.SetActive(false);
                    break;
            }
        }
        else
        {
            eff_StageTab.SetActive(false);
            eff_BackArrow.SetActive(false);
            eff_BackDungeon.SetActive(false);
            eff_NextArrow.SetActive(false);
            eff_NextDungeon.SetActive(false);
        }
    }

    /// <summary>
    /// Same table as SetEffectDungeon, but the dungeon index comes from the arguments and the clear
    /// index from GameInformationStorage.GetSharedInstance(), so the markers follow the dungeon
    /// being browsed rather than the stored current one.
    /// </summary>
    public void SetSelectDungeonEffect(int selectedDungeonLevel, int selectedDungeonStage, int selectedDungeonSubStage)
    {
        Debug.Log("UIEffect SetEffectDungeon");
        int currentDungeonIndex = selectedDungeonStage;
        int clearIndex = GameInformationStorage.GetSharedInstance().GetClearDungeonStageIndex(selectedDungeonLevel);
        if ((clearIndex == 9) || (clearIndex == 18) || (clearIndex == 27))
        {
            switch (currentDungeonIndex)
            {
                case 0:
                    eff_BackArrow.SetActive(clearIndex == 27);
                    eff_BackDungeon.SetActive(clearIndex == 27);
                    eff_CurrentDungeon.SetActive(false);
                    eff_NextDungeon.SetActive(clearIndex == 9);
                    eff_NextArrow.SetActive(clearIndex >= 9);
                    break;
                case 1:
                    eff_BackArrow.SetActive(false);
                    eff_BackDungeon.SetActive(false);
                    eff_CurrentDungeon.SetActive(clearIndex == 9);
                    eff_NextArrow.SetActive(clearIndex >= 18);
                    eff_NextDungeon.SetActive(clearIndex == 18);
                    break;
                case 2:
                    eff_BackArrow.SetActive(clearIndex == 9);
                    eff_BackDungeon.SetActive(clearIndex == 9);
                    eff_CurrentDungeon.SetActive(clearIndex == 18);
                    eff_NextArrow.SetActive(clearIndex == 27);
                    eff_NextDungeon.SetActive(clearIndex == 27);
                    break;
                case 3:
                    eff_BackArrow.SetActive(clearIndex == 18);
                    eff_BackDungeon.SetActive(clearIndex == 18);
                    eff_CurrentDungeon.SetActive(clearIndex == 27);
                    eff_NextArrow.SetActive(false);
                    eff_NextDungeon.SetActive(false);
                    break;
            }
        }
        else
        {
            eff_StageTab.SetActive(false);
            eff_BackArrow.SetActive(false);
            eff_BackDungeon.SetActive(false);
            eff_NextArrow.SetActive(false);
            eff_NextDungeon.SetActive(false);
        }
    }

    #endregion

    #region CheckUserConfirmEffectDeactive

    #region Set CheckConfirm For Equipment

    /// <summary>
    /// Called with the item index the player is viewing. Reaching the buyable tier clears the equip
    /// and next-item markers, marks the category confirmed and may clear eff_Setting. Viewing a
    /// lower tier before confirmation shows eff_NextItem to point onward, and a higher tier changes
    /// nothing. Example: with buyableAmosWeapon 6, viewing 4 shows the next-item marker and viewing
    /// 6 confirms.
    /// </summary>
    public void CheckUserConfirmEquipEffect(int currentAmosEquipIndex, int currentAndraEquipIndex)
    {
        switch (_gis.GetCurrentCharacterType())
        {
            case CharacterType.AMOS:
                if (buyableAmosWeapon == currentAmosEquipIndex)
                {
                    eff_EquipTab.gameObject.SetActive(false);
                    eff_NextItem.gameObject.SetActive(false);
                    isCheckUserAmosEquipEffect = true;
                    CheckAllConfirmEffect();
                }
                else if (currentAmosEquipIndex < buyableAmosWeapon && !isCheckUserAmosEquipEffect)
                {
                    eff_NextItem.gameObject.SetActive(true);
                }
                break;
            case CharacterType.ANDRA:
                if (buyableAndraWeapon == currentAndraEquipIndex)
                {
                    eff_EquipTab.gameObject.SetActive(false);
                    eff_NextItem.gameObject.SetActive(false);
                    isCheckUserAndraEquipEffect = true;
                    CheckAllConfirmEffect();
                }
                else if (currentAndraEquipIndex < buyableAndraWeapon && !isCheckUserAndraEquipEffect)
                {
                    eff_NextItem.gameObject.SetActive(true);
                }
                break;
        }
    }

    #endregion

    #region Set CheckConfirm For Angel

    /// <summary>
    /// Same rule as the equipment check, using buyableAngel from the last SetBuyableItems pass.
    /// </summary>
    public void CheckUserConfirmAngelEffect(int currentAngelIndex)
    {
        if (buyableAngel == currentAngelIndex)
        {
            eff_AngelTab.gameObject.SetActive(false);
            eff_NextItem.gameObject.SetActive(false);
            isCheckUserAngelEffect = true;
            CheckAllConfirmEffect();
        }
        else if (currentAngelIndex < buyableAngel && !isCheckUserAngelEffect)
        {
            eff_NextItem.gameObject.SetActive(true);
        }
    }

    #endregion

    #region Set CheckConfirm For Skill

    /// <summary>
    /// Picks the character from _characterInfo rather than from storage. It then rescans from the
    /// viewed index upward (to index 2 for ANDRA, 5 for AMOS) before comparing, so the buyable
    /// index reflects the current black soul. A rescan that finds nothing leaves the earlier value,
    /// and confirmation follows the same equal/lower rule as equipment.
    /// </summary>
    public void CheckUserConfirmSkillEffect(int currentSkillIndex, List<int> listPriceSkills)
    {
        switch (_characterInfo._type)
        {
            case CharacterType.ANDRA:
                for (int i = currentSkillIndex; i < 3; i++)
                {
                    if ((_gis.GetBlackSoul() ^ Constants.davinci) > listPriceSkills[i] && _skillDict[i] != 10)
                    {
                        buyableAndraSkill = i;
                    }
                }

                if (buyableAndraSkill == currentSkillIndex)
                {
                    eff_SkillTab.gameObject.SetActive(false);
                    eff_NextItem.gameObject.SetActive(false);
                    isCheckUserAndraSkillEffect = true;
                    CheckAllConfirmEffect();
                }
                else if (currentSkillIndex < buyableAndraSkill && !isCheckUserAndraSkillEffect)
                {
                    eff_NextItem.gameObject.SetActive(true);
                }
                break;
            case CharacterType.AMOS:
                for (int i = currentSkillIndex; i < 6; i++)
                {
                    if ((_gis.GetBlackSoul() ^ Constants.davinci) > listPriceSkills[i] && _skillDict[i] != 10)
                    {
                        buyableAmosSkill = i;
                    }
                }

                if (buyableAmosSkill == currentSkillIndex)
                {
                    eff_SkillTab.gameObject.SetActive(false);
                    eff_NextItem.gameObject.SetActive(false);
                    isCheckUserAmosSkillEffect = true;
                    CheckAllConfirmEffect();
                }
                else if (currentSkillIndex < buyableAmosSkill && !isCheckUserAmosSkillEffect)
                {
                    eff_NextItem.gameObject.SetActive(true);
                }
                break;
        }
    }

    #endregion

    #region Set CheckConfirm For Potion

    /// <summary>
    /// Rescans only the even, gold-priced slots before comparing. If none is affordable,
    /// buyablePotion keeps the value from SetEffectPotionButtons, which may be an odd slot. The
    /// equal/lower rule then matches the other confirm checks.
    /// </summary>
    public void CheckUserConfirmPotionEffect(int currentPotionIndex)
    {
        for (int i = 0; i < 10; i++)
        {
            if (i % 2 == 0)
            {
                if ((_gis.GetGold() ^ Constants.davinci) > _potionPriceDict[i] && _potionDict[i] != 10)
                {
                    buyablePotion = i;
                }
            }
        }

        if (buyablePotion == currentPotionIndex)
        {
            eff_PotionTab.SetActive(false);
            eff_NextItem.SetActive(false);
            isCheckUserPotionEffect = true;
            CheckAllConfirmEffect();
        }
        else if (currentPotionIndex < buyablePotion && !isCheckUserPotionEffect)
        {
            eff_NextItem.SetActive(true);
        }
    }

    #endregion

    #endregion

    #endregion

    #region UIEffect

    public void SetOnOffEnchantLight(bool isOn)
    {
        eff_EnchantLight.SetActive(isOn);
    }

    /// <summary>
    /// Loads the halo prefab from Resources on each call and instantiates it without a parent; it
    /// is destroyed after 3 seconds, so overlapping calls each get their own instance.
    /// </summary>
    public void MakeEnchantFirework()
    {
        GameObject enchantSuccessFirework = Instantiate(Resources.Load("Effects/UIEffect/Eff_Enchant_Halo_2")) as GameObject;
        Destroy(enchantSuccessFirework, 3);
    }

    /// <summary>
    /// Hides and resets all potion effects first, so at most one stays active. Only odd indices 1,
    /// 3, 5, 7 and 9 show an effect, mapping to list entries 0 to 4; an even or out-of-range index
    /// leaves all of them off.
    /// </summary>
    public void SetPotionEffect(int index)
    {
        DeactivePotionEffect();
        if (index == 1)
        {
            potionEffList[0].SetActive(true);
        }
        else if (index == 3)
        {
            potionEffList[1].SetActive(true);
        }
        else if (index == 5)
        {
            potionEffList[2].SetActive(true);
        }
        else if (index == 7)
        {
            potionEffList[3].SetActive(true);
        }
        else if (index == 9)
        {
            potionEffList[4].SetActive(true);
        }
    }

    /// <summary>
    /// Restores scale, rotation and a fixed local position before hiding, so each effect starts
    /// from the same pose next time. Objects whose name contains Grail sit at y 80, the rest at y
    /// 85.
    /// </summary>
    public void DeactivePotionEffect()
    {
        foreach (GameObject eff in potionEffList)
        {
            eff.transform.localScale = Vector3.one;
            eff.transform.localPosition = eff.name.Contains("Grail") ? new Vector3(0, 80f, 0) : new Vector3(0, 85f, 0);
            eff.transform.localRotation = Quaternion.Euler(Vector3.zero);
            eff.SetActive(false);
        }
    }


    #endregion


    /// <summary>
    /// Instantiates the buy effect under parentObj, 75 units above its origin at unit scale, and
    /// destroys it after 1.5 seconds. Setting the parent first makes the local values that follow
    /// relative to parentObj.
    /// </summary>
    public void PlayBuyEffect(GameObject parentObj)
    {
        GameObject buyEffect = Instantiate(Resources.Load("Effects/UiEffect/UI_BuyEffect")) as GameObject;
        buyEffect.transform.parent = parentObj.transform;
        buyEffect.transform.localPosition = new Vector3(0, 75f, 0);
        buyEffect.transform.localScale = Vector3.one;
        Destroy(buyEffect, 1.5f);
    }
}
