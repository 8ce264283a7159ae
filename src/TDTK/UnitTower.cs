/*
 * Runs a tower unit: after initialisation, coroutines scan for targets, fire pooled shoot objects
 * on a cooldown, and drive per-type mechanics such as stacking haste, decaying damage, shrinking
 * range, timed buffs and temporary clones. InitTower has to run before the tower acts, because it
 * registers the tower with BuildManager, records its value and starts the coroutines that match
 * its type. Building handles both construction and deconstruction; the deconstruct path started by
 * Sell raises onSoldE, unregisters the tower, refunds non-clones, destroys one random clone it
 * produced and calls Dead to fade out. UpgradeToNextTower replaces this GameObject with a new
 * instance, while UpgradeWithElement changes this instance in place and rebuilds it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.TowerDefinitions;
using EleTD;

namespace TDTK
{
    public class UnitTower : Unit, IUnit
    {
        [HideInInspector] public string description = "";

        public delegate void PlayConstructAnimation();
        public delegate void PlayDeconstructAnimation();

        /// <summary>
        /// Optional hooks. Building calls the matching one a frame after a build or unbuild with a
        /// nonzero duration starts, and only when it is assigned.
        /// </summary>
        public PlayConstructAnimation playConstructAnimation;
        public PlayDeconstructAnimation playDeconstructAnimation;

        public int index; 
        
        [Header("Tower Settings")]
        public _TowerType type;
        
		/// <summary>
		/// Awake replaces any Inspector value with the SpriteRenderer on the first child. Hide,
		/// Show, the sold fade and the Atom and Runic mechanics all recolour or toggle this
		/// renderer.
		/// </summary>
		public SpriteRenderer spRenderer;

        /// <summary>
        /// Prefab spawned for each shot. InitTower picks it by tower type, and UpgradeWithElement
        /// swaps it for an elemental composite. TurretRoutine pre-pools three copies after its
        /// first frame, and InitTower sets this field in the same call that starts that coroutine.
        /// </summary>
        public Transform shootObject;
        
        /// <summary>
        /// aoeRadius and range are stored unscaled. The getters divide them by 64.5, so a range of
        /// 645 is reported as 10.
        /// </summary>
        [Space(10)]
        public float aoeRadius;
        public float cooldown;
        public float damage;
        public float range;
        /// <summary>
        /// MagicActivate compares this against range plus the next shrink step before it lets the
        /// range shrink further.
        /// </summary>
        [HideInInspector] public float minRange;
        
        public _BuffPriority buffPriority;
        
        /// <summary>
        /// Passed as-is, without the 64.5 scaling used by range, to the ability processors and to
        /// the Trickery neighbour query.
        /// </summary>
        public float abilityRange;
        [HideInInspector] public float abilityEffectMultiplier;
        /// <summary>
        /// Added to tidalDmgAddition on each Tidal shot while the AOE reduction is still below
        /// aoeRadius.
        /// </summary>
        public float abilityDamage;

        [HideInInspector] public float abilityMultiplier;
        /// <summary>
        /// Read from the buffing tower by BlackSmithBuff and WellBuff and copied into the buffed
        /// tower's multiplier fields.
        /// </summary>
        [HideInInspector] public float buffMultiplier;
        
        /// <summary>
        /// Hail towers call this on every fourteenth attack with GetDamage() and an Attack that has
        /// no Shoot. It has to be assigned for such towers, or invoking the null delegate throws.
        /// </summary>
        [HideInInspector] public  System.Func<float, Attack, float> DamageMethod;	
        [HideInInspector] public  System.Func<float, HitShoot, float> AoeRadiusMethod;

        [HideInInspector] public AudioClip HitSound;
        public AudioClip AbilitySound;
        
        [HideInInspector] public _TargetMode targetMode = _TargetMode.Hybrid;
		
		[HideInInspector] public bool disableInBuildManager = false;
        
        [HideInInspector] public GameObject buildingEffect;
        [HideInInspector] public GameObject builtEffect;

        /// <summary>
        /// Elapsed and total seconds of the current build or unbuild. GetBuildProgress turns them
        /// into a fraction.
        /// </summary>
        [HideInInspector] public float builtDuration;
        [HideInInspector] public float buildDuration;
        
        /// <summary>
        /// Set on the first Sell so that a second Sell returns an error string instead of
        /// deconstructing twice.
        /// </summary>
        [HideInInspector] public bool sold = false;
        
        private bool isSampleTower = false;

        /// <summary>
        /// When false, InitTower starts neither the target scan nor the turret loop. Nova and Vapor
        /// still start a scan of their own.
        /// </summary>
        [HideInInspector] public bool useStandardTurretRoutine = true;
        
        public delegate float PlayShootAnimation();
        public PlayShootAnimation playShootAnimation=null;
        
        public delegate void TowerUpgradedHandler(UnitTower tower);
		//! @brief Event that returns whenever an tower is upgraded
		/*! It returns the newly created tower instance resulted from the upgrade */
        public static event TowerUpgradedHandler onUpgradedE;
        
        public delegate void ConstructionStartHandler(UnitTower tower);
        //! @brief Event that returns when construction or deconstruction is started
        public static event ConstructionStartHandler onConstructionStartE;

        public delegate void ConstructionCompleteHandler(UnitTower tower);
        //! @brief Event that returns when construction or deconstruction is completed
        public static event ConstructionCompleteHandler onConstructionCompleteE;

        public delegate void TowerSoldHandler(UnitTower tower);
		//! @brief Event that returns when selling a tower is started. 
		/*! Cannot be cancelled */
		public static event TowerSoldHandler onSoldE;
        
        
        
        
        /// <summary>
        /// Incremented once per turret attack before the shot is made. Hail uses it to fire its
        /// special attack on every fourteenth attack, and Poison uses it for a super shot on
        /// attacks 4, 8, 12 and so on.
        /// </summary>
        private int attackCounter = 0;
        [HideInInspector] public int killCounter = 0;
        /// <summary>
        /// Updated only by normal shots; a Hail special attack leaves it unchanged.
        /// </summary>
        [HideInInspector] public Unit lastTargetAttacked;
        /// <summary>
        /// Set by Shoot. The Ephemeral, Magic and Tidal routines reset their stacked state once
        /// more than 2 seconds have passed since this time.
        /// </summary>
        protected float lastShootTime;


        [Space(10)]
        public Transform poisonSuperShootObject;


        [HideInInspector] public UnitTower prevLevelTower;
        public UnitTower nextLevelTower;

        public int level = 1;

        /// <summary>
        /// InitTower sets this to the table cost for the level and type, followed by 1 for Periodic
        /// towers and 0 for all others.
        /// </summary>
        [HideInInspector] public List<int> value = new List<int>();

        /// <summary>
        /// Its count feeds both the build duration and the sell multiplier.
        /// </summary>
        public List<int> eleList = new List<int>();

        private bool upgradedWithElement = false;

        /// <summary>
        /// Stays between 0 and 13. IncreaseAtom raises it by one and ResetAtom halves it.
        /// </summary>
        private int AtomCounter = 0;
        /// <summary>
        /// Starts at 1, and ResetLight returns it to 1 rather than 0.
        /// </summary>
        private int lightCounter = 1;

        /// <summary>
        /// Number of haste stacks, capped at 15. Each stack multiplies the cooldown by 0.92.
        /// </summary>
        private int hasteCounter = 0;

        /// <summary>
        /// True means the Runic ability window is closed. RunicCDRoutine clears it for 3-second
        /// windows.
        /// </summary>
        private bool runicOnCD = true;
        private float lastHasteIncreaseTime = -99f;
        /// <summary>
        /// Returned as the Haste cooldown until the first attack calls UpdateHasteCD, so a Haste
        /// tower's first wait uses 0.66 whatever its cooldown field holds.
        /// </summary>
        private float hasteCD = 0.66f;

        public float ephemeralDmgMultiplier = 1f;
        public float ephemeralTimer = 2f;
        public Renderer rendEphemeral;
        /// <summary>
        /// Seconds spent at the minimum Ephemeral multiplier. Once it passes 2, the multiplier
        /// returns to 1.
        /// </summary>
        private float ephemeralMaxTimer = 0;

        /// <summary>
        /// Zero or negative. MagicActivate lowers it by 75 per shot, and GetRange adds it to range
        /// for Magic towers.
        /// </summary>
        private float magicRangeExtension = 0;
        private float tidalAOEReduction = 0;
        private float tidalDmgAddition = 0;

        [Space(5)]

        [HideInInspector] public bool isClone = false;
        /// <summary>
        /// Remaining clone lifetime in seconds, counted down by CloneTimer.
        /// </summary>
        [HideInInspector] public float cloneTimer = 0;
        [HideInInspector] public int cloneParentID = 0;
        private UnitTower cloneParent;

        /// <summary>
        /// Clones this tower has produced. CloneExpired removes them, and selling the tower
        /// destroys one random entry.
        /// </summary>
        private List<UnitTower> cloneList = new List<UnitTower>();
        /// <summary>
        /// Decremented every Update and allowed to go below zero. Clone sets it to 60, and
        /// TrickeryRoutine skips towers for which OnClonedCD is true.
        /// </summary>
        private float clonedCD = 0f;

        public float blacksmithBuff = 0f;
        public float blacksmithBuffMultiplier = 0f;

        /// <summary>
        /// The well buff level and multiplier. TurretRoutine shortens each cooldown wait by
        /// cooldown × wellBuffMultiplier.
        /// </summary>
        public float wellBuff = 0f;
        public float wellBuffMultiplier = 0f;

        private float fadeDuration = 0.35f;

        public int avengerDebuffStack = 0;
        /// <summary>
        /// Damage factor equal to 0.9 raised to the number of active stacks, recomputed by
        /// UpdateAvengerDebuff.
        /// </summary>
        private float avengerDebuff = 1f;


        /// <summary>
        /// Parallel static lists shared by all towers. AddPoint appends to both, and each tower's
        /// OnDrawGizmos draws every stored sphere.
        /// </summary>
        public static List<Vector3> posList = new List<Vector3>();
        public static List<float> radiusList = new List<float>();




        public delegate void UpdateTowerHandler(UnitTower tower);
        public static event UpdateTowerHandler onUpdateTowerE;

        public delegate void TrickedOutHandler();
        public static event TrickedOutHandler onTrickedOutE;






        public void Hide()
        {
            spRenderer.enabled=false;
        }

        public void Show()
        {
            spRenderer.enabled=true;
        }




        public override UnitTower GetUnitTower(){ return this; }

        /// <summary>
        /// Negative damage clamps to 0 before the avenger factor applies. Damage 100 with two
        /// stacks gives 100 × 0.81 = 81.
        /// </summary>
        public override float GetDamage(){ return Mathf.Max(0, damage) * avengerDebuff; }

        /// <summary>
        /// Haste towers use the stacked hasteCD instead of cooldown. Every result is floored at
        /// 0.05, so a cooldown of 0.02 is returned as 0.05.
        /// </summary>
        public override float GetCooldown(){ 
            float cd = cooldown; 
            if(type == _TowerType.Haste) cd = GetHasteTowerCD();
            return Mathf.Max(0.05f,  cd);
        }

        /// <summary>
        /// Magic towers add the current extension before scaling. Range 300 with extension -75
        /// gives 225 / 64.5 ≈ 3.49.
        /// </summary>
        public override float GetRange(){ 
            if(type == _TowerType.Magic) return (range + GetMagicRangeExtension()) / 64.5f;
            return Mathf.Max(0, range) / 64.5f; 
        }


        public override float GetAOERadius(){ return aoeRadius / 64.5f; }



	
        /// <summary>
        /// Sets the tower flag and layer before base.Awake, then takes the SpriteRenderer from the
        /// first child. The prefab therefore needs at least one child, and that child needs a
        /// SpriteRenderer.
        /// </summary>
        public override void Awake()
        {
            isTower = true;
            gameObject.layer = LayerManager.LayerTower();

            base.Awake();

            spRenderer = thisT.GetChild(0).GetComponent<SpriteRenderer>();
        }
        public override void Start(){ base.Start(); }  

        /// <summary>
        /// Prepares a placed tower: it registers the tower with BuildManager, records its value,
        /// starts the coroutines its type needs and picks its shoot object. Clones pass 0 as the
        /// Id, and upgrades pass the old tower's instanceID.
        /// </summary>
        public void InitTower(int Id)
        {
            Init();

            instanceID = Id;  //instance id is for split tower


            BuildManager.AddTower(this);

            bool highPeriodic = type == _TowerType.Periodic;
            value = new List<int>() {  Assets.TowerDefinitions.TowerUtility.GetCost(level, type), highPeriodic ? 1 : 0 };


            if(useStandardTurretRoutine)
            {
                StartCoroutine(ScanForTargetRoutine());
                StartCoroutine(TurretRoutine());
            }



            // Support towers run their processor at fixed intervals: Blacksmith and Well every 15
            // seconds, Polar and Incantation every second, Nova and Vapor every 1.5 seconds.
            if(type == _TowerType.Blacksmith) StartCoroutine(AbilitySupportRoutine(15, EleTowerMechanicManager.ProcessBlackSmithTarget ));
            if(type == _TowerType.Well) StartCoroutine(AbilitySupportRoutine(15, EleTowerMechanicManager.ProcessWellTarget ));

            if(type == _TowerType.Polar) StartCoroutine(AbilitySupportRoutine(1, EleTowerMechanicManager.ProcessPolarTarget  ));
            if(type == _TowerType.Incantation) StartCoroutine(AbilitySupportRoutine(1, EleTowerMechanicManager.ProcessIncantationTarget ));
            // AbilitySupportRoutine holds Nova and Vapor while they have no target, so these two
            // also start a target scan to get one.
            if(type == _TowerType.Nova) 
            { 
                StartCoroutine(AbilitySupportRoutine(1.5f, EleTowerMechanicManager.ProcessNovaTarget ));

                StartCoroutine(ScanForTargetRoutine());
            }

            if(type == _TowerType.Vapor) 
            { 
                StartCoroutine(AbilitySupportRoutine(1.5f, EleTowerMechanicManager.ProcessVaporTarget ));

                StartCoroutine(ScanForTargetRoutine());
            }

            if(type == _TowerType.Ephemeral) StartCoroutine(EphemeralRoutine()); 

            if(type == _TowerType.Runic) StartCoroutine(RunicCDRoutine());



            if(type == _TowerType.Magic) StartCoroutine(MagicRoutine() );

            if(type == _TowerType.Tidal) StartCoroutine(TidalRoutine());

            if(type == _TowerType.Trickery) StartCoroutine(TrickeryRoutine());

            // Most types build a shoot object from damageType and aoeRadius. Ice, Roots and
            // Windstorm are assigned fixed objects only in the PC build, Periodic always gets its
            // own object, and Electricity keeps its prefab value.
            if(type != _TowerType.Windstorm && type != _TowerType.Roots && type != _TowerType.Ice && type != _TowerType.Periodic && type != _TowerType.Electricity)
                shootObject = EleShootObjectManager.SetupShootObject(damageType, aoeRadius).transform;

            // Use hard coded Game Object for Ice, Root and Windstorm
            if(EleTD.EleBuildSetting.IsPCVersion())
            {
                if(type == _TowerType.Ice) shootObject = EleShootObjectManager.GetSOIce().transform;
                else if(type == _TowerType.Roots) shootObject = EleShootObjectManager.GetSORoot().transform;
                else if(type == _TowerType.Windstorm) shootObject = EleShootObjectManager.GetSOWindStorm().transform;
            }

            // Get ShootObject for periodic
            if(type == _TowerType.Periodic)
                shootObject = EleShootObjectManager.GetPeriodicShootObject().transform;
        }


        public float GetBuildDuration()
        {
            return Assets.TowerDefinitions.TowerUtility.GetBuildDuration(eleList.Count, level, type == _TowerType.Periodic);
        }

        /// <summary>
        /// A zero duration skips every yield in Building, so deconstruction, the refund and Dead
        /// all happen within this call.
        /// </summary>
        public void UnBuild()
        {
            StartCoroutine(Building(0, true)); 
        }

        /// <summary>
        /// Starts construction and returns its length in seconds. A zero duration completes
        /// synchronously before this method returns.
        /// </summary>
        public float Build()
        {
            float dur = GetBuildDuration();

            StartCoroutine(Building(dur)); 

            return dur;
        }

        /// <summary>
        /// Drives both directions of the build timer. Construction raises the start and complete
        /// events and spawns builtEffect; deconstruction raises onSoldE and refunds or removes the
        /// tower.
        /// </summary>
        IEnumerator Building(float duration, bool reverse=false)
        {
            construction = reverse ? _Construction.Deconstructing : _Construction.Constructing;
            
            builtDuration = 0; buildDuration = duration;
            
            if(buildingEffect!=null) ObjectPoolManager.Spawn(buildingEffect, thisT.position, thisT.rotation);
        
            if(!reverse && onConstructionStartE!=null) onConstructionStartE(this);
        
            // Waits one frame before calling the animation hook, then adds deltaTime each frame
            // until the elapsed time strictly exceeds the duration.
            if(buildDuration>0)	//if buildDuration is 0 then building is instantaneous
            {
                yield return null;

                if(!reverse && playConstructAnimation!=null) playConstructAnimation();
                else if(reverse && playDeconstructAnimation!=null) playDeconstructAnimation();

                while (true)
                {
                    yield return null;
                    builtDuration += Time.deltaTime;
                    if (builtDuration>buildDuration) break;
                }
            }
            
            construction = _Construction.None;
            
            if(!reverse)
            {
                if(onConstructionCompleteE!=null) onConstructionCompleteE(this);
            
                if(builtEffect!=null) ObjectPoolManager.Spawn(builtEffect, thisT.position, thisT.rotation);
            }
            
            
            if(reverse)
            {
                // Need to invoke before DestroyClone if Destroy
                if(onSoldE!=null) onSoldE(this);

                // Unregistering here keeps BuildManager from listing the tower during its
                // fade-out.
                BuildManager.RemoveTower(this);


                // Clones never refund, so selling a clone cannot generate resources; a sold clone
                // leaves its parent and the clone count as an expired one does.
                if(!isClone)
                {
                    // The refund uses the current level, type and element count through
                    // GetSellValue.
                    ResourceManager.GainResource(GetSellValue());
                }
                else { if(cloneParent!=null) cloneParent.CloneExpired(this); DestroyClone(); }
                
                // Only one randomly chosen clone is destroyed per sale; any others keep running on
                // their timers.
                if(cloneList.Count>0) cloneList[Random.Range(0, cloneList.Count)].DestroyClone();
                
                Dead();
            }
        }



        /// <summary>
        /// Returns a fraction from 0 to 1. With a duration of 4 and 1 second elapsed, construction
        /// reports 0.25 and deconstruction reports 0.75. A zero-duration build clears construction
        /// in the same call, so its zero duration never reaches these divisions.
        /// </summary>
        public float GetBuildProgress()
        {
            if(construction==_Construction.Constructing) return builtDuration/buildDuration;
            if(construction==_Construction.Deconstructing) return (buildDuration-builtDuration)/buildDuration;
            return 0;
        }




		//! Sells the tower.
        public string Sell()
        {
            // Returns an empty string on success and a message if the tower was already sold.
            if(sold) return "Tower already sold";
            sold = true;
			
            UnBuild();

            return "";
        }
        

        /// <summary>
        /// Lowers the sprite's alpha from 1 towards 0. Time advances by deltaTime / 0.35, so the
        /// fade lasts about 0.35 seconds.
        /// </summary>
        public IEnumerator _SoldFadeOut()
        {
            float time=0;
            while (time<1)
            {
                spRenderer.color = new Color(spRenderer.color.r, spRenderer.color.g, spRenderer.color.b,  Mathf.Lerp(1, 0, time));

                time += Time.deltaTime * (1/fadeDuration);
                yield return null;
            }
        }
        
        
        
        public void SetAsSampleTower(UnitTower tower)
        {
            isSampleTower=true;
            // Moves the sample tower far above the play area.
            thisT.position=new Vector3(0, 9999, 0);
        }
        public bool IsSampleTower(){ return isSampleTower; }
        
        public IEnumerator DragNDropRoutine()
        {
            yield return null;
        }
        
        
        
        /// <summary>
        /// Runs the Haste decay check and counts down the clone cooldown every frame.
        /// </summary>
        public override void Update()
        {
            base.Update();
            
            if(type == _TowerType.Haste) CheckHasteCounter();
            clonedCD -= Time.deltaTime;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
        }

        public int GetAttackCounter(){ return attackCounter; }


        /// <summary>
        /// Main attack loop. It waits until there is a target, the tower is not stunned and it is
        /// not under construction, then attacks and waits for the adjusted cooldown. The hail delay
        /// is subtracted from the wait so that the whole cycle still equals the cooldown.
        /// </summary>
        public IEnumerator TurretRoutine()
        {
            //to initiate a set amount shootObject to the pool
            yield return null;
            // Pre-creates three pooled copies of the shoot object.
            ObjectPoolManager.New(shootObject.gameObject, 3);


            yield return null;
            while (true)
            {
                float delay=0;
                while (target==null || stunned || IsInConstruction()) yield return null;

                turretOnCooldown = true;

                // Captured before any delay, so a normal shot uses the target held when the attack
                // began.
                Unit currentTarget = target;

                attackCounter += 1;

                if(type == _TowerType.Haste) IncreaseHasteCounter();
                // Every fourteenth Hail attack plays the hail effect, waits 0.25 seconds and deals
                // direct damage through DamageMethod instead of firing a projectile.
                if(type == _TowerType.Hail && attackCounter%14==0)
                {
                    delay = 0.25f;

                    //Perform hail effect
                    ObjectPoolManager.Spawn(EleTD.EleTowerEffect.GetEffHail(), thisT.position, Quaternion.identity, 2f);

                    yield return new WaitForSeconds(delay);

                    Attack attack = new Attack{SourceTower = this, SourceUnit = this, 
                        TargetUnit = target, Shoot = null, AttackCount = attackCounter};
                    
                    DamageMethod(GetDamage(), attack);
                }
                else
                {
                    StartCoroutine(Shoot(currentTarget));
                    lastTargetAttacked = currentTarget;
                }




                // If either well value is zero, both are cleared, so a partial buff never shortens
                // the wait.
                if(wellBuff ==0 || wellBuffMultiplier==0) { wellBuff=0; wellBuffMultiplier=0; }
                float wellAlteration = 0;
                // With a cooldown of 2 and a multiplier of 0.25, the alteration is 0.5 and the
                // tower waits 1.5 seconds.
                if(wellBuffMultiplier > 0) wellAlteration = GetCooldown() * wellBuffMultiplier / 1f;

                yield return new WaitForSeconds(GetCooldown() - wellAlteration - delay);

                if(GameControl.ResetTargetAfterShoot()) target=null;

                turretOnCooldown=false;
            }
        }

        /// <summary>
        /// Builds and processes the attack instance, spawns the shoot object at the shoot point
        /// offset at speed 46.5 and fires it. Magic and Tidal then update their stacks after the
        /// shot leaves.
        /// </summary>
        IEnumerator Shoot(Unit currentTarget)
        {
            AttackInstance attInstance = new AttackInstance();
            attInstance.srcUnit=this; attInstance.tgtUnit=currentTarget;
            attInstance.Process();

            Transform objT = ObjectPoolManager.Spawn(GetShootObject(), thisT.position+shootPointOffset, Quaternion.identity);
            ShootObject shootObj = objT.GetComponent<ShootObject>();

            shootObj.speed=46.5f;

            // Obliteration and Haste projectiles fly at half speed (23.25). A Tidal projectile
            // takes the AOE reduction stacked by earlier shots, because TidalActivate runs only
            // after this shot is fired.
            if(type == _TowerType.Ice) shootObj.type=_ShootObjectType.Ice;
            else if(type == _TowerType.Tidal) shootObj.SetTidalAOEReduction(tidalAOEReduction);
            else if(type == _TowerType.Obliteration) shootObj.speed *= 0.5f;
            else if(type == _TowerType.Haste) shootObj.speed *= 0.5f;



            shootObj.Shoot(attInstance, thisT, HitCallBack);

            if(type == _TowerType.Muck ) AudioManager.PlaySound(AbilitySound);

            lastShootTime = Time.time;

            if(type == _TowerType.Magic) MagicActivate();
            else if(type == _TowerType.Tidal) TidalActivate();

            yield return null;
        }


        /// <summary>
        /// attackCounter has already been incremented when this is called, so a Poison tower's 4th,
        /// 8th, 12th and later multiple-of-four attacks use the super shoot object.
        /// </summary>
        public override Transform GetShootObject()
        {
            if(type == _TowerType.Poison && attackCounter %4 == 0 )
                return poisonSuperShootObject; 

            return shootObject;
        }


        /// <summary>
        /// Passed to ShootObject.Shoot so that HitSound plays on impact.
        /// </summary>
        public void HitCallBack()
        {
            AudioManager.PlaySound(HitSound);
        }
        
        


        public override int GetLevel(){ return level; }

        /// <summary>
        /// Returns null when there is no nextLevelTower.
        /// </summary>
        public UnitTower Upgrade()
        {
            return UpgradeToNextTower();
        }
        



        public bool UpgradedWithElement() { return upgradedWithElement; }

        /// <summary>
        /// Upgrades this instance in place: it raises the level, triples damage, switches the
        /// damage type and shoot object, tints the sprite and then rebuilds with the new level's
        /// duration. eleList is not changed here.
        /// </summary>
        public void UpgradeWithElement(int ele)
        {
            upgradedWithElement = true;
            level += 1;
            EleLogic.HasLeveledUp = true;

            damage *= 3;

            damageType = ele;
			shootObject = EleShootObjectManager.GetElementalComposite(damageType, aoeRadius).transform;

            if(spRenderer!=null)
            {
                // Each element id from 1 to 6 gets its own tint; any other id keeps the current
                // colour.
                if(ele==1) spRenderer.color = new Color(90/255f, 180/255f, 255/255f, 1);
                else if(ele==2) spRenderer.color = new Color(255/255f, 92/255f, 92/255f, 1);
                else if(ele==3) spRenderer.color = new Color(70/255f, 255/255f, 125/255f, 1);
                else if(ele==4) spRenderer.color = new Color(150/255f, 80/255f, 0/255f, 1);
                else if(ele==5) spRenderer.color = new Color(240/255f, 255/255f, 60/255f, 1);
                else if(ele==6) spRenderer.color = new Color(200/255f, 20/255f, 255/255f, 1);
            }

            Build();
        }

        //upgrade to the next level tower, the nextLevelTower field must not be null for this to be called
        public UnitTower UpgradeToNextTower(int ID=0)
        {
            if(nextLevelTower==null) return null;

            GameObject obj = (GameObject)Instantiate(nextLevelTower.gameObject, thisT.position, thisT.rotation);
            UnitTower tower = obj.GetComponent<UnitTower>();


            tower.InitTower(instanceID);
            tower = EleTowerSetup.GetTowerStats(tower);

            tower.Build();
            EleLogic.HasLeveledUp = true;
			

            if(onUpdateTowerE!=null) onUpdateTowerE(tower);
            if(onUpgradedE!=null) onUpgradedE(tower);


            BuildManager.RemoveTower(this);
            Destroy(thisObj);

            return tower;
        }

        /// <summary>
        /// Returns the next-level tower's cost, or [0, 0] when there is no next level.
        /// </summary>
        public List<int> GetUpgradeCost()
        {
            if(nextLevelTower!=null) return nextLevelTower.GetCost();
            return new List<int>(){ 0, 0 };
        }
		
		public List<int> GetCombineCost()
        {
            // For level-1 Arrow/Cannon towers the combine cost is fixed at 125 instead of the
            // table value.
            if(type==_TowerType.Arrow || type==_TowerType.Cannon)
            {
                if(level == 1) return new List<int>(){ 125, 0 };

                //So if you have two base solid tower and trying to combine if they are lvl 1, it will cost 125 instead of 400.
            }

            // All other types and levels use the table's combine cost; the second entry is always
            // 0.
            int cost = Assets.TowerDefinitions.TowerUtility.GetCombineCost(level, type);

            return new List<int>(){ cost, 0 };
        }

        /// <summary>
        /// Unlike most cost lists here, this returns a single entry.
        /// </summary>
        public List<int> GetCost()
        {
            return new List<int>(){ Assets.TowerDefinitions.TowerUtility.GetCost(level, type) };
        }


        public List<int> GetValue()
        {
            if(type==_TowerType.Arrow || type==_TowerType.Cannon)
            {
                // Level-2 Arrow/Cannon towers are valued at 200 instead of the table cost, and
                // GetSellValue uses the same 200 base.
                if(level == 2)  return new List<int>(){ 200, 0 }; 
                //When upgrade from Level 1 base solid tower to Level 2.
                //Cost will be representing as 200 instead of 250.
            }

            return new List<int>(){ Assets.TowerDefinitions.TowerUtility.GetCost(level, type) };
        }

        /// <summary>
        /// The multiplier depends on random mode, element count and type. With a base of 200 and a
        /// multiplier of 0.75, the refund is 150.
        /// </summary>
        public List<int> GetSellValue()
        {
            float multiplier = Assets.TowerDefinitions.TowerUtility.GetSellMultiplier(EleMode.InRandomMode(), eleList.Count, type);

            if(type==_TowerType.Arrow || type==_TowerType.Cannon)
            {
                if(level == 2)  return new List<int>(){ Mathf.RoundToInt(200*multiplier), 0 }; 
                //When upgrade from Level 1 base solid tower to Level 2.
                //Cost will be representing as 200 instead of 250.
            }


            int value = Assets.TowerDefinitions.TowerUtility.GetSellValue(level, type);
            value = Mathf.RoundToInt(value * multiplier);


            return new List<int>(){ Mathf.RoundToInt(value) };
        }
		
        /// <summary>
        /// Does nothing if the base Dead refuses. Otherwise it starts the sprite fade and, while
        /// the object is active, the base death routine after the same 0.35 seconds.
        /// </summary>
        public override bool Dead(Unit killlerUnit=null)
        { 
            if(!base.Dead()) return false;
            
            StartCoroutine(_SoldFadeOut()); 
            if(thisObj.activeInHierarchy) StartCoroutine(_Dead(fadeDuration));
            
            return true;
        }   
        
        
        
        
        /// <summary>
        /// After a 0.15-second delay, this repeatedly calls processTarget with this tower's
        /// position and abilityRange, then waits the given interval. It pauses while the tower is
        /// dead, under construction or stunned, or while a Nova or Vapor has no target.
        /// </summary>
        public IEnumerator AbilitySupportRoutine(float cooldown, System.Action<UnitTower, Vector3, float> processTarget)
        {
            yield return new WaitForSeconds(0.15f);
            while (true)
            {
                bool nova = type == _TowerType.Nova && target==null;
                bool vapor = type == _TowerType.Vapor && target==null;
                while (dead || IsInConstruction() || stunned || nova || vapor){ 
                    // The target flags are recomputed inside the wait loop; without this, a Nova
                    // or Vapor that starts without a target would wait forever.
                    nova = type == _TowerType.Nova && target==null;
                    vapor = type == _TowerType.Vapor && target==null;
                    yield return null;
                }

                processTarget(this, thisT.position, abilityRange);
                yield return new WaitForSeconds(cooldown);
            }
        }

        public int GetLightCounter(){ return lightCounter; }

        public void IncreaseLight(){ lightCounter+=1; }

        public void ResetLight(){ lightCounter=1; }

        public int GetAtomCounter(){ return AtomCounter; }
        /// <summary>
        /// Does nothing once the tower is dead. Each stack lowers the blue channel by 0.25, so two
        /// stacks give blue 0.5.
        /// </summary>
        public void IncreaseAtom(){ 
            if(dead){ return; }
            AtomCounter=Mathf.Min(13, AtomCounter+=1);
            spRenderer.color = new Color(1, 1, 1-AtomCounter*0.25f, 1);
        }
        /// <summary>
        /// Halves the stacks, rounding down (13 becomes 6 and 1 becomes 0), and restores a white
        /// tint.
        /// </summary>
        public void ResetAtom(){ 
            if(dead){ return; }
            AtomCounter=(int)(Mathf.Floor(AtomCounter/2f));
            spRenderer.color = new Color(1, 1, 1, 1); 
        }

        public bool IsRunicOnCD(){ return runicOnCD; }

        /// <summary>
        /// Cycles while a target is present and the tower is not under construction. It opens a
        /// 3-second ability window with a sound, then stays closed for 6 seconds, so there is at
        /// most one window every 9 seconds.
        /// </summary>
        IEnumerator RunicCDRoutine()
        {
            StartCoroutine(RunicVisualRoutine());

            while(true)
            {
                while (target==null || IsInConstruction()) yield return null;

                runicOnCD=false;

                AudioManager.PlaySound(AbilitySound);
                
                yield return new WaitForSeconds(3);

                runicOnCD=true;
                
                yield return new WaitForSeconds(6);
            }
        }

        /// <summary>
        /// Flashes the sprite red and white every 0.2 seconds while the window is open. Each cycle
        /// ends on white, so the tint is restored when the window closes.
        /// </summary>
        IEnumerator RunicVisualRoutine()
        {
            while(true)
            {
                while(runicOnCD) yield return null;
                while(!runicOnCD)
                {
                    if(dead) yield break;
                    spRenderer.color = new Color(1, 0.3f, 0.3f, 1); 
                    yield return new WaitForSeconds(0.2f);

                    if(dead) yield break;
                    spRenderer.color = new Color(1, 1, 1, 1);
                    yield return new WaitForSeconds(0.2f);
                }
            }
        }

        /// <summary>
        /// Refreshes the timestamp even at the cap of 15, so continuous attacks keep a full stack
        /// from decaying.
        /// </summary>
        public void IncreaseHasteCounter()
        {
            if(type == _TowerType.Haste)
            {
                lastHasteIncreaseTime = Time.time;
                if(hasteCounter==15) return;
                hasteCounter+=1;
                UpdateHasteCD();
            }
        }

        /// <summary>
        /// Called every frame; drops all stacks once 4 seconds pass without an attack.
        /// </summary>
        public void CheckHasteCounter()
        {
            if(hasteCounter>0)
                if(Time.time-lastHasteIncreaseTime>=4)
                {
                    hasteCounter=0;
                    UpdateHasteCD();
                }
        }

        /// <summary>
        /// Computes cooldown × 0.92 per stack. A cooldown of 1 with 15 stacks gives about 0.286.
        /// </summary>
        public void UpdateHasteCD()
        {
            hasteCD = cooldown;
            for(int i=0; i<hasteCounter; i++)
            {
                hasteCD = hasteCD * 0.92f;
            }
        }

        public float GetHasteTowerCD()
        {
            return hasteCD;
        }

        /// <summary>
        /// Each full second of shooting lowers the damage multiplier by 0.1 down to a floor of 0.3,
        /// and 2 seconds spent at the floor reset it to 1. The multiplier also resets after 2
        /// seconds without a shot. The material's alpha mirrors the current value.
        /// </summary>
        public IEnumerator EphemeralRoutine()
        {
            float minDamagePercent = 0.3f;
            float amountDecrease = 0.1f;

            // Renderer.material returns this renderer's own instance, so alpha changes do not
            // spread to other towers sharing the material.
            Material mat = rendEphemeral.material;

            while(true)
            {
                while (IsInConstruction()) yield return null;


                //if the tower didn't shoot for 2.0 seconds, reset damage multiplier
                if(Time.time-lastShootTime>2)
                {
                    ephemeralDmgMultiplier=1;
                    ephemeralTimer=0;
                }
                else
                {
                    ephemeralTimer+=Time.deltaTime;
                    if(ephemeralTimer>1)     //for each second the tower keeps shooting, reduce dmg bonus
                    {
                        ephemeralTimer=0;
                        // Clamps onto the floor: 0.4 minus 0.1 would land at or below 0.3, so the
                        // value is set to exactly 0.3.
                        if(ephemeralDmgMultiplier-amountDecrease <= minDamagePercent)
                            ephemeralDmgMultiplier=minDamagePercent;
                        else ephemeralDmgMultiplier-=amountDecrease;
                    }

                    if(ephemeralDmgMultiplier <= minDamagePercent)
                    {
                        ephemeralMaxTimer+=Time.deltaTime;
                        if(ephemeralMaxTimer > 2)   //if at min dmg, wait for 2 more sec then reset percentage
                        {
                            ephemeralDmgMultiplier=1;
                            ephemeralTimer=0;
                        }
                    }
                    else ephemeralMaxTimer = 0;
                }

                mat.SetColor("_Color", new Color(1, 1, 1, ephemeralDmgMultiplier));

                yield return null;
            }
        }

        public float GetMagicRangeExtension(){ return magicRangeExtension; }

        /// <summary>
        /// Removes the range shrink once the tower has gone 2 seconds without shooting.
        /// </summary>
        public IEnumerator MagicRoutine()
        {
            while(true)
            {
                while (IsInConstruction()) yield return null;

                if(Time.time-lastShootTime>2)
                {
                    magicRangeExtension=0;
                }

                yield return null;
            }
        }

        /// <summary>
        /// Each shot shrinks the range by another 75 while the result stays above minRange. With
        /// range 300 and minRange 100, the extensions go -75 and -150; the next step would leave
        /// 75, so the extension becomes -900. The selection display is refreshed so it shows the
        /// new range.
        /// </summary>
        public void MagicActivate()
        {
            float predictRange = magicRangeExtension-75; //-75 is the decrease amount

            if(minRange < range+predictRange) magicRangeExtension=predictRange;
            else  magicRangeExtension=-900;

            if(SelectionControl.IsTowerSelected(this)) SelectionControl.RefreshTowerSelection();
        }

        public float GetTidalAOEReduction(){ return tidalAOEReduction; }
        public float GetTidalDmgAddition(){ return tidalDmgAddition; }

        /// <summary>
        /// Clears both Tidal stacks after 2 seconds without a shot.
        /// </summary>
        public IEnumerator TidalRoutine()
        {
            while(true)
            {
                while (IsInConstruction()) yield return null;

                if(Time.time-lastShootTime>2)
                {
                    tidalAOEReduction = 0;
                    tidalDmgAddition = 0;

                }
                yield return null;
            }
        }

        /// <summary>
        /// Each shot adds 10 to the AOE reduction, up to aoeRadius, and adds abilityDamage while
        /// the reduction is below that cap. With aoeRadius 30, the reductions are 10, 20 and 30,
        /// and only the first two shots add damage.
        /// </summary>
        public void TidalActivate()
        {
            tidalAOEReduction = Mathf.Min(tidalAOEReduction+10, aoeRadius);

            if(tidalAOEReduction < aoeRadius)
                tidalDmgAddition = tidalDmgAddition + abilityDamage;
        
        }



        /// <summary>
        /// Level 2 clones last 20 seconds and level 3 clones last 70 seconds; any other level lasts
        /// 10 seconds.
        /// </summary>
        public void SetClone(UnitTower tower, int lvl)
        {
            float cloneDuration=10;
            if(lvl==2) cloneDuration=20;
            else if(lvl==3) cloneDuration=70;

            SetClone(tower, cloneDuration);
        }
        /// <summary>
        /// Turns this instance into a timed clone. It links the parent, counts the clone globally,
        /// starts the lifetime timer and effect, then initialises the clone as a tower with Id 0
        /// and applies its stats.
        /// </summary>
        public void SetClone(UnitTower tower, float duration)
        {
            isClone=true;
            cloneParent=tower;

            // A clone loaded without its parent keeps the parent ID it was saved with.
            if(tower!=null) cloneParentID = tower.instanceID;

            // The count goes back down in DestroyClone, so it tracks clones that are still alive.
            GameControl.TrickeryClones +=1;

            if(GameControl.TrickeryClones >=10)
            {
                // Fires once the active clone count reaches 10.
                if(onTrickedOutE!=null) onTrickedOutE();
            }
            

            StartCoroutine(CloneTimer(duration));

            GameObject eff = ObjectPoolManager.Spawn(EleTD.EleTowerEffect.GetEffTrickery(), thisT.position, Quaternion.identity, duration);
            eff.GetComponent<BuffEffectTracker>().TrackTower(this);

            InitTower(0);
            EleTowerSetup.GetTowerStats(this);
        }
        /// <summary>
        /// When the countdown ends, the clone leaves its parent's list before it is destroyed, so
        /// the parent never holds a destroyed entry.
        /// </summary>
        private IEnumerator CloneTimer(float duration=10.0f)
        {
            cloneTimer=duration;
            while(cloneTimer>0) 
            {
                cloneTimer-=Time.deltaTime;
                yield return null;
            }

            if(cloneParent!=null) cloneParent.CloneExpired(this);

            DestroyClone();
        }
        /// <summary>
        /// Does nothing for non-clones. It clears any UI selection of this tower, decrements the
        /// clone count, unregisters the tower and destroys its GameObject.
        /// </summary>
        public void DestroyClone()
        {
            if(!isClone) return;
            
            if(ELETD_UI.UIMainControl.GetSelectedTower()==this) ELETD_UI.UIMainControl.ClearSelectedTower(true);
            SelectionControl.RemoveSelectedTower(this);
            
            GameControl.TrickeryClones -= 1;
            BuildManager.RemoveTower(this);
            Destroy(thisObj);
        }

        /// <summary>
        /// A nearest build point with y above 100 is treated as none, and nothing happens.
        /// Otherwise it puts this tower on a 60-second clone cooldown, copies it to that point
        /// rotated 45° on Y and records the copy.
        /// </summary>
        public void Clone(int lvl)
        {
            Vector3 newPos = BuildManager.GetNearestBuildPoint(this.thisT.position);
            if( newPos.y > 100) return;

            AudioManager.PlaySound(AbilitySound);

            clonedCD = 60;

            GameObject obj = (GameObject)Instantiate(thisObj, newPos, Quaternion.Euler(0, 45, 0));
            UnitTower tower = obj.GetComponent<UnitTower>();

            tower.SetClone(this, lvl);

            cloneList.Add(tower);
        }

        public void CloneExpired(UnitTower cloneInstance)
        {
            cloneList.Remove(cloneInstance);
        }

        /// <summary>
        /// Adds a clone to this tower's clone list
        /// </summary>
        public void AddTowerToCloneList(UnitTower clone)
        {
            cloneList.Add(clone);
        }

        /// <summary>
        /// The cooldown counts below zero, so only a positive value counts as active.
        /// </summary>
        public bool OnClonedCD(){ return clonedCD >0 ? true : false; }
        public float GetClonedCD(){ return clonedCD; }
        public void SetClonedCD(float val){ clonedCD = val; }

        /// <summary>
        /// After 0.5 seconds, this looks for towers within abilityRange that are not this tower,
        /// not clones, not on clone cooldown, buffable and currently targeting. It clones the
        /// chosen tower at this Trickery tower's level, then waits 15 seconds; with no candidates
        /// it checks again after 0.1 seconds.
        /// </summary>
        IEnumerator TrickeryRoutine()
        {
            yield return new WaitForSeconds(0.5f);

            while (true)
            {
                while (IsInConstruction()) yield return null;

                List<UnitTower> towerList = GameControl.GetUnitWithinRange<UnitTower>(this.thisT.position, 
                    GameControl.TowerMask,  this.abilityRange,0,false)
                    .Where(x => x != this && !x.isClone && !x.OnClonedCD() && Assets.TowerDefinitions.TowerUtility.IsBuffAble(x) && x.target != null).ToList();

                if (towerList.Count > 0)
                {
                    UnitTower t = Assets.TowerDefinitions.TowerUtility.GetBuffTarget(towerList);
                    if (t != null)
                    {
                        t.Clone(level);
                        yield return new WaitForSeconds(15);
                    }
                }
                else yield return new WaitForSeconds(0.1f);
            }
        }

        //BlackSmith stuffs
        public void ApplyBlackSmithBuff(UnitTower tower) { StartCoroutine(BlackSmithBuff(tower)); }
        /// <summary>
        /// Records the buffing tower's level and multiplier for 60 seconds. On expiry it clears
        /// them only if the stored level still matches. A later level-3 buff therefore survives the
        /// expiry of an earlier level-2 one.
        /// </summary>
        public IEnumerator BlackSmithBuff(UnitTower tower)
        {
            GameObject obj = ObjectPoolManager.Spawn(EleTD.EleTowerEffect.GetEffBlacksmith(), thisT.position, Quaternion.identity, 60);
            obj.GetComponent<BuffEffectTracker>().TrackTower(this);

            blacksmithBuff = tower.level; blacksmithBuffMultiplier = tower.buffMultiplier;
            yield return new WaitForSeconds(60);
            if(blacksmithBuff == tower.level) { blacksmithBuff = 0; blacksmithBuffMultiplier = 0; }
        }

        //well stuffs
        public void ApplyWellBuff(UnitTower tower) { StartCoroutine(WellBuff(tower)); }
        /// <summary>
        /// Same timing and level-matched expiry as the blacksmith buff; TurretRoutine reads the
        /// stored multiplier.
        /// </summary>
        public IEnumerator WellBuff(UnitTower tower)
        {
            GameObject obj = ObjectPoolManager.Spawn(EleTD.EleTowerEffect.GetEffWell(), thisT.position, Quaternion.identity, 60);
            obj.GetComponent<BuffEffectTracker>().TrackTower(this);

            wellBuff = tower.level; wellBuffMultiplier = tower.buffMultiplier;
            yield return new WaitForSeconds(60);
            if(wellBuff == tower.level) { wellBuff = 0; wellBuffMultiplier = 0; }
        }

        /// <summary>
        /// Each call adds a stack that lasts 10 seconds on its own coroutine, so overlapping calls
        /// expire one by one.
        /// </summary>
        public void ApplyAvengerDebuff()
        {
            avengerDebuffStack++;
            StartCoroutine(AvengerDebuff());
        }
        public IEnumerator AvengerDebuff()
        {
            UpdateAvengerDebuff();
            yield return new WaitForSeconds(10);
            avengerDebuffStack = Mathf.Max(0, avengerDebuffStack-1);
            UpdateAvengerDebuff();
        }

        /// <summary>
        /// Computes 0.9 raised to the number of stacks, so three stacks give 0.729.
        /// </summary>
        private void UpdateAvengerDebuff()
        {
            avengerDebuff = 1;
            for (int i = 0 ; i < avengerDebuffStack; i++) {
                avengerDebuff = avengerDebuff * 0.9f;
            }
        }

        public bool HasAvengerDebuff(){ return avengerDebuffStack>0 ? true : false; }


        public static void AddPoint(Vector3 pos, float radius)
        {
            posList.Add(pos);
            radiusList.Add(radius);
        }
        public void OnDrawGizmos()
        {
            for(int i=0; i< posList.Count; i++)
            {
                Gizmos.DrawWireSphere(posList[i], radiusList[i]);
            }
        }


        
        public IElementTower GetElementTower()
        {
            return Assets.TowerDefinitions.TowerUtility.GetElementTower(this);
        }
        /// <summary>
        /// Returns the stat entry whose Level equals the element tower's current Level, or a new
        /// LevelStat when no entry matches.
        /// </summary>
        public LevelStat GetLevelStats(IElementTower elementTower = null)
        {
            if (elementTower == null) {
                elementTower = GetElementTower();
            }
            LevelStat defaultLevelStats = new LevelStat();

            LevelStat levelStats = elementTower.LevelStats.FirstOrDefault(x => x.Level == elementTower.Level);

            if (levelStats != null) {
                defaultLevelStats = levelStats;
            }

            return defaultLevelStats;
        }
        /// <summary>
        /// Explicit IUnit implementation that exposes the base isDead value.
        /// </summary>
        bool IUnit.isDead { get { return isDead; } }
    }
}
