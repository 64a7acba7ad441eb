/*
 * Drives one enemy's whole life: a timed spawn with an optional effect, chasing and circling the
 * player, timed melee, leaping or projectile attacks, staggers and knockdowns, then a dissolve and
 * a soul reward. Update is the single driver. It branches on characterState and the spawn and
 * death flags, and the public entry points only set state for it to act on. Those entry points are
 * SetAttackDamage, MakeCharacterFalldown, Suicide and SetCharacterStateToDie. SetInfoAndLevel must
 * run before the enemy becomes active, because the attack, range and checker data it builds are
 * read every frame. Movement always goes through CharacterManager.GetSafeCharacterPosition and the
 * stage position limits, and kills are reported to the stage, UI, character and mission managers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Virtual CheckAutoControl, CheckAttackRange and CheckBossAttack let subclasses replace the chase
/// and attack decisions, while Update keeps the shared timing and hit logic.
/// </summary>
public class EnemyObject : MonoBehaviour {
    
    private string stringName = string.Empty;
    
    private int nID;
    private int nGroupNumber;
    
    /// <summary>
    /// Drives which branch of Update runs each frame; the Is* helpers below only read it.
    /// </summary>
    protected Constants.CHARACTER_STATE characterState;

    /// <summary>
    /// Stays true until the spawn countdown in Update reaches zero, and while true the enemy
    /// neither moves nor attacks.
    /// </summary>
    public bool bNeverBorn = true;
    /// <summary>
    /// A negative value means no spawn effect is shown; otherwise it is passed to EffectManager as
    /// the effect type.
    /// </summary>
    public int nSpawnEffect = -1;
    /// <summary>
    /// A negative value disables the death effect countdown started by SetAttackDamage and Suicide.
    /// </summary>
    public int nDeathEffect = -1;
    /// <summary>
    /// Counted down in Update; when it reaches zero or below the enemy is placed at positionSpawn
    /// and activated.
    /// </summary>
    private float fSpawnTime;
    /// <summary>
    /// Cleared after the spawn effect fires, so the effect plays at most once per spawn.
    /// </summary>
    private bool bReadyToPlaySpawnEffect = true;
    private Vector3 positionSpawn;
    /// <summary>
    /// Delay before the spawn effect, decremented in place by Update, so GetSpawnEffectTime reports
    /// the remaining time.
    /// </summary>
    public float fSpawnEffectTime;
    public float fDeathEffectTime;
    /// <summary>
    /// Set when the enemy dies with a death effect configured; Update then counts fDeathEffectTime
    /// down and shows the effect once.
    /// </summary>
    private bool bBeginDeathEffectCountdown;
    
    /// <summary>
    /// While false, Update returns right after the death effect countdown; the dissolve sets it
    /// false when finished, which also stops further rewards.
    /// </summary>
    public bool bActive;
    
    protected MonsterInformation monsterInformation;

    private bool bEndTimeAttack;

    /// <summary>
    /// Chooses the knockdown_0N and getup_0N clip pair, with N from 1 to 4, picked in
    /// MakeCharacterFalldown.
    /// </summary>
    private int knockdownType;

    /// <summary>
    /// Set on the first call of BurnCharacterToDeath so the shader swap happens once and later
    /// calls only advance the dissolve.
    /// </summary>
    public bool bBurnToDie;

    // Monster dissolve
    private List<SkinnedMeshRendererWithRimColor> _skinnedMeshRendererList;
    /// <summary>
    /// Only the renderers whose shader name contains RimLight; indices line up with _rimColorList
    /// and _rimPowerList so the hit flash can restore each one.
    /// </summary>
    private List<Renderer> _tempSkinnedMeshRendererList;
    /// <summary>
    /// Seconds the dissolve takes to go from _dissolveStartValue to _dissolveDestValue.
    /// </summary>
    private float _dissolveTime = 1.0f;
    private float _dissolveDestValue = 1.0f;
    private Texture _matrixTexture;
    private Texture _dissolveGuideTexture;
    /// <summary>
    /// Time already spent dissolving, advanced by Time.deltaTime per BurnCharacterToDeath call.
    /// </summary>
    private float _dissolveCurrTime;
    /// <summary>
    /// Not assigned in this class, so the dissolve starts from the field's default value.
    /// </summary>
    private float _dissolveStartValue;
    private List<Color> _rimColorList ;
    private List<float> _rimPowerList ;
    
    /// <summary>
    /// Set together with nHP in SetInfoAndLevel and used as the denominator of the HP bar fraction.
    /// </summary>
    protected int nHPMax = 100;
    protected int nHP = 100;
    protected float fLevel = 1.0f;
    protected int nCritical;
    protected int nCriticalDamage;
    protected int nEvasion;
    /// <summary>
    /// Crowd control resistance: 2 blocks knockdowns, and only 0 allows the hit stagger in
    /// SetAttackDamage.
    /// </summary>
    protected int nCCLevel;
    /// <summary>
    /// Monster tier index into the Constants tables; types above 1 are never knocked down and types
    /// from 2 up never stagger.
    /// </summary>
    protected int nMonsterType;
    protected bool bCaptureMonster;
    /// <summary>
    /// Base move speed; fSpeedCurrent is the speed actually used for moving and is reset to this on
    /// idle.
    /// </summary>
    public float fSpeed = 1.0f;
    public float fSpeedCurrent = 1.0f;
    /// <summary>
    /// Minimum seconds between attack starts; Attack idles instead of attacking inside this window.
    /// </summary>
    protected float fAttackCoolTime = 3.0f;
    
    /// <summary>
    /// Maximum depth (z) gap for the melee and fireball range checks used to decide to attack.
    /// </summary>
    protected float kFindRangeZ = 0.3f;
    /// <summary>
    /// Maximum depth gap for a melee hit to land, taken from the current attack timing entry.
    /// </summary>
    protected float kAttackRangeZ = 0.3f;

    /// <summary>
    /// Built from the monster's melee range, so despite its name it is the melee trigger range used
    /// by IsWithinMeleeAttackRange.
    /// </summary>
    protected RangeAttribute rangeFindTarget;
    /// <summary>
    /// Distance band a melee hit must fall into; replaced from each attack timing entry when its
    /// slide is set up.
    /// </summary>
    protected RangeAttribute rangeAttackMelee;
    protected RangeAttribute rangeAttackFireball;
    
    /// <summary>
    /// Name of the clip currently playing; the finished-clip checks in Update read this clip's
    /// length and time.
    /// </summary>
    protected string stringAnimationName = "idle";
    
    /// <summary>
    /// Point the enemy walks toward in Update; setting it to the current position means standing
    /// still.
    /// </summary>
    public Vector3 positionTarget ;
    /// <summary>
    /// Queue of further waypoints taken one by one when positionTarget is reached or movement is
    /// blocked.
    /// </summary>
    public List<Vector3> listPositions;
    /// <summary>
    /// Knockback offset pointing away from the player, scaled to Constants.KNOCKBACK_DISTANCE and
    /// applied during the first part of the knockdown clip.
    /// </summary>
    public Vector3 headingKnockback;
    
    /// <summary>
    /// Time.time when the current attack started; all attack timing values are measured from it.
    /// </summary>
    protected float fAttackBeginTime;

    
    /// <summary>
    /// Index into monsterInformation.listAttacks of the attack in progress.
    /// </summary>
    protected int nAttackTypeCurrent;
    /// <summary>
    /// Counts attacks whose first timing entry fires a projectile; Attack assumes these are listed
    /// after all melee attacks.
    /// </summary>
    protected int nNumberOfShootingOnlyTypeAttack;

    /// <summary>
    /// Player position captured when a ranged attack is chosen; projectiles aim here rather than at
    /// the player's later position.
    /// </summary>
    private Vector3 fireballTargetPosition;
    
    /// <summary>
    /// One flag set per timing entry index, sized to the longest timing list, so each effect,
    /// sound, shot, hit and slide happens once per attack.
    /// </summary>
    private List<BOOL_ATTACK_CHECKER> listAttackChecker;
    
    private float fSlidingAttackDistanceX;
    private float fSlidingAttackDistanceZ;
    /// <summary>
    /// A moved amount of 100 marks that axis of the slide as finished, since the slide only runs
    /// while the distance exceeds the amount moved.
    /// </summary>
    private float fSlidingAttackDistanceAlreadyMovedX = 100.0f;
    private float fSlidingAttackDistanceAlreadyMovedZ = 100.0f;
    /// <summary>
    /// Delay in seconds after the attack start before the slide begins.
    /// </summary>
    private float fSlidingAttackBeginTime;
    private float fSlidingAttackDuration;
    /// <summary>
    /// Makes the slide arc up to height 1 and back down to 0.
    /// </summary>
    public bool bJump;
    /// <summary>
    /// Lets only one timing entry per attack set up the slide; Attack sets it and the first ready
    /// entry clears it.
    /// </summary>
    public bool bSlindingAttackReadyToSet;

    /// <summary>
    /// Bonus added to every hit and projectile damage: 0, 2 or 4 by stage difficulty.
    /// </summary>
    private int nStageDifficulty;
    
    protected float fDistanceCheck = 10.0f;
    /// <summary>
    /// Side offset used when circling the player in the escape plan of CheckAutoControl.
    /// </summary>
    private float fAIDistanceFactor = 2.0f;
    
    /// <summary>
    /// Time.time when the current AI plan started; Update asks CheckAutoControl for a new plan once
    /// fStatusDuration has passed.
    /// </summary>
    protected float fStatusBeginTime;
    protected float fStatusDuration;
    
    /// <summary>
    /// When true, the next CheckAutoControl runs the circling plan instead of the approach, and
    /// attack checks are skipped until then.
    /// </summary>
    public bool bEscape;
    /// <summary>
    /// Time of the last facing change, used to limit unforced turns to one every 0.4 seconds.
    /// </summary>
    private float fLastRotation;
    
    /// <summary>
    /// Prepares the movement state and caches renderer materials and textures for the hit flash and
    /// dissolve effects.
    /// </summary>
    void Awake() {
        listPositions = new List<Vector3>();
        positionTarget = this.gameObject.transform.position;
        // Yaw 90 is the facing IsLookingRight accepts, so every enemy starts facing right.
        this.gameObject.transform.rotation = Quaternion.Euler(this.gameObject.transform.rotation.eulerAngles.x, 90, 0);

        // Monster dissolve
        _skinnedMeshRendererList = new List<SkinnedMeshRendererWithRimColor>();
        _tempSkinnedMeshRendererList = new List<Renderer>();
        _rimColorList = new List<Color>();
        _rimPowerList = new List<float>();
        // Index -1 stands for the enemy's own transform, so the root and its direct children are
        // scanned; deeper descendants are not.
        for( int i = -1; i < this.gameObject.transform.childCount; i++ ) {
            Transform childTransform;
            
            if( i == -1 )
                childTransform = this.gameObject.transform;
            else
                childTransform = this.gameObject.transform.GetChild(i);
            
            Renderer rendererTemp = null;
            
            // A MeshRenderer is preferred when a transform has both kinds of renderer.
            if( childTransform.GetComponent<MeshRenderer>() != null ) {
                rendererTemp = childTransform.GetComponent<MeshRenderer>();
            }
            else if( childTransform.GetComponent<SkinnedMeshRenderer>() != null ) {
                rendererTemp = childTransform.GetComponent<SkinnedMeshRenderer>();
            }
            
            if( rendererTemp != null ) {
                SkinnedMeshRendererWithRimColor temp = new SkinnedMeshRendererWithRimColor();
                temp._renderer = rendererTemp;
                // Renderer.material returns a per-renderer material instance, so the later color
                // and shader changes affect only this enemy.
                temp._shader = rendererTemp.material.shader;
                
                // Only rim-lit shaders have _RimColor and _RimPower, so only those renderers are
                // recorded for the hit flash.
                if( temp._shader.name.IndexOf("RimLight") != -1 ) {
                    temp._rimColor = rendererTemp.material.GetColor("_RimColor");
                    temp._rimPower = rendererTemp.material.GetFloat("_RimPower");  
                    _rimColorList.Add(rendererTemp.material.GetColor("_RimColor"));
                    _rimPowerList.Add(rendererTemp.material.GetFloat("_RimPower"));
                    _tempSkinnedMeshRendererList.Add(rendererTemp);
                }
                
                // Every renderer, rim-lit or not, is later switched to the dissolve shader on
                // death.
                _skinnedMeshRendererList.Add(temp);
            }
        }
        // Loaded once per enemy and applied to every renderer when the dissolve starts.
        _matrixTexture = (Texture2D)Resources.Load("Effects/Textures/MatrixTexture");
        _dissolveGuideTexture = (Texture2D)Resources.Load("Effects/Textures/DissolveGuideTexture");
    }
    
    public void SetSpawnPosition(Vector3 pos) {
        positionSpawn = pos;
    }
    
    public Vector3 GetSpawnPosition() {
        return positionSpawn;
    }
    
    private float GetAngleFromEast(Vector3 heading) {
        Vector2 east = Vector2.zero;
        Vector2 target = new Vector2(heading.x, heading.z);
        
        float angle = Vector2.Angle(east, target);
        Vector3 cross = Vector3.Cross(east, target);
        
        if( 0 < cross.z ) {
            angle = 360 - angle;
        }
        
        return angle;
    }
    
    /// <summary>
    /// True when the enemy is active and is idle, running, or has finished its attack clip.
    /// </summary>
    private bool IsAvailable() {
        return bActive && 
            (Constants.CHARACTER_STATE.CHARACTER_STATE_IDLE == characterState || 
            	Constants.CHARACTER_STATE.CHARACTER_STATE_RUN == characterState ||
            	(Constants.CHARACTER_STATE.CHARACTER_STATE_ATTACK == characterState && 
                 this.animation[stringAnimationName].length <= this.animation[stringAnimationName].time));
    }
    
    /// <summary>
    /// An attack lasts until its clip time reaches the clip length; Update runs the attack timing
    /// only while this holds.
    /// </summary>
    protected bool IsAttacking() {
        return ((Constants.CHARACTER_STATE.CHARACTER_STATE_ATTACK == characterState) && (this.animation[stringAnimationName].length > this.animation[stringAnimationName].time));
    }
    
    /// <summary>
    /// Clamps the target by where the enemy stands now, not by the target's own x. With a stage
    /// maximum of 20 and the enemy at 20.2, any target becomes x 19, pulling it back inside.
    /// </summary>
    protected void SetPositionTarget(Vector3 pos) {
        if(GameStageManager.GetSharedInstance().GetPositionLimitMax() <= this.gameObject.transform.position.x) {
            pos = new Vector3(GameStageManager.GetSharedInstance().GetPositionLimitMax() - 1, pos.y, pos.z);
        }
        else if(GameStageManager.GetSharedInstance().GetPositionLimitMin() >= this.gameObject.transform.position.x) {
            pos = new Vector3(GameStageManager.GetSharedInstance().GetPositionLimitMin() + 1, pos.y, pos.z);
        }
        positionTarget = pos;
    }
    
    /// <summary>
    /// Target is one step of length speed along heading from the current position; heading is not
    /// normalized here.
    /// </summary>
    private void SetPositionTargetWithHeading(Vector3 heading, float speed) {
        positionTarget = this.gameObject.transform.position + heading * speed;
    }
    
    public void InitCharacterWithID(int characterID) {
        nID = characterID;
    }
    
    public int GetMonsterType() {
        return nMonsterType;
    }
    
    public int GetCharacterID() {
        return nID;
    }
    
    public void SetGroupNumber(int groupNumber) {
        nGroupNumber = groupNumber;
    }
    
    public int GetGroupNumber() {
        return nGroupNumber;
    }
    
    public void SetCharacterName(string characterName) {
        stringName = characterName;
    }
    
    public string GetCharacterName() {
        return stringName;
    }
    
    public void SetActive(bool active) {
        bActive = active;
    }
    
    public bool IsActive() {
        return bActive;
    }
    
    /// <summary>
    /// Also resets the working speed so the change applies at once.
    /// </summary>
    public void SetSpeed(float speed) {
        fSpeed = speed;
        fSpeedCurrent = fSpeed;
    }
    
    /// <summary>
    /// The target lies fSpeedCurrent units along heading; Update then walks toward it.
    /// </summary>
    public void MoveCharacter(Vector3 heading) {
        SetPositionTargetWithHeading(heading, fSpeedCurrent);
    }
    
    /// <summary>
    /// Stops in place, restores the base speed and plays idle; the AI timer is not restarted here,
    /// unlike SetAutoControlIdle.
    /// </summary>
    public void SetActionIdle() {
        positionTarget = this.gameObject.transform.position;
        fSpeedCurrent = fSpeed;
        characterState = Constants.CHARACTER_STATE.CHARACTER_STATE_IDLE;
        stringAnimationName = "idle";
        this.animation.CrossFade(stringAnimationName);
        // Each state change stops this enemy's AudioSource so the previous action's sound does not
        // carry over.
        this.gameObject.GetComponent<AudioSource>().Stop();
    }
    
    /// <summary>
    /// Knocks the enemy down and chooses the knockdown clip from the player's side and the enemy's
    /// facing. Only monster types 0 and 1 can fall, others return at once.
    /// </summary>
    public void MakeCharacterFalldown() {
        if( (int)MonsterGrade.ELITE < nMonsterType ) {
            return;
        }
        
        positionTarget = this.gameObject.transform.position;
        fSpeedCurrent = fSpeed;
        characterState = Constants.CHARACTER_STATE.CHARACTER_STATE_DOWN;

        // A yaw in (0, 180] counts as facing right. With the player on the right, a right-facing
        // enemy falls backward (clip 1 or 3), otherwise forward (clip 2 or 4), and the mirror
        // holds for a player on the left.
        if( CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.x >= this.gameObject.transform.position.x ) {
            if( (0 < this.transform.localRotation.eulerAngles.y) && (180 >= this.transform.localRotation.eulerAngles.y) ) {
                // Next random direction : back
                knockdownType = Random.value < 0.5 ? 1 : 3;
            }
            else {
                // Next random direction : front
                knockdownType = Random.value < 0.5 ? 2 : 4;
            }
        }
        else {
            if( (0 < this.transform.localRotation.eulerAngles.y) && (180 >= this.transform.localRotation.eulerAngles.y) ) {
                // Next random direction : front
                knockdownType = Random.value < 0.5 ? 2 : 4;
            }
            else {
                // Next random direction : back
                knockdownType = Random.value < 0.5 ? 1 : 3;
            }
        }

        // Clips 3 and 4 are optional variants; without them the enemy falls back to 1 or 2, so
        // clips 1 and 2 must exist.
        if( null == this.gameObject.GetComponent<Animation>().GetClip("knockdown_0"+knockdownType) ) {
            if( 3 == knockdownType ) {
                knockdownType = 1;
            }
            else if( 4 == knockdownType ) {
                knockdownType = 2;
            }
        }

        stringAnimationName = "knockdown_0"+knockdownType;
        this.animation.CrossFade(stringAnimationName);
        this.gameObject.GetComponent<AudioSource>().Stop();
        
        // Unit vector from the player to the enemy scaled to the knockback distance, so the enemy
        // always slides away from the player.
        headingKnockback = this.gameObject.transform.position - (CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position);
        headingKnockback /= headingKnockback.magnitude;
        headingKnockback *= Constants.KNOCKBACK_DISTANCE;
    }
    
    /// <summary>
    /// Uses the same knockdownType, so every knockdown_0N clip needs a matching getup_0N clip.
    /// </summary>
    public void MakeCharacterStandup() {
        characterState = Constants.CHARACTER_STATE.CHARACTER_STATE_STANDING_UP;
        stringAnimationName = "getup_0"+knockdownType;
        this.animation.CrossFade(stringAnimationName);
        this.gameObject.GetComponent<AudioSource>().Stop();
    }
    
    /// <summary>
    /// Loads stats from info and builds the range and attack timing data that Update and
    /// CheckAttackRange read, so it must run before the enemy acts.
    /// </summary>
    public void SetInfoAndLevel(MonsterInformation info, float level, int type, bool isCaptureMonster) {
        int stageDifficulty = (int)GameInformationStorage.GetSharedInstance().GetStageDifficulty();

        monsterInformation = info;
        // The level raised to the tier and difficulty exponent is added to the base HP and
        // truncated. With level 2 and exponents summing to 3, 8 HP is added.
        nHP = info.nHP + (int)Mathf.Pow(level, Constants.HPRatio[type] + Constants.DifficultyFactor[stageDifficulty]);
        nHPMax = nHP;
        fLevel = level;
        nMonsterType = type;
        nCritical = info.nCritical;
        nCriticalDamage = info.nCriticalDamage;
        nEvasion = info.nEvasion;
        fSpeed = info.fMoveSpeed;
        fSpeedCurrent = info.fMoveSpeed;
        kFindRangeZ = info.fFindRangeZ;
        
        bCaptureMonster = isCaptureMonster;
        
        rangeFindTarget = new RangeAttribute(info.fMinAttackRangeMelee, info.fMaxAttackRangeMelee);
        rangeAttackFireball = new RangeAttribute(info.fMinAttackRangeFireball, info.fMaxAttackRangeFireball);
        
        nCCLevel = info.nCCLevel;
        
        // Difficulty 0, 1 and 2 give a damage bonus of 0, 2 and 4; any other value keeps the
        // previous bonus.
        if(stageDifficulty == (int)DungeonType.Easy) {
            nStageDifficulty = 0;
        } else if(stageDifficulty == (int)DungeonType.Normal) {
            nStageDifficulty = 2;
        } else if(stageDifficulty == (int)DungeonType.Hard) {
            nStageDifficulty = 4;
        }

        int listCountMax = 0;
        // Each attack needs at least one timing entry, because the first entry decides whether the
        // attack counts as ranged.
        foreach(AttackInformation attackInfo in monsterInformation.listAttacks) {
            if(0 <= attackInfo.listAttackTimes[0].nFireballType) {
                ++nNumberOfShootingOnlyTypeAttack;
            }
            
            if(listCountMax < attackInfo.listAttackTimes.Count) {
                listCountMax = attackInfo.listAttackTimes.Count;
            }
        }
        
        // One checker per possible timing index, so Update can index checkers by the timing index
        // of whichever attack runs.
        listAttackChecker = new List<BOOL_ATTACK_CHECKER>();
        for(int nIndex = 0; nIndex < listCountMax; ++nIndex) {
            listAttackChecker.Add(new BOOL_ATTACK_CHECKER());
        }
    }
    
    /// <summary>
    /// Starts a melee or ranged attack, or idles while the cooldown since the last attack start has
    /// not passed.
    /// </summary>
    protected void Attack(bool melee) {
        if(Time.time - fAttackBeginTime <= fAttackCoolTime) {
            SetActionIdle();
            return;
        }
        
        if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.TIMEATTACK) {
            if(GameUIManager.GetSharedInstance().GetIsGameOver()) {
                return;
            }
        }
        
        // With one attack it is always used whatever melee says. Otherwise melee draws from the
        // leading non-ranged entries and ranged from the trailing ones, since Random.Range with
        // ints excludes the maximum. With 4 attacks and 1 ranged, melee picks 0 to 2 and ranged
        // picks 3.
        if(1 == monsterInformation.listAttacks.Count) {
            nAttackTypeCurrent = 0;
        }
        else {
            if(melee) {
                nAttackTypeCurrent = Random.Range(0, monsterInformation.listAttacks.Count - nNumberOfShootingOnlyTypeAttack);
            }
            else {
                nAttackTypeCurrent = Random.Range(monsterInformation.listAttacks.Count - nNumberOfShootingOnlyTypeAttack, monsterInformation.listAttacks.Count);
            }
        }
        
        // GetAttackName may also reset nAttackTypeCurrent to 0 for indices other than 1 and 2.
        string animationName = GetAttackName(nAttackTypeCurrent);
        
        // Rewinding restarts the same clip so back-to-back attacks replay it from the start.
        if( stringAnimationName.Equals(animationName) ) {
            this.animation.Rewind();
        }
        else {
            stringAnimationName = animationName;
            this.animation.CrossFade(stringAnimationName);
            this.gameObject.GetComponent<AudioSource>().Stop();
        }

        // The target is the player's position when the attack starts.
        positionTarget = CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position;

        characterState = Constants.CHARACTER_STATE.CHARACTER_STATE_ATTACK;
        fAttackBeginTime = Time.time;

        // Clearing every checker lets each timing event of the new attack fire once again.
        foreach(BOOL_ATTACK_CHECKER checker in listAttackChecker) {
            checker.Reset();
        }

        bJump = false;
        bSlindingAttackReadyToSet = true;
    }
    
    #region Sector Event 처리.
    /// <summary>
    /// Keeps a position inside the stage limits while letting an enemy outside the left limit walk
    /// in. Past the right limit it is pulled to limit minus 1. Past the left limit it is allowed
    /// only when the enemy is itself outside and facing right; if it faces another way its x is
    /// held. An enemy already inside is pushed to limit plus 1.
    /// </summary>
    private Vector3 CheckPositionForSectorEvent(Vector3 pos) {
        float positionLimitMax = GameStageManager.GetSharedInstance().GetPositionLimitMax();
        float positionLimitMin = GameStageManager.GetSharedInstance().GetPositionLimitMin();
        Vector3 positionNew;

        if(positionLimitMax < pos.x) {
            positionNew = new Vector3(positionLimitMax - 1, pos.y, pos.z);
        }
        else if(positionLimitMin > pos.x) {
            if(positionLimitMin > this.gameObject.transform.position.x) {
                if(IsLookingRight(this.gameObject.transform)) {
                    positionNew = pos;
                }
                else {
                    positionNew = new Vector3(this.gameObject.transform.position.x, pos.y, pos.z);
                }
            }
            else {
                positionNew = new Vector3(positionLimitMin + 1, pos.y, pos.z);
            }
        }
        else {
            positionNew = pos;
        }

        return positionNew;
    }
    #endregion Sector Event 처리.
    
    #region Rim Color Change By Hit.
    /// <summary>
    /// Flashes every rim-lit renderer white at full power, then restores them 0.22 seconds later.
    /// </summary>
    private void RimColorChangeByHit() {
        for(int i = 0 ; i < _tempSkinnedMeshRendererList.Count ; i ++) {
            Renderer renderer = _tempSkinnedMeshRendererList[i];
            renderer.material.SetColor("_RimColor", Color.white);
            renderer.material.SetFloat("_RimPower", 1.0f);
        }

        Invoke("SetOriginRimColor", 0.22f);
    }
    
    /// <summary>
    /// Restores only renderers still white, so a color set by something else in the meantime is
    /// kept; indices match the parallel rim lists.
    /// </summary>
    private void SetOriginRimColor() {
        for(int i = 0 ; i < _tempSkinnedMeshRendererList.Count ; i ++) {
            if(Color.white == _tempSkinnedMeshRendererList[i].material.GetColor("_RimColor")) {
                Renderer renderer = _tempSkinnedMeshRendererList[i];
                renderer.material.SetColor("_RimColor", _rimColorList[i]);
                renderer.material.SetFloat("_RimPower", _rimPowerList[i]);
            }
        }
    }
    #endregion Rim Color Change By Hit.
    
    /// <summary>
    /// Applies a player's hit: feedback first, then death or a knockdown or stagger depending on
    /// statusEffect and nCCLevel.
    /// </summary>
    public void SetAttackDamage(int damage, Transform enemyTransform, int statusEffect, bool isCritical, bool isSkillAttack, float cameraShakeDuration, float cameraShakeRange, int cameraShakeDirection, float pushDistance = 0) {
        if ( null != EffectManager.GetSharedInstance() ) {
            EffectManager.GetSharedInstance().ShowHitEffect(this.transform);
        }
        
        nHP -= damage;

        // Skill hits always shake the camera; normal hits shake only when critical.
        if(isSkillAttack) {
            CameraManager.GetSharedInstance().ShakeCamera(cameraShakeDuration, cameraShakeRange, cameraShakeDirection);
        }
        else {
            if(isCritical == true) {
                CameraManager.GetSharedInstance().ShakeCamera(cameraShakeDuration, cameraShakeRange, cameraShakeDirection);
            }
        }

        RimColorChangeByHit();
        
        Vector3 transformedDamagePosition = Camera.main.WorldToScreenPoint(this.transform.localPosition);
        DamageLabelManager.GetSharedInstance().OutDamage(transformedDamagePosition, damage, isCritical);
        AudioManager.GetSharedInstance().PlayHitSound();
        
        // At zero or below HP is clamped to 0 and the death clip starts. The return skips the
        // stagger logic, and Update later runs the dissolve.
        if( 0 >= nHP ) {
            nHP = 0;

            GameUIManager.GetSharedInstance().ShowMonsterHP(0.0f, nMonsterType, stringName);

            characterState = Constants.CHARACTER_STATE.CHARACTER_STATE_DEATH;
            
            stringAnimationName = Constants.GetRandomSelectedOption(this.gameObject.GetComponent<Animation>(), "death_01", "death_02", "death_01");
            
            this.animation.CrossFade(stringAnimationName);
            this.gameObject.GetComponent<AudioSource>().Stop();
            
            if( 0 <= nDeathEffect) {
                bBeginDeathEffectCountdown = true;
            }
            
            return;
        }
        
        // Fraction for the HP bar. With 30 of 120 HP left it is 0.25.
        float hpPercent = (float)nHP / (float)nHPMax;
        
        GameUIManager.GetSharedInstance().ShowMonsterHP(hpPercent, nMonsterType, stringName);

        // A statusEffect of 2 knocks down unless nCCLevel is 2; MakeCharacterFalldown itself still
        // ignores monster types above 1.
        if(2 == statusEffect && 2 != nCCLevel) {
            MakeCharacterFalldown();
        }
        else if(1 == statusEffect && 0 == nCCLevel) {
            // The stagger only applies to types 0 and 1, and only while idle, running or
            // attacking, so it never interrupts a knockdown or stand-up.
            if((int)MonsterGrade.DIRECTOR <= nMonsterType) {
                return;
            }

            if((Constants.CHARACTER_STATE.CHARACTER_STATE_IDLE == characterState) ||
               Constants.CHARACTER_STATE.CHARACTER_STATE_RUN == characterState ||
               Constants.CHARACTER_STATE.CHARACTER_STATE_ATTACK == characterState) {
                // 출렁출렁 방지.
                if(nCCLevel < statusEffect) {
                    
                    // Sector Event
                    Vector3 positionNew = CharacterManager.GetSharedInstance().GetSafeCharacterPosition(this.gameObject.transform.position, new Vector3(pushDistance, 0, 0));
                    // In this branch nCCLevel is 0 and statusEffect is 1, so the push along x is
                    // always applied, limited by obstacles and then by the stage bounds.
                    positionNew = CheckPositionForSectorEvent(positionNew);
                    this.gameObject.transform.position = positionNew;
                }
                
                // The stagger cancels any attack or walk in progress by going idle in place.
                positionTarget = this.gameObject.transform.position;
                fSpeedCurrent = fSpeed;
                characterState = Constants.CHARACTER_STATE.CHARACTER_STATE_IDLE;

                float xHeading = enemyTransform.position.x - this.gameObject.transform.position.x;
                
                string animationName;
                if( (IsLookingLeft(this.gameObject.transform) && 0 < xHeading) || (IsLookingRight(this.gameObject.transform) && 0 > xHeading) ) {
                    animationName = Constants.GetRandomSelectedOption(this.gameObject.GetComponent<Animation>(), "damage_01", "damage_02", "damage_01");
                }
                else {
                    animationName = Constants.GetRandomSelectedOption(this.gameObject.GetComponent<Animation>(), "damage_01", "damage_02", "damage_01");
                }
                
                // Rewinding restarts a damage clip that is already playing, so repeated hits
                // replay it.
                if( animationName.Equals(stringAnimationName) ) {
                    this.animation.Rewind();
                }
                else {
                    stringAnimationName = animationName;
                    this.animation.Play(stringAnimationName);
                }
            }
        }
    }
    
    /// <summary>
    /// Waits two frame ends so the frame is fully rendered, then grabs the screen, darkens it and
    /// hands it to the UI.
    /// </summary>
    IEnumerator CaptureLastShot() {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        
        // The texture is created without mipmaps, so mipmapCount is 1 and the darkening loop below
        // runs only for mip 0.
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        
        Color[] colors = new Color[3];
        colors[0] = Color.black;
        colors[1] = Color.black;
        colors[2] = Color.black;
        int mipCount = Mathf.Min(3, tex.mipmapCount) ;

        for(int mip = 0; mip < mipCount; ++mip){
            Color[] cols = tex.GetPixels(mip) ;
            
            for(int i = 0; i < cols.Length; ++i){
                // Each pixel moves a third of the way toward black.
                cols[i] = Color.Lerp(cols[i], colors[mip], 0.33f) ;
            }
            
            tex.SetPixels(cols, mip) ;
        }
        
        tex.Apply() ;

        GameUIManager.GetSharedInstance().SetLastShotCaptureTexture(tex);
    }
    
    /// <summary>
    /// Holds the enemy in the down state: bEndTimeAttack stops Update from sliding it or standing
    /// it up again.
    /// </summary>
    public void SetCharacterStateToDie() {
        characterState = Constants.CHARACTER_STATE.CHARACTER_STATE_DOWN;
        bEndTimeAttack = true;
    }
    
    /// <summary>
    /// Kills the enemy without a hit, using the same death path as lethal damage.
    /// </summary>
    public void Suicide() {
        nHP = 0;
        
        GameUIManager.GetSharedInstance().ShowMonsterHP(0.0f, nMonsterType, stringName);
        
        characterState = Constants.CHARACTER_STATE.CHARACTER_STATE_DEATH;
        
        stringAnimationName = Constants.GetRandomSelectedOption(this.gameObject.GetComponent<Animation>(), "death_01", "death_02", "death_01");

        this.animation.CrossFade(stringAnimationName);

        if( 0 <= nDeathEffect) {
            bBeginDeathEffectCountdown = true;
        }
    }
    
    public bool IsDead() {
        return ( Constants.CHARACTER_STATE.CHARACTER_STATE_DEATH == characterState );
    }

    /// <summary>
    /// 다운 상태 체크.
    /// </summary>
    public bool IsDown() {
        return ( Constants.CHARACTER_STATE.CHARACTER_STATE_DOWN == characterState );
    }
    
    public bool IsStandingUp() {
        return ( Constants.CHARACTER_STATE.CHARACTER_STATE_STANDING_UP == characterState );
    }
    
    /// <summary>
    /// Indices 1 and 2 map to skill_01 and skill_02; every other index plays normal_01 and sets the
    /// current attack index to 0.
    /// </summary>
    protected string GetAttackName(int type) {
        string animationName;
        switch(type) {
        default:
            animationName = "normal_01";
            nAttackTypeCurrent = 0;
            break;
        case 1 :
        case 2 :
            animationName = "skill_0"+type;
            break;
        }
        return animationName;
    }
    
    /// <summary>
    /// Treats points less than 0.01 apart as equal, so movement stops before float error can make
    /// the enemy jitter around its target.
    /// </summary>
    protected bool IsEqual(Vector3 point1, Vector3 point2) {
        return (true == point1.Equals(point2)) || (0.01f > (point1 - point2).magnitude);
    }

    /// <summary>
    /// 유효거리 안에 있는지 체크.
    /// </summary>
    protected bool IsWithinSight(float dist) {
        return ( dist <= fDistanceCheck );
    }

    /// <summary>
    /// 근거리 몬스터 유효거리 안에 있는지 체크
    /// </summary>
    protected bool IsWithinMeleeAttackRange(Vector3 position) {
        // Uses rangeFindTarget, so this is the melee trigger distance from SetInfoAndLevel, not
        // the per-timing hit range.
        RangeAttribute RA = new RangeAttribute(rangeFindTarget.min, rangeFindTarget.max);
        Vector3 heading = position - this.gameObject.transform.position;
        
        // The depth gap must be below kFindRangeZ and the full 3D distance within the band,
        // inclusive at both ends.
        return
			(kFindRangeZ > Mathf.Abs(position.z - this.transform.position.z) &&
             RA.max >= heading.magnitude && RA.min <= heading.magnitude);
    }

    /// <summary>
    /// 원거리 몬스터 유효거리 있는지 체크
    /// </summary>
    protected bool IsWithinFireballAttackRange(Vector3 position) {
        // Same test as the melee check but with the projectile distance band.
        RangeAttribute RA = rangeAttackFireball;
        Vector3 heading = position - this.gameObject.transform.position;
        
        return
			(kFindRangeZ > Mathf.Abs(position.z - this.transform.position.z) &&
             RA.max >= heading.magnitude && RA.min <= heading.magnitude);
    }
	
    #region Monster dissolve
    /// <summary>
    /// Called each frame after the death clip ends. The first call swaps every renderer to the
    /// dissolve shader; later calls raise _SliceAmount over _dissolveTime seconds, and the last one
    /// hands out the reward.
    /// </summary>
    protected void BurnCharacterToDeath() {

        if( !bBurnToDie ) {
            bBurnToDie = true;
            for( int i = 0; i < _skinnedMeshRendererList.Count; i++ ) {
                Renderer child = _skinnedMeshRendererList[i]._renderer;
                // Swapping the shader on the material instance from Awake replaces the rim-lit
                // look of rim-lit renderers for good.
                child.material.shader = Shader.Find("RalladorShader/DissolveTexture");
                child.material.SetFloat("_SliceAmount", _dissolveStartValue);
                child.material.SetTexture("_SecondTex", _matrixTexture);
                child.material.SetTexture("_SliceGuide", _dissolveGuideTexture);
            }
        } else {
            if (_dissolveCurrTime < _dissolveTime) {
                for( int i = 0; i < _skinnedMeshRendererList.Count; i++ ) {
                    Renderer child = _skinnedMeshRendererList[i]._renderer;
                    // The amount is scaled by 1.1 and ends at 1.1. Halfway through, with start 0
                    // and destination 1, it is 1.1 × 0.5 = 0.55.
                    child.material.SetFloat("_SliceAmount", 1.1f * Mathf.Lerp(_dissolveStartValue,
                                                                                         _dissolveDestValue,
                                                                                         _dissolveCurrTime / _dissolveTime));
                }
                _dissolveCurrTime += Time.deltaTime;
            }
            else {
                // Deactivating first makes Update return before the dead branch, so the reward
                // below is given once.
                SetActive(false);
                for( int i = 0; i < _skinnedMeshRendererList.Count; i++ ) {
                    Renderer child = _skinnedMeshRendererList[i]._renderer;
                    child.material.SetFloat("_SliceAmount", 1.1f);
                }
                
                // Base souls for the tier plus twice the level constant, scaled by the difficulty
                // multiplier, plus 0.3 per dungeon level, then truncated. With base 5, a level
                // constant of 1, a multiplier of 1.5 and dungeon level 10, that gives (5 + 2) ×
                // 1.5 + 3 = 13.5, so 13 souls.
                int blackSoulCount = (int)((Constants.BlackSoulCount[nMonsterType] + Constants.valOfMonsterLevel * 2) * Constants.valOfGetBlackSoul[(int)GameInformationStorage.GetSharedInstance().GetStageDifficulty()] + GetDungeonLevel() * 0.3f);
                GameStageManager.GetSharedInstance().SetAddingBlackSoulInGame(blackSoulCount);
                AudioManager.GetSharedInstance().PlaySoundWithName(Constants.SOUND_GET_BLACK_SOUL_2);
                GameUIManager.GetSharedInstance().ShowBlackSoul();
                GameUIManager.GetSharedInstance().MonsterCounter();
                EffectManager.GetSharedInstance().CreateBlackSoul(this.gameObject.transform.position);
                CharacterManager.GetSharedInstance().MonsterIsDead( this, nGroupNumber  );
                MissionManager.Instance().KillMonster(this.name);
                GameInformationStorage GIS = GameInformationStorage.GetSharedInstance();
                EvolveWeaponInformation evolve = GIS.GetCurrentCharacterType() == CharacterType.AMOS ? GIS.GetAmosEvolveWeaponInfo(GIS.GetCurrentCharacterEquipmentWeapon()) : GIS.GetAndraEvolveWeaponInfo(GIS.GetCurrentCharacterEquipmentWeapon());
                if (evolve.targetMonster == stringName && (evolve.missionType == Constants.MISSION_TYPE.COMMON_STAGE_MONSTER_KILL || evolve.missionType - Constants.MISSION_TYPE.EASY_STAGE_MONSTER_KILL == (int)GIS.GetStageDifficulty()))
                    GIS.SetEvolveMonsterKillAtOneStage((int)GIS.GetCurrentCharacterType());
            }
        }
    }
    #endregion Monster dissolve
    
    /// <summary>
    /// Gives the level used for the soul reward, by game type; any other type gives 0.
    /// </summary>
    private int GetDungeonLevel() {
        int dungeonLevel = 0;
        int currentDifficulty = (int)GameInformationStorage.GetSharedInstance().GetStageDifficulty();
        int currentDungeonForDifficulty = (GameInformationStorage.GetSharedInstance().GetCurrentDungeonForDifficulty(currentDifficulty) + 1);
        // Maps the stage index into 1 to 9 within its dungeon. Stage 10 gives 1 and stage 18 gives
        // 9.
        int currentStageForDifficulty = (GameInformationStorage.GetSharedInstance().GetCurrentStageForDifficulty(currentDifficulty) % 9 == 0) ? 9 : (GameInformationStorage.GetSharedInstance().GetCurrentStageForDifficulty(currentDifficulty) % 9);
        
        if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.STAGEGAME) {
            // Turns the dungeon and stage into one stage number. The second dungeon (index 1) and
            // stage 3 give 1 × 9 + 3 = 12.
            dungeonLevel = (int)GameInformationStorage.GetSharedInstance().GetStageLevel((currentDungeonForDifficulty - 1) * 9 + currentStageForDifficulty);
        }
        else if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.WAVEGAME) {
            // Wave levels grow linearly with the group number.
            dungeonLevel = (int)(Constants.waveLevelBaseVal + Constants.waveLevelMultipleVal * nGroupNumber);
        }
        else if( (GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.TIMEATTACK) ) {
            dungeonLevel = (int)fLevel;
        }
        
        return dungeonLevel;
    }
    
    /// <summary>
    /// Returning true from an override skips the normal attack and chase logic for that frame.
    /// </summary>
    protected virtual bool CheckBossAttack() {
        return false;
    }
    
    /// <summary>
    /// Runs one frame in this order: spawn countdown, death effect, death dissolve, knockdown and
    /// stand-up, the hit recovery, then either the active attack's timing or movement toward the
    /// current target.
    /// </summary>
    void Update() {
        if( true == bNeverBorn ) {
            if( (true == bReadyToPlaySpawnEffect ) && ( 0 <= nSpawnEffect) ) {
                if( 0 < fSpawnEffectTime ) {
                    fSpawnEffectTime -= Time.deltaTime;
                }
                else {
                    bReadyToPlaySpawnEffect = false;
                    
                    // When the stage value for the current difficulty is -2, the enemy spawns with
                    // no effect or sound.
                    if (GameInformationStorage.GetSharedInstance().GetCurrentStageForDifficulty((int)GameInformationStorage.GetSharedInstance().GetStageDifficulty()) != -2) {
                        EffectManager.GetSharedInstance().ShowEffectWithTypeAndPosition(nSpawnEffect, positionSpawn);
                        CharacterManager.GetSharedInstance().PlaySpawnMonsterSound(nMonsterType);
                    }
                }
            }
            
            if( 0 >= fSpawnTime ) {
                // The enemy is teleported to its spawn point only when the timer ends, so it can
                // wait elsewhere until then.
                this.gameObject.transform.position = positionSpawn;
                
                bActive = true;
                bNeverBorn = false;
            }
            else {
                fSpawnTime -= Time.deltaTime;
            }
        }
        else {
            // Runs before the active check so the death effect still fires when the enemy finishes
            // dissolving first.
            if( true == bBeginDeathEffectCountdown && 0 <= nDeathEffect) {
                if ( 0 < fDeathEffectTime ) {
                    fDeathEffectTime -= Time.deltaTime;
                }
                else {
                    bBeginDeathEffectCountdown = false;
                    EffectManager.GetSharedInstance().ShowEffectWithTypeAndPosition(nDeathEffect, this.gameObject.transform.position);
                }
            }
            
            if( false == IsActive() ) {
                return;
            }
            
            if( true == IsDead() ) {
                // Dissolving waits for the death clip to finish; the 1x1Plane child is hidden
                // first.
                if( false == this.animation.isPlaying ) {
                    Transform colider = this.transform.Find("1x1Plane");
                    if ( null != colider ) {
                        colider.gameObject.SetActive(false);
                    }
                    
                    BurnCharacterToDeath();
                }
                return;
            }
            else if( true == IsDown() ) {
                // When the knockdown clip ends the enemy stands up, unless SetCharacterStateToDie
                // pinned it down.
                if( this.animation[stringAnimationName].length <= this.animation[stringAnimationName].time ) {
                    if( false == bEndTimeAttack )
                        MakeCharacterStandup();
                }
                else {
                    // Knockback runs during the first 40% of the clip, moving the full offset over
                    // that time. For a 1 second clip each frame moves headingKnockback × deltaTime
                    // / 0.4.
                    float knockbackTime = this.animation[stringAnimationName].length * 0.4f;
                    if( knockbackTime > this.animation[stringAnimationName].time ) {
                        if( false == bEndTimeAttack ) {
                            Vector3 positionNew = CharacterManager.GetSharedInstance().GetSafeCharacterPosition(this.gameObject.transform.position, headingKnockback * Time.deltaTime / knockbackTime);

                            // Sector Event
                            this.gameObject.transform.position = CheckPositionForSectorEvent(positionNew);
                        }
                    }
                }
                return;
            }
            else if( true == IsStandingUp() ) {
                // After the get-up clip, SetAutoControlIdle also restarts the AI timer so the next
                // plan is made later.
                if( this.animation[stringAnimationName].length <= this.animation[stringAnimationName].time ) {
                    if( false == bEndTimeAttack )
                        SetAutoControlIdle();
                }
                return;
            }
            else {
                // A finished damage clip returns the enemy to idle so the attack and chase logic
                // below can run again.
                if( true == stringAnimationName.Contains("damage") ) {
                    if( this.animation[stringAnimationName].length <= this.animation[stringAnimationName].time ) {
                        SetActionIdle();
                    }
                }
            }
            
            if(true == CheckBossAttack()) {
            	return;
            }
            
            PlayerObject player = CharacterManager.GetSharedInstance().GetPlayerObject();
            // A dead or inactive player makes the enemy idle each frame.
            if( (true == player.IsDead()) || (true == !player.IsActive())) {
                SetAutoControlIdle();
                return;
            }
            
            if( true == IsAttacking() ) {
                // Seconds since this attack started, compared with every timing value below.
                float nowTime = Time.time - fAttackBeginTime;

                ////////////////////////////////////////////////////////// Sector Event
                if(fSlidingAttackDistanceX > fSlidingAttackDistanceAlreadyMovedX || 
                   Mathf.Abs(fSlidingAttackDistanceZ) > Mathf.Abs(fSlidingAttackDistanceAlreadyMovedZ)) {
                    // Each frame moves only the part of the slide not yet covered. For a 2 unit
                    // slide over 0.5 seconds, at 0.25 seconds the total should be 1; if 0.8 is
                    // already covered this frame moves 0.2. The slide ends once the amount covered
                    // reaches the distance.
                    if(nowTime > fSlidingAttackBeginTime) {
                        float xFactor = 0;
                        float yFactor = 0;
                        float zFactor = 0;
                        if(0 < fSlidingAttackDuration) {
                                float nowDurationTime = nowTime - fSlidingAttackBeginTime;
                                float factor = nowDurationTime / fSlidingAttackDuration;
                                
                                if(fSlidingAttackDistanceX> fSlidingAttackDistanceAlreadyMovedX) {
                                    xFactor = (fSlidingAttackDistanceX * factor) - fSlidingAttackDistanceAlreadyMovedX;
                                    fSlidingAttackDistanceAlreadyMovedX += xFactor;
                                }
                                
                                if(Mathf.Abs(fSlidingAttackDistanceZ) > Mathf.Abs(fSlidingAttackDistanceAlreadyMovedZ)) {
                                    zFactor = (fSlidingAttackDistanceZ * factor) - fSlidingAttackDistanceAlreadyMovedZ;
                                    fSlidingAttackDistanceAlreadyMovedZ += zFactor;
                                }
                        }
                        else {
                            // A duration of 0 or less makes the whole slide happen in one frame
                            // and marks both axes finished.
                            xFactor = fSlidingAttackDistanceX;
                            zFactor = fSlidingAttackDistanceZ;
                            
                            fSlidingAttackDistanceAlreadyMovedX = 100.0f;
                            fSlidingAttackDistanceAlreadyMovedZ = 100.0f;
                        }
                            
                        // Slide distances are stored as forward amounts, so the x step is flipped
                        // for a left-facing enemy.
                        if(IsLookingLeft(this.transform)) {
                            xFactor *= -1.0f;
                        }
                        
                        // The jump rises 0.1 per frame up to height 1 while the time since the
                        // attack start is under half the slide duration, then falls 0.1 per frame
                        // to 0.
                        if(bJump) {
                            if((fSlidingAttackDuration / 2.0f) > nowTime) {
                                yFactor = this.gameObject.transform.position.y + 0.1f;
                                yFactor = (yFactor > 1.0f) ? 1.0f : yFactor;
                            }
                            else {
                                yFactor = this.gameObject.transform.position.y - 0.1f;
                                yFactor = (yFactor < 0.0f) ? 0.0f : yFactor;
                            }
                        }
                        
                        Vector3 positionNew = CharacterManager.GetSharedInstance().GetSafeCharacterPosition(this.gameObject.transform.position, new Vector3(xFactor, 0, zFactor));
                        // Without a jump yFactor stays 0, so a sliding enemy is placed at height
                        // 0.
                        positionNew = new Vector3(positionNew.x, yFactor, positionNew.z);
                            
                        this.gameObject.transform.position = positionNew;
                        SetPositionTarget(positionNew);

                        // Sector Event
                        GameStageManager.GetSharedInstance().CheckCharacterPositionEvent();
                    }
                }

                AttackInformation info = monsterInformation.listAttacks[this.nAttackTypeCurrent];
                
                // Each timing entry of the current attack fires its slide, effect, sound,
                // projectile and hit once, gated by the checker with the same index.
                for(int cntList = 0; cntList < info.listAttackTimes.Count; ++cntList) {
                    AttackTimeInformation attackTimeInfo = info.listAttackTimes[cntList];
                    BOOL_ATTACK_CHECKER attackChecker = listAttackChecker[cntList];
                    
                    if(true == attackChecker.bReadyToMove && true == bSlindingAttackReadyToSet) {
                        bSlindingAttackReadyToSet = false;
                        attackChecker.bReadyToMove = false;
                        
                        if(true == attackTimeInfo.bJump) {
                            // A jump covers 85% of the x gap to the player and the whole z gap.
                            Vector3 distance = player.gameObject.transform.position - this.gameObject.transform.position;

                            fSlidingAttackDistanceX = Mathf.Abs(distance.x * 0.85f);
                            fSlidingAttackDistanceZ = distance.z;
                            fSlidingAttackDistanceAlreadyMovedZ = 0;
                            
                            bJump = true;
                        }
                        else {
                            // A plain slide moves fMoveDistance forward along x only; z is marked
                            // finished.
                            fSlidingAttackDistanceX = attackTimeInfo.fMoveDistance;
                            fSlidingAttackDistanceZ = 0;
                            fSlidingAttackDistanceAlreadyMovedZ = 100.0f;
                        }
                        
                        fSlidingAttackDistanceAlreadyMovedX = 0;
                        fSlidingAttackBeginTime = attackTimeInfo.fMoveTime;
                        fSlidingAttackDuration = attackTimeInfo.fMoveDuration;
                        // This timing entry also sets the depth and distance band the melee hits
                        // check.
                        kAttackRangeZ = attackTimeInfo.fSightRangeZ;
                        rangeAttackMelee = new RangeAttribute(attackTimeInfo.fMinAttackRangeMelee, attackTimeInfo.fMaxAttackRangeMelee);
                    }
                    
                    if((0 <= attackTimeInfo.nEffectType) &&
                       (true == attackChecker.bReadyToPlayEffect) &&
                       (attackTimeInfo.fEffectTime <= nowTime)) {
                        EffectManager.GetSharedInstance().ShowEffectWithType(attackTimeInfo.nEffectType, this.gameObject.transform);
                        attackChecker.bReadyToPlayEffect = false;
                    }
    
                    if((null != attackTimeInfo.stringSound) &&
                       (false == attackTimeInfo.stringSound.Equals(string.Empty)) &&
                       (true == attackChecker.bReadyToPlaySound) &&
                       (attackTimeInfo.fSoundTime <= nowTime)) {
                        if(null != AudioManager.GetSharedInstance()) {
                            AudioManager.GetSharedInstance().PlaySoundWithName(attackTimeInfo.stringSound);
                        }
                        attackChecker.bReadyToPlaySound = false;
                    }
                    
                    if((0 <= attackTimeInfo.nFireballType) &&
                       (true == attackChecker.bReadyToShootFireball) &&
                       (attackTimeInfo.fBeginTime <= nowTime)) {
                        // A shooting entry clears its hit flag so it never also deals melee
                        // damage.
                        FireWeapon(attackTimeInfo);
                        attackChecker.bReadyToShootFireball = false;
                        attackChecker.bReadyToHit = false;
                    }

                    
                    if((true == attackChecker.bReadyToHit) &&
                       (0 > attackTimeInfo.nFireballType) &&
                       (attackTimeInfo.fBeginTime <= nowTime) &&
                       (attackTimeInfo.fEndTime >= nowTime)) {
                        // While the player is down, standing up, dead, dashing, inactive or
                        // protected after getting up, the hit is skipped but stays armed, so it
                        // can still land later in the window.
                        if((true == player.IsDown()) ||
                           (true == player.IsStandingUp()) ||
                           (true == player.IsDead()) ||
                           (true == player.IsDash()) ||
                           (false == player.IsActive()) ||
                           (true == player.GetFlagIgnoreDamageAtGetUp())){
                            continue;
                        }
                        
                        RangeAttribute RA = rangeAttackMelee;
                        Vector3 distance = CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position - this.gameObject.transform.position;
                        
                        // The hit lands only inside the depth limit and the distance band of this
                        // timing entry.
                        if((kAttackRangeZ >= Mathf.Abs(distance.z)) && (RA.max >= distance.magnitude && RA.min <= distance.magnitude)) {
                            // Direction 2 hits on either side, 0 only in front (the player is on
                            // the side the enemy faces), and 1 only behind.
                            if((2 == attackTimeInfo.nAttackDirection) ||
                               (0 == attackTimeInfo.nAttackDirection && ((IsLookingLeft(this.gameObject.transform) && 0 > distance.x) || (IsLookingRight(this.gameObject.transform) && 0 < distance.x))) ||
                               (1 == attackTimeInfo.nAttackDirection && ((!IsLookingLeft(this.gameObject.transform) && 0 > distance.x) || (!IsLookingRight(this.gameObject.transform) && 0 < distance.x))) ) {
                                // The push points away from the enemy along x; its sign follows
                                // which side the player is on.
                                float pushDistance = attackTimeInfo.fPushDistance * ((distance.x > 0) ? 1.0f : -1.0f);
                                // Damage is the timing's damage plus the difficulty bonus; 10 on
                                // difficulty 1 becomes 12.
                                player.SetAttackDamage(attackTimeInfo.nDamage + this.nStageDifficulty, this.gameObject.transform.position, info.nStatusEffect, pushDistance);
                                attackChecker.bReadyToHit = false;
                            }
                        }
                    }
                }
            }
            else {
                // When in range, CheckAttackRange already started an attack or, during cooldown,
                // went idle; either way the frame ends and the enemy stands still.
                if( true == !bEscape && null != CharacterManager.GetSharedInstance().GetPlayerGameObject() && true == CheckAttackRange() ) {
                    return;
                }
                
                // Once the current plan's time is up, CheckAutoControl chooses a new target; until
                // then the enemy keeps walking toward positionTarget.
                if( Time.time - fStatusBeginTime > fStatusDuration ) {
                    CheckAutoControl();
                } else {
                if( false == IsEqual(positionTarget, this.gameObject.transform.position) ) {
                    // The step is fSpeedCurrent × deltaTime along the normalized direction to the
                    // target.
                    float distanceTime = fSpeedCurrent * Time.deltaTime;
                        
                        Vector3 positionCheck = positionTarget - this.gameObject.transform.position;
                        positionCheck /= positionCheck.magnitude;
                        positionCheck *= distanceTime;
                    
                    Vector3 positionNew = CharacterManager.GetSharedInstance().GetSafeCharacterPosition(this.gameObject.transform.position, positionCheck);
                        
                        // When obstacles block the whole step, the enemy takes the next waypoint
                        // or, with none left, stops and idles.
                        if(IsEqual(positionNew, this.gameObject.transform.position)) {
                            if(0 < listPositions.Count) {
                                positionNew = listPositions[0];
                                listPositions.RemoveAt(0);
                                
                                SetPositionTarget(positionNew);
                            }
                            else {
                                this.gameObject.transform.position = positionNew;
                                SetActionIdle();
                            }
                        }
                        else {
                            positionCheck = positionNew - this.gameObject.transform.position;
                            
                            this.gameObject.transform.position = positionNew;
                            // Unforced turns are limited to one every 0.4 seconds so small
                            // sideways moves do not flip the enemy back and forth.
                            RotateCharacterForDirection(positionCheck, this.gameObject.transform, false);
                            
                            if(false == stringAnimationName.Equals("run")) {
                                stringAnimationName = "run";
                                this.animation.CrossFade(stringAnimationName);
                                this.gameObject.GetComponent<AudioSource>().Stop();
                                characterState = Constants.CHARACTER_STATE.CHARACTER_STATE_RUN;
                            }                        
                        }
                    }
                    else {
                        // On reaching the target the enemy takes the next waypoint or, with none
                        // left, idles and restarts the plan timer.
                        if(characterState != Constants.CHARACTER_STATE.CHARACTER_STATE_IDLE) {
                            if(0 < listPositions.Count) {
                                Vector3 positionNew = listPositions[0];
                                listPositions.RemoveAt(0);
                                
                                SetPositionTarget(positionNew);
                            }
                            else {
                                SetActionIdle();
                                SetAutoControlIdle();
                            }
                        }
                    }
                }                
            }
        }
    }
    
    /// <summary>
    /// Stops in place, drops all waypoints and restarts the plan timer; fStatusDuration is kept, so
    /// the next plan comes after the same wait.
    /// </summary>
    protected void SetAutoControlIdle() {
        SetActionIdle();
        
        listPositions.Clear();
        SetPositionTarget(this.gameObject.transform.position);
        
        fStatusBeginTime = Time.time;
        fSpeedCurrent = fSpeed;
    }
    
    /// <summary>
    /// Chooses the next plan: after an escape request it circles to the player's side or back,
    /// otherwise it attacks if in range or closes in. It always starts from a reset idle state.
    /// </summary>
    protected virtual void CheckAutoControl() {
        SetAutoControlIdle();
        
        PlayerObject player = CharacterManager.GetSharedInstance().GetPlayerObject();
        if((null == CharacterManager.GetSharedInstance().GetPlayerGameObject()) ||
           (true == player.IsDead()) || (true == !player.IsActive())) {
            SetActionIdle();
            return;
        }
        
        Vector3 positionDestination;
        Vector3 heading = CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position - this.gameObject.transform.position;
        
        // The escape plan runs once per request, lasts 1 or 2 seconds, and uses a random side
        // offset of ±2 applied on z.
        if (true == bEscape) {
            bEscape = false;
            
            fStatusDuration = Random.Range(1, 3);
            float zDistance = Random.Range(0, 2) == 0 ? fAIDistanceFactor : -fAIDistanceFactor;
            
            positionDestination = CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position + new Vector3(0, 5, zDistance);
            // Probes the offset point 5 units above the player; if CheckRaycast fails, the side
            // offset becomes -1.
            if(false == CharacterManager.GetSharedInstance().CheckRaycast(positionDestination)) {
                zDistance = -1;
            }
            
            // Here the enemy is in front of the player. With the player at x 5 and the enemy at x
            // 10, the enemy goes to about x 8 at the side offset, then x 5 beside the player, then
            // x 2 behind, and ends at x 4.5 on the player's line.
            if((IsLookingRight(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform) && 0 > heading.x) ||
               (IsLookingLeft(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform) && 0 < heading.x)) {
                positionDestination = CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position + new Vector3(0, 0, zDistance);
                listPositions.Add(positionDestination);
                
                heading /= heading.magnitude;
                heading *= 3;
                
                positionDestination = new Vector3(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.x - heading.x, CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.y, positionDestination.z);
                SetPositionTarget(positionDestination);
                
                positionDestination = new Vector3(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.x + heading.x, CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.y, positionDestination.z);
                listPositions.Add(positionDestination);
                
                positionDestination = new Vector3(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.x + heading.x / 6, positionDestination.y, CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.z);
                listPositions.Add(positionDestination);
            }
            else if((IsLookingRight(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform) && 0 < heading.x) ||
               (IsLookingLeft(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform) && 0 > heading.x)) {
                // Here the enemy is behind the player and moves to a quarter of the gap from the
                // player. From x 1 with the player at x 5 it walks to x 4.
                heading /= 4;
                positionDestination = new Vector3(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.x - heading.x, 
                                                    CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.y, 
                                                    CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.z);
                SetPositionTarget(positionDestination); 
            }
            else {
                // Otherwise the enemy moves 2 units to the side opposite the player's facing, with
                // the side offset, then to a third of that distance on the player's line.
                float xDistance = fAIDistanceFactor;
                
                if(IsLookingRight(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform)) {
                    xDistance *= -1;
                }
                
                positionDestination = new Vector3(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.x + xDistance, 
                                                    CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.y, 
                                                    CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.z + zDistance);
                SetPositionTarget(positionDestination); 
                
                positionDestination = new Vector3(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.x + xDistance / 3, 
                                                    CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.y, 
                                                    CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.z );
                
                listPositions.Add(positionDestination);     
            }
            
            return;
        }
        
        
        
        fSpeedCurrent = fSpeed;
        // The next plan comes after 0.5 to 2.0 seconds, since the integer range is 5 to 20.
        fStatusDuration = Random.Range(5, 21) / 10.0f;
        
        // CheckAttackRange may start an attack here; only when it does not does the enemy pick a
        // chase target.
        if(false == CheckAttackRange()) {
            float maxAttackRange = 0.0f;
            
            // Enemies with only ranged attacks keep the projectile distance; all others use the
            // melee trigger range.
            if(monsterInformation.listAttacks.Count == nNumberOfShootingOnlyTypeAttack) {
                maxAttackRange = rangeAttackFireball.max;
            }
            else {
                maxAttackRange = rangeFindTarget.max;
            }
            
            heading = CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position - this.gameObject.transform.position;
            
            // Within 90% of that range only the depth is matched: the target keeps the enemy's x
            // and takes the player's y and z. With a range of 2, a distance of 1.5 is under 1.8,
            // so the enemy only lines up.
            if(heading.magnitude < maxAttackRange * 0.9f) {
                heading = new Vector3(this.gameObject.transform.position.x, CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.y, CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.z);
                SetPositionTarget(heading);
            } else {
                // Farther away, the enemy heads for a point 0.7 units before the player on its own
                // side.
                if( 0 < heading.x ) {
                    heading = new Vector3(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.x - 0.7f, CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.y, CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.z);
                } else {
                    heading = new Vector3(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.x + 0.7f, CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.y, CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.z);
                }
                SetPositionTarget(heading); 
            }
        }
    }
    
    /// <summary>
    /// Starts an attack when the player is within range and returns whether it did. Melee-only and
    /// ranged-only enemies use their own range. Mixed enemies prefer melee and fire projectiles
    /// only rarely.
    /// </summary>
    protected virtual bool CheckAttackRange() {
        // 공격 타입이 근거리만 있다면.
        if(0 == this.nNumberOfShootingOnlyTypeAttack) {
            if(IsWithinMeleeAttackRange(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position)) {
                // The forced turn makes the enemy face the player before the attack, whatever the
                // turn limit.
                RotateCharacterForDirection(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position - this.gameObject.transform.position, this.gameObject.transform, true);
                Attack(true);
                return true;
            }
        }
        else if(monsterInformation.listAttacks.Count == this.nNumberOfShootingOnlyTypeAttack) {
            // 공격 타입이 전부 원거리만 있다면...
            if(IsWithinFireballAttackRange(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position)) {
                fireballTargetPosition = CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position;
                RotateCharacterForDirection(fireballTargetPosition - this.gameObject.transform.position, this.gameObject.transform, true);
                Attack(false);
                return true;
            }
        }
        else {
            // 공격 타입이 혼합형이라면...
            if(IsWithinMeleeAttackRange(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position)) {
                RotateCharacterForDirection(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position - this.gameObject.transform.position, this.gameObject.transform, true);
                Attack(true);
                return true;
            }
            else if(IsWithinFireballAttackRange(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position)) {
                // Random.Range(0, 150) gives 0 with a 1 in 150 chance, so each check in projectile
                // range starts a ranged attack with that chance.
                int judge = Random.Range(0, 150);   // 이 부분은 조절하면 몬스터의 원거리 공격 빈도가 달라진다.
                if(0 == judge) {
                    fireballTargetPosition = CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position;
                    RotateCharacterForDirection(fireballTargetPosition - this.gameObject.transform.position, this.gameObject.transform, true);
                    Attack(false);
                    return true;
                }
            }
        }
        return false;
    }
    
    private void FireWeapon(AttackTimeInformation info) {
        // Aims at the position saved when the attack was chosen and adds the difficulty bonus to
        // the damage.
        FireballManager.GetSharedInstance().ShootFireball(info.nFireballType, this.gameObject.transform, fireballTargetPosition, info.nDamage + this.nStageDifficulty, info.fFireballRadius, info.fFireballSpeed);
    }
    
    /// <summary>
    /// Faces the target right (yaw 90) or left (yaw 270) by the sign of heading.x and keeps the x
    /// tilt. A zero x leaves the facing but still restarts the turn limit.
    /// </summary>
    protected void RotateCharacterForDirection(Vector3 heading, Transform target, bool forceChange = false) {
        if(0.4f > Time.time - fLastRotation && false == forceChange) {
            return;
        }
        
        fLastRotation = Time.time;
        
        if(0 < heading.x) {
            target.rotation = Quaternion.Euler(target.rotation.eulerAngles.x, 90, 0);
        }
        else if(0 > heading.x) {
            target.rotation = Quaternion.Euler(target.rotation.eulerAngles.x, 270, 0);
        }
    }
     
    protected bool IsLookingRight(Transform tempTransform) {
        // Only a yaw strictly between 85 and 95 counts as facing right, which matches the 90 set
        // by RotateCharacterForDirection.
        return (85 < tempTransform.eulerAngles.y && 95 > tempTransform.eulerAngles.y);
    }
    
    protected bool IsLookingLeft(Transform tempTransform) {
        // Only a yaw strictly between 265 and 275 counts as facing left.
        return (265 < tempTransform.eulerAngles.y && 275 > tempTransform.eulerAngles.y);
    }
    
    public void ActivateMonster() {
        // Enables the GameObject; the spawn countdown in Update still decides when the enemy
        // becomes active.
        this.gameObject.SetActive(true);
    }
    
    public void SetSpawnTime(float stime) {
        // Seconds before the enemy appears at its spawn point; 0 or less spawns it on the next
        // Update.
        fSpawnTime = stime;
    }
    
    public int GetSpawnEffect() {
        return nSpawnEffect;
    }
    
    public float GetSpawnEffectTime() {
        // Returns the remaining delay, because Update counts this field down in place.
        return fSpawnEffectTime;
    }
}
