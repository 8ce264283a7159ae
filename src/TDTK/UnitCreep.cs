/*
 * Drives one tower-defense enemy: a NavMeshAgent walks it along a waypoint path, while the creep
 * tracks the distance left and carries optional creep abilities and status effects that towers
 * apply. Init sets the path, IDs and HP, taking HP from a parent on a swarm split, then starts the
 * ability coroutines and sets the first destination. Each FixedUpdate sets agent speed to base
 * speed times the burst and slow multipliers, then advances waypoints until ReachDestination loops
 * the creep or removes it. Tower effects are per-level countdown timers ticked in Update; while
 * positive they scale speed or damage and keep a shared visual alive. Dead tries resurrection
 * first, then fires death abilities, pays rewards and reports the kill, and ClearCreepBuff resets
 * effects on death, arrival and swarm split.
 */
using UnityEngine;
using Assets.TowerDefinitions;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TDTK
{

    /// <summary>
    /// A pooled creep: the same object is spawned again after Unspawn, so Init and ClearCreepBuff
    /// reset its per-life state.
    /// </summary>
    public class UnitCreep : Unit, IUnit
    {
        /// <summary>
        /// Raised at the end of Init and again when a resurrected creep comes back, so listeners
        /// see the creep a second time then.
        /// </summary>
        public static event NewCreepHandler onNewCreepE;
        public delegate void NewCreepHandler(UnitCreep unit);

        /// <summary>
        /// isEleBoss at -1 marks a normal creep; any value of 0 or more sends removal to
        /// SpawnManager.RemoveUnit and EleBossManager instead of SpawnManager.OnUnitDestroyed.
        /// </summary>
        [Header("Creep Settings")]
        public int isEleBoss = -1;
        /// <summary>
        /// Read from the parent in a child's Init: a parent with fullHP 200 and multiplier 0.5
        /// gives the child fullHP and HP of 100.
        /// </summary>
        public float spawnUnitHPMultiplier = 0.5f;
        public int lifeCost = 1;
        public int scoreValue = 1;
        /// <summary>
        /// Granted on death; a positive index 0 is also shown as a "+N" overlay. Swarm children are
        /// given this same list object.
        /// </summary>
        public List<int> valueRsc = new List<int>();
        public GameObject spawnUponDestroyed;
        public int spawnUponDestroyedCount = 0;

        public int waveID;
        public int lifeValue;





        /// <summary>
        /// Ability flags: Init reads fast, mechanical, regen and timeLapse to start their
        /// coroutines, and Dead reads healing and avenger.
        /// </summary>
        [Header("Creep Ability Settings")]
        public bool healing = false;
        public bool fast = false;
        public bool undead = false;
        public bool mechanical = false;
        public bool regen = false;
        public bool avenger = false;
        public bool bulky = false;
        public bool swarm = false;
        /// <summary>
        /// Swarm children point at each other. The first of the pair to die or arrive sets its
        /// partner's swarmPartnerKilled and calls SwarmChildKilled, so only the second calls
        /// OnUnitDestroyed.
        /// </summary>
        public bool swarmChild = false;
        public UnitCreep swarmPartner = null;
        public bool swarmPartnerKilled = false;
        public bool timeLapse = false;

        /// <summary>
        /// Holds at most 30 snapshots taken 0.1 s apart, so index 0 is about 3 s in the past.
        /// </summary>
        public List<TimeLapseSnap> timeLapseList = new List<TimeLapseSnap>();

        /// <summary>
        /// Indicator set by SetAbilityIndicator; it is shown and hidden during fast bursts and
        /// returned to the pool by ClearCreepAbilityIndicator.
        /// </summary>
        public Transform abIndicatorT;




        public float rotateSpd = 10f;
        public float moveSpeed = 3f;
        /// <summary>
        /// Index of the waypoint now being walked to. A fresh creep starts at 1, and a swarm child
        /// takes its parent's value.
        /// </summary>
        public int waypointID = 1;

        /// <summary>
        /// 2.5 during a fast burst, otherwise 1; it is one factor in GetMoveSpeed.
        /// </summary>
        private float eleFastCreepSpeedMultiplier = 1f;



        [Header("Animation and PathFinding")]
        public CreepSpriteAnimation spAnim;
        /// <summary>
        /// Added in Awake rather than serialized, so its settings come only from Awake and Init.
        /// </summary>
        [HideInInspector] public NavMeshAgent agent;
        /// <summary>
        /// Added to every waypoint position. For swarm children it is the sideways offset from the
        /// parent, so the two walk lanes side by side.
        /// </summary>
        private Vector3 pathDynamicOffset;

        public PathTD path;

        UnitCreepAnimation aniInstance;

        /// <summary>
        /// Recomputed each FixedUpdate and returned by GetDistFromDestination.
        /// </summary>
        public float distFromDestination;

        /// <summary>
        /// Toggled by MechanicalCreepRoutine and reported through IsInvincible.
        /// </summary>
        public bool invincible;
        public ParticleSystem invincibleEffect = null;

        /// <summary>
        /// Total HP restored by regen in this life, reset in Init; regen stops once it reaches
        /// fullHP.
        /// </summary>
        private float healedAmount;


        public GameObject swarmPrefab;

        /// <summary>
        /// Lets an undead creep revive only once per life.
        /// </summary>
        bool resurrected = false;
        bool timeLapsed = false;

        Hover hover;

        /// <summary>
        /// One entry per flamethrower application. Only the count is used by
        /// OnDeadTriggerFlameThrower to scale the death burst.
        /// </summary>
        public List<int> flameThrowerBuffList = new List<int>();
        public List<UnitTower> FlameThrowerTowers = new List<UnitTower>();
        GameObject flameThrowerEff;
        public EleFlameDebuffEffect flameEffect;
        bool jinxed = false;
        GameObject jinxedEff;
        /// <summary>
        /// Level of the active polar effect, 0 when none. The timer in PolarBuff clears only if
        /// this still matches its tower's level.
        /// </summary>
        public int polarBuff = 0;
        /// <summary>
        /// HP taken by the active polar effect, handed back by ClearPolarBuff.
        /// </summary>
        float currentPolarBuffValue = 0f;
        GameObject polarBuffEff;
        [HideInInspector]
        public float dmgTakenDuringPolarBuff;

        /// <summary>
        /// Effect timers come in pairs, one per tower level, and hold seconds remaining. A value
        /// above 0 means active; CheckEleTDBuff lowers them every frame, and they may go below
        /// zero.
        /// </summary>
        float rootBuff1;
        float rootBuff2;

        /// <summary>
        /// Corrosion timers: while positive they add a bonus to each corrosion tick and keep the
        /// damage-amp visual.
        /// </summary>
        public float CorrosionBuff1;
        public float CorrosionBuff2;

        /// <summary>
        /// Incantation timers, read by GetIncantationDamageAddition.
        /// </summary>
        float incantationBuff1;
        float incantationBuff2;

        /// <summary>
        /// Towers whose geyser explosion is still pending. Dead explodes any left at once through
        /// ActivateGeyserDebuff.
        /// </summary>
        List<UnitTower> GeyserTowerList = new List<UnitTower>();

        public GameObject slowedEffObj;
        public GameObject dmgAmpEffObj;
        float muckBuff1;
        float muckBuff2;

        float novaBuff1;
        float novaBuff2;

        float windStormBuff1;
        float windStormBuff2;

        /// <summary>
        /// Count of burn coroutines still running, so the red tint lasts until the last one ends.
        /// </summary>
        int fireTowerHit;


        /// <summary>
        /// Running sum of abilityDamage over root routines in progress; it is clamped back to 0 if
        /// it ever goes negative when a routine starts.
        /// </summary>
        float rootDamage;
        public float CorrosionDamage;
        GameObject GeyserEff;



        public override UnitCreep GetUnitCreep() { return this; }

        public Vector3 GetPathDynamicOffset() { return pathDynamicOffset; }
        public void SetPathDynamicOffset(Vector3 pos) { pathDynamicOffset = pos; }




        /// <summary>
        /// isCreep and the creep layer are set before base.Awake runs. The agent gets zero angular
        /// speed, near-instant acceleration and zero stopping distance, so it reaches the waypoint
        /// itself and the 0.25 check in CheckWayPoint can fire.
        /// </summary>
        public override void Awake()
        {
            isCreep = true;
            gameObject.layer = LayerManager.LayerCreep();

            base.Awake();

            if (thisObj.GetComponent<Collider>() == null)
            {
                thisObj.AddComponent<SphereCollider>();
            }


            hover = thisObj.GetComponentInChildren<Hover>();

            agent = thisObj.AddComponent<NavMeshAgent>();
            agent.angularSpeed = 0;
            agent.acceleration = 10000;
            agent.stoppingDistance = 0;
            agent.radius = 0.1f;
        }

        public override void Start()
        {
            base.Start();
        }

        //initialization after spawning
        public void Init(PathTD p, int ID, int wID, int priority = 0, UnitCreep parentUnit = null)
        {
            // The parameterless Init runs first, then this one applies the path, IDs and avoidance
            // priority on top of it.
            Init();

            path = p;
            instanceID = ID;
            waveID = wID;
            agent.avoidancePriority = priority;

            // Without a parent the creep heads to waypoint 1. A swarm child keeps heading to its
            // parent's target and gets a share of the parent's fullHP.
            if (parentUnit == null) { waypointID = 1; }
            else
            {
                waypointID = parentUnit.waypointID;
                fullHP = parentUnit.fullHP * parentUnit.spawnUnitHPMultiplier;
                HP = fullHP;
            }

            resurrected = false;
            healedAmount = 0;

            eleFastCreepSpeedMultiplier = 1f;

            invincible = false;
            // A coroutine is started for each set flag. Each one runs until the creep is dead, or
            // for time lapse until it is used.
            if (fast) StartCoroutine(FastCreepRoutine());
            if (mechanical) StartCoroutine(MechanicalCreepRoutine());
            if (regen) StartCoroutine(RegenCreepRoutine());
            if (timeLapse) StartCoroutine(TimeLapseCreepRoutine());

            // The offset must be added here and at every later destination change, or a swarm
            // child would merge back onto the centre line.
            agent.destination = path.GetWPPos(waypointID) + pathDynamicOffset;

            if (onNewCreepE != null) onNewCreepE(this);
        }

        /// <summary>
        /// Ticking the timers each frame is what lets slows and damage bonuses expire.
        /// </summary>
        public override void Update()
        {
            base.Update();
            CheckEleTDBuff();
        }

        public override void OnEnable()
        {
            if (spAnim != null) spAnim.gameObject.SetActive(true);
        }
        public override void OnDisable() { }

        /// <summary>
        /// Within 0.25 of the target the creep moves to the next index. On a 5-waypoint path,
        /// reaching index 4 makes it 5, which is at least 5, so ReachDestination runs before the
        /// new destination is set.
        /// </summary>
        void CheckWayPoint()
        {
            float dist = Vector3.Distance(path.GetWPPos(waypointID) + pathDynamicOffset, thisT.position);
            if (dist < 0.25f)
            {
                waypointID++;
                if (waypointID >= path.GetPathWPCount()) ReachDestination();
                agent.destination = path.GetWPPos(waypointID) + pathDynamicOffset;


                if (spAnim != null) spAnim.ChangeDirection(path.GetWPPos(waypointID));
            }
        }
        /// <summary>
        /// Redirects the creep to any waypoint index and updates the agent and sprite direction to
        /// match.
        /// </summary>
        public void NewWaypointID(int idx)
        {
            waypointID = idx;
            agent.destination = path.GetWPPos(waypointID) + pathDynamicOffset;

            if (spAnim != null) spAnim.ChangeDirection(path.GetWPPos(waypointID));
        }

        /// <summary>
        /// Speed is refreshed every physics step, so a slow that starts or ends takes effect at
        /// once.
        /// </summary>
        public override void FixedUpdate()
        {
            base.FixedUpdate();

            agent.speed = GetMoveSpeed();

            CheckWayPoint();

            // Distance still to walk: to the next waypoint, then along the rest of the path.
            distFromDestination = Vector3.Distance(thisT.position, path.GetWPPos(waypointID));
            // Example: on a 5-point path heading to waypoint 2, the total is the distance to point
            // 2 plus the segments 2→3 and 3→4.
            for (int i = waypointID; i < path.GetPathWPCount() - 1; i++) distFromDestination += Vector3.Distance(path.GetWPPos(i), path.GetWPPos(i + 1));
        }

        /// <summary>
        /// On a looping path, the creep is counted as arriving, then teleported to the loop point
        /// and sent to the waypoint after it. On an open path it is counted as arriving and leaves
        /// play at the last waypoint, off its wave as a kill is but paying nothing.
        /// </summary>
        void ReachDestination()
        {
            if (path.loop)
            {
                // On a loop, waypointID becomes the index after the loop point. CheckWayPoint then
                // sends the agent there once this returns.
                GameControl.OnUnitReachDestination(this);
                waypointID = path.GetLoopPoint();
                agent.ResetPath();
                thisT.position = path.GetWPPos(waypointID);
                waypointID++;
                return;
            }
            GameControl.OnUnitReachDestination(this);
            // Keeps waypointID at the last valid index for the GetWPPos calls CheckWayPoint still
            // makes after this returns.
            waypointID--;
            dead = true;
            ClearCreepAbilityIndicator();
            ClearCreepBuff();
            ObjectPoolManager.Unspawn(thisObj);
            // The same three-way report as in Dead: boss, first swarm child of a pair, or normal
            // creep. Resources are not granted on this path.
            if (isEleBoss >= 0) { SpawnManager.RemoveUnit(this); EleBossManager.UnitDestroyed(); }
            else if (swarmChild && !swarmPartnerKilled) { swarmPartner.swarmPartnerKilled = true; SpawnManager.SwarmChildKilled(); }
            else SpawnManager.OnUnitDestroyed(this, false);
        }


        /// <summary>
        /// An undead creep that has not yet revived returns false and starts reviving. If base.Dead
        /// returns false, nothing further runs.
        /// </summary>
        public override bool Dead(Unit killerUnit = null)
        {
            if (CanBeResurrect())
            {
                Resurrect();
                return false;
            }

            if (!base.Dead()) return false;
            // Death abilities and the geyser and flamethrower bursts run before ClearCreepBuff,
            // which empties the lists they read.
            if (healing) EleHealingCreep();
            if (avenger) EleAvengerCreep(killerUnit);
            if (GeyserTowerList.Count > 0) ActivateGeyserDebuff();
            ClearCreepAbilityIndicator();
            ResourceManager.GainResource(valueRsc);
            if (killerUnit != null) EleTD.EleTowerMechanicManager.ProcessKill(killerUnit.GetUnitTower(), this);

            if (isEleBoss >= 0)
            {
                SpawnManager.RemoveUnit(this);
                EleBossManager.UnitDestroyed();
            }
            else if (swarmChild)
            {
                // The second swarm child to die reports a full kill; the first only marks its
                // partner.
                if (swarmPartnerKilled) SpawnManager.OnUnitDestroyed(this);
                else
                {
                    swarmPartner.swarmPartnerKilled = true;
                    SpawnManager.SwarmChildKilled();
                }
            }
            else
            {

                SpawnManager.OnUnitDestroyed(this);
            }

            // The burst uses the first tower's damage, range and sound for every stacked
            // application.
            if (FlameThrowerTowers != null)
            {
                if (FlameThrowerTowers.Count() > 0)
                    OnDeadTriggerFlameThrower(FlameThrowerTowers.FirstOrDefault());

            }

            if (valueRsc.Count > 0 && valueRsc[0] > 0)
                new ELETD_UI.TextOverlay(thisT.position + new Vector3(0f, 1f, 0f), "+" + valueRsc[0].ToString("f0"));

            agent.Stop();
            ClearCreepBuff();
            // Waits for the death animation plus 0.1 s. A coroutine cannot start on an inactive
            // object, so this is skipped when the object is inactive.
            float delay = spAnim.Dead() + 0.1f;
            if (thisObj.activeInHierarchy) StartCoroutine(_Dead(delay));

            return true;
        }



        /// <summary>
        /// Turns the creep back into a plain one with every ability off, and gives it a fresh
        /// time-lapse list.
        /// </summary>
        public void ClearCreepAbilityFlag()
        {
            healing = false;

            fast = false;
            eleFastCreepSpeedMultiplier = 1f;

            undead = false;
            resurrected = false;

            regen = false;

            avenger = false;

            bulky = false;

            swarm = false;
            swarmChild = false;
            swarmPartner = null;
            swarmPartnerKilled = false;

            mechanical = false;
            invincible = false;

            timeLapse = false;
            timeLapsed = false;
            timeLapseList = new List<TimeLapseSnap>();

            isEleBoss = -1;
        }



        //visual
        public void SetAnimationComponent(UnitCreepAnimation ani)
        {
            aniInstance = ani;
        }
        /// <summary>
        /// Plays the hit animation only when SetAnimationComponent has supplied one.
        /// </summary>
        public void Hit()
        {
            if (aniInstance != null) aniInstance.PlayHit();
        }


        /// <summary>
        /// Example: moveSpeed 3 during a fast burst (2.5) under a level-2 root (0.72) gives 3 × 2.5
        /// × 0.72 = 5.4.
        /// </summary>
        public float GetMoveSpeed()
        {
            return moveSpeed * eleFastCreepSpeedMultiplier * GetTowerEleSpeedBuff();
        }

        public override float GetDistFromDestination()
        {
            return distFromDestination;
        }

        /// <summary>
        /// Heals every creep within 300 by a quarter of this creep's defaultHP. A defaultHP of 400
        /// restores 100 to each.
        /// </summary>
        void EleHealingCreep()
        {
            List<UnitCreep> creeps = GameControl.GetUnitWithinRange<UnitCreep>(thisT.position, GameControl.CreepMask, 300f);
            for (int i = 0; i < creeps.Count; i++)
            {
                ObjectPoolManager.Spawn(EleSpawnInfo.GetHealingEffect(), creeps[i].thisT.position, Quaternion.identity, 1.5f);
                creeps[i].RestoreHP(defaultHP * 0.25f);
            }
        }

        /// <summary>
        /// Runs only when there is a killer. Every tower within 250 of the killer gets the avenger
        /// debuff.
        /// </summary>
        void EleAvengerCreep(Unit tgtTower)
        {
            if (tgtTower == null) return;

            ObjectPoolManager.Spawn(EleSpawnInfo.GetAvengerHitEffect(), tgtTower.thisT.position + new Vector3(0, 0.5f, 0), Quaternion.Euler(0, Random.Range(0, 60), 0), 1.5f);

            List<UnitTower> towers = GameControl.GetUnitWithinRange<UnitTower>(tgtTower.thisT.position, GameControl.TowerMask, 250f);
            for (int i = 0; i < towers.Count; i++)
            {
                towers[i].ApplyAvengerDebuff();
            }
        }





        /// <summary>
        /// Repeats a 4 s cycle: 3 s at normal speed, then 1 s at 2.5× with the indicator shown.
        /// </summary>
        IEnumerator FastCreepRoutine()
        {
            abIndicatorT.gameObject.SetActive(false);

            while (!dead)
            {
                yield return new WaitForSeconds(3f);

                eleFastCreepSpeedMultiplier = 2.5f;
                if (abIndicatorT != null) abIndicatorT.gameObject.SetActive(true);
                yield return new WaitForSeconds(1f);

                eleFastCreepSpeedMultiplier = 1f;
                if (abIndicatorT != null) abIndicatorT.gameObject.SetActive(false);
            }
        }


        public override bool IsInvincible() { return invincible; }
        /// <summary>
        /// A random start delay of 0–6 s puts creeps out of step. After it, the creep spends 3 s
        /// invincible and 6 s vulnerable.
        /// </summary>
        IEnumerator MechanicalCreepRoutine()
        {
            yield return new WaitForSeconds(Random.Range(0f, 6f));
            while (!dead)
            {
                invincible = true;
                if (invincibleEffect != null) invincibleEffect.Emit(1);
                yield return new WaitForSeconds(3f);

                invincible = false;
                if (invincibleEffect != null) invincibleEffect.Clear();
                yield return new WaitForSeconds(6f);
            }
        }


        /// <summary>
        /// Once per second while hurt, heals the lesser of missing HP and 2.5% of fullHP. With
        /// fullHP 200 that is at most 5, and it stops for good after 200 total. At full HP it
        /// checks every fixed step.
        /// </summary>
        IEnumerator RegenCreepRoutine()
        {
            float healLimit = fullHP * 1f;
            while (true)
            {
                if (HP < fullHP)
                {
                    float heal = Mathf.Min(fullHP - HP, fullHP * 0.025f);
                    heal = Mathf.Min(healLimit - healedAmount, heal);

                    healedAmount += heal;
                    HP += heal;

                    if (healedAmount >= healLimit) break;

                    yield return new WaitForSeconds(1f);
                }
                yield return new WaitForSeconds(Time.fixedDeltaTime);
            }
        }


        /// <summary>
        /// Removes this creep and puts two children 0.65 to either side of its heading, with a
        /// random choice of which side comes first. Child 0 reuses this instanceID and child 1 gets
        /// a new one from AddDestroyedSpawn.
        /// </summary>
        public void Swarm()
        {
            dead = true;
            ClearCreepAbilityIndicator();

            Vector3 dir = (path.GetWPPos(waypointID) - thisT.position).normalized;
            // Turns the heading 90° in the horizontal plane: (x, z) becomes (z, -x).
            dir = new Vector3(dir.z, 0, -dir.x);

            int rand = Random.Range(0f, 1f) > 0.5f ? 1 : -1;
            Vector3 pos1 = thisT.TransformPoint(dir * 0.65f * rand);
            Vector3 pos2 = thisT.TransformPoint(dir * 0.65f * -rand);

            List<UnitCreep> childs = new List<UnitCreep>();

            for (int i = 0; i < 2; i++)
            {
                GameObject obj = ObjectPoolManager.Spawn(swarmPrefab, i == 0 ? pos1 : pos2, thisT.rotation, -1);
                UnitCreep child = obj.GetComponent<UnitCreep>();
                child.armorType = armorType;
                child.damageType = damageType;
                child.spAnim.SetSprite(spAnim.spriteBack, spAnim.spriteFront, spAnim.spriteScale);


                child.pathDynamicOffset = (i == 0 ? pos1 : pos2) - thisT.position;


                child.defaultHP = fullHP * 0.5f;
                child.moveSpeed = moveSpeed;
                child.valueRsc = valueRsc;

                child.waveID = waveID;
                int ID = (i > 0) ? SpawnManager.AddDestroyedSpawn(child) : instanceID;
                child.Init(path, ID, waveID, agent.avoidancePriority, this);



                child.swarmChild = true;
                child.swarmPartnerKilled = false;

                childs.Add(child);
            }
            // Partners are linked only after both children exist.
            childs[0].swarmPartner = childs[1];
            childs[1].swarmPartner = childs[0];


            ClearCreepBuff();
            ObjectPoolManager.Unspawn(thisObj);
        }


        /// <summary>
        /// True for an undead creep that has not yet revived in this life.
        /// </summary>
        public bool CanBeResurrect() { return undead && !resurrected; }
        public void Resurrect() { StartCoroutine(_Resurrect()); }
        /// <summary>
        /// For 3 s the creep is flagged dead and moveSpeed is 0. It then revives at half of fullHP
        /// with its speed restored.
        /// </summary>
        IEnumerator _Resurrect()
        {
            dead = true;
            resurrected = true;
            ClearCreepAbilityIndicator();
            hover.enabled = false;

            float cachedSpeed = moveSpeed;
            moveSpeed = 0f;

            yield return new WaitForSeconds(2.5f);

            ObjectPoolManager.Spawn(EleSpawnInfo.GetUndeadEffect(), thisT.position, Quaternion.identity, 1.5f);

            yield return new WaitForSeconds(0.5f);

            hover.enabled = true;
            HP = fullHP * 0.5f;
            dead = false;

            moveSpeed = cachedSpeed;

            if (onNewCreepE != null) onNewCreepE(this);
        }



        /// <summary>
        /// Records position, HP and waypoint every 0.1 s until TimeLapse is used.
        /// </summary>
        IEnumerator TimeLapseCreepRoutine()
        {
            while (!timeLapsed)
            {
                TimeLapseSnap snap = new TimeLapseSnap(thisT.position, HP, waypointID);

                if (timeLapseList.Count >= 30) timeLapseList.RemoveAt(0);
                timeLapseList.Add(snap);

                yield return new WaitForSeconds(0.1f);
            }
        }
        /// <summary>
        /// Works once per life. It needs at least one snapshot, and TimeLapseCreepRoutine adds the
        /// first as soon as Init starts it. It restores the oldest one, about 3 s back.
        /// </summary>
        public void TimeLapse()
        {
            if (timeLapsed) return;
            timeLapsed = true;

            ObjectPoolManager.Spawn(EleSpawnInfo.GetTimelapseEffect(), thisT.position, Quaternion.identity, 1.5f);

            thisT.position = timeLapseList[0].pos;
            HP = timeLapseList[0].HP;
            waypointID = timeLapseList[0].waypointID;
            agent.destination = path.GetWPPos(waypointID) + pathDynamicOffset;

            ClearCreepAbilityIndicator();
        }










        /// <summary>
        /// For a mechanical creep, the indicator's particle system becomes its invincibility
        /// effect, emitting at once if it is already invincible.
        /// </summary>
        public void SetAbilityIndicator(Transform indObjT)
        {
            abIndicatorT = indObjT;
            if (mechanical)
            {
                invincibleEffect = abIndicatorT.GetComponent<ParticleSystem>();
                if (invincible) invincibleEffect.Emit(1);
            }
        }
        /// <summary>
        /// The indicator is unparented before it goes back to the pool, so it is no longer a child
        /// of this creep.
        /// </summary>
        public void ClearCreepAbilityIndicator()
        {
            if (abIndicatorT == null) return;
            abIndicatorT.parent = null;
            ObjectPoolManager.Unspawn(abIndicatorT);
            abIndicatorT = null;

            invincibleEffect = null;
        }



        /// <summary>
        /// Resets every effect timer, count and list and returns the pooled visuals. The flame
        /// debuff object is told the target is gone, and the reference is dropped.
        /// </summary>
        private void ClearCreepBuff()
        {
            fireTowerHit = 0;
            this.spAnim.SetTint(Color.white);

            flameThrowerBuffList = new List<int>();
            FlameThrowerTowers = new List<UnitTower>();
            flameThrowerEff = ClearEffect(flameThrowerEff);

            jinxed = false;
            jinxedEff = ClearEffect(jinxedEff);

            polarBuff = 0;
            currentPolarBuffValue = 0;
            dmgTakenDuringPolarBuff = 0;
            polarBuffEff = ClearEffect(polarBuffEff);


            CorrosionBuff1 = 0;
            CorrosionBuff2 = 0;

            incantationBuff1 = 0;
            incantationBuff2 = 0;


            rootBuff1 = 0;
            rootBuff2 = 0;

            muckBuff1 = 0;
            muckBuff2 = 0;

            novaBuff1 = 0;
            novaBuff2 = 0;

            windStormBuff1 = 0;
            windStormBuff2 = 0;

            slowedEffObj = ClearEffect(slowedEffObj);
            dmgAmpEffObj = ClearEffect(dmgAmpEffObj);

            GeyserTowerList = new List<UnitTower>();
            GeyserEff = ClearEffect(GeyserEff);

            if (flameEffect != null) flameEffect.TargetKilled();
            flameEffect = null;
        }
        /// <summary>
        /// Overlapping hits are counted, so the red tint stays until the last 3 s timer has ended.
        /// Each hit burns for the tower's ability damage once a second for those 3 s.
        /// </summary>
        public void FireTowerHit(UnitTower tower) { StartCoroutine(_FireTowerHit(tower)); }
        IEnumerator _FireTowerHit(UnitTower tower)
        {
            fireTowerHit++;
            this.spAnim.SetTint(Color.red);
            for (int i = 0; i < 3; i++)
            {
                yield return new WaitForSeconds(1f);
                ApplyDamage(tower.abilityDamage, tower.damageType, "Fire-effect (lvl" + tower.level + ")", tower);
            }
            // A burn that killed the creep finds its stacks already cleared with its buffs.
            if (dead) yield break;
            fireTowerHit--;
            if (fireTowerHit == 0) this.spAnim.SetTint(Color.white);
        }
        /// <summary>
        /// All flamethrower applications share one visual; each adds an entry and its tower
        /// reference.
        /// </summary>
        public void ApplyFlameThrowerBuff(UnitTower tower)
        {
            if (flameThrowerEff == null)
            {
                flameThrowerEff = ObjectPoolManager.Spawn(EleTD.EleTowerEffect.GetEffFlameThrower(),
                    thisT.position, Quaternion.identity, -1);
                flameThrowerEff.transform.parent = thisT;
            }

            FlameThrowerTowers.Add(tower);

            flameThrowerBuffList.Add(tower.level == 1 ? 1 : 5);
        }
        /// <summary>
        /// Damage equals abilityDamage times the number of entries: 3 applications at 20 deal 60 to
        /// each creep within abilityRange.
        /// </summary>
        public void OnDeadTriggerFlameThrower(UnitTower tower)
        {
            if (flameThrowerBuffList.Count == 0) return;

            AudioManager.PlaySound(tower.AbilitySound);

            float buff = 0;
            for (int i = 0; i < flameThrowerBuffList.Count; i++)
            {
                buff += tower.abilityDamage;
            }

            List<UnitCreep> creeps = GameControl.GetUnitWithinRange<UnitCreep>(thisT.position, GameControl.CreepMask, tower.abilityRange);
            for (int i = 0; i < creeps.Count; i++)
            {
                creeps[i].ApplyDamage(buff, tower.damageType, "FlameThrower-Death-effect (lvl" + tower.level + ")", tower);
            }
        }
        public void RemoveFlameBuff() { flameEffect = null; }
        /// <summary>
        /// Keeps one EleFlameDebuffEffect per creep, made on the first flame tower; later towers
        /// are added to it. RemoveFlameBuff only drops the reference.
        /// </summary>
        public void FlameTowerDebuff(UnitTower tower)
        {
            if (flameEffect == null)
            {
                GameObject eff = ObjectPoolManager.Spawn(EleTD.EleTowerEffect.GetEffFlame(),
                    thisT.position, Quaternion.identity, -1);

                flameEffect = eff.GetComponent<EleFlameDebuffEffect>();
                flameEffect.Init(this);
            }

            flameEffect.AddTower(tower);
        }
        public void ApplyPolarBuff(UnitTower tower)
        {
            StartCoroutine(PolarBuff(tower));
        }
        /// <summary>
        /// Any active polar effect is undone first, so they never stack. Example: HP 300 with
        /// multiplier 0.3 removes 90, leaving 210. After 15 s the HP is handed back unless a tower
        /// of a different level has replaced the effect.
        /// </summary>
        public IEnumerator PolarBuff(UnitTower tower)
        {
            ClearPolarBuff(tower);

            polarBuff = tower.level;

            currentPolarBuffValue = HP * tower.abilityMultiplier;

            HP -= currentPolarBuffValue;
            ApplyDamage(0, 0, "polar debuff", tower);

            polarBuffEff = ObjectPoolManager.Spawn(EleTD.EleTowerEffect.GetEffPolar(), thisT.position, Quaternion.identity, -1);
            polarBuffEff.transform.parent = thisT;

            yield return new WaitForSeconds(15f);

            if (polarBuff == tower.level) ClearPolarBuff(tower);
        }
        /// <summary>
        /// Hands back the stored amount whatever damage was taken meanwhile, so 210 returns to 300.
        /// </summary>
        public void ClearPolarBuff(UnitTower tower)
        {
            if (polarBuff <= 0) return;
            HP += currentPolarBuffValue;
            ApplyDamage(0, 0, "restore polar debuff", tower);
            polarBuff = 0;
            currentPolarBuffValue = 0;
            dmgTakenDuringPolarBuff = 0;
            polarBuffEff = ClearEffect(polarBuffEff);
        }
        /// <summary>
        /// Ignored while a jinx is already running.
        /// </summary>
        public void ApplyJinxDebuff(UnitTower tower)
        {
            if (!jinxed) StartCoroutine(JinxBuff(tower));
        }
        /// <summary>
        /// Three times, 2.5 s apart, deals multiplier × all HP lost since the jinx began. From 500
        /// HP, at 400 it deals 100 × m, then at 350 it deals 150 × m; the Max stops healing above
        /// the start from giving a negative.
        /// </summary>
        public IEnumerator JinxBuff(UnitTower tower)
        {
            jinxed = true;
            jinxedEff = ObjectPoolManager.Spawn(EleTD.EleTowerEffect.GetEffJinx(), thisT.position, Quaternion.identity, -1);
            jinxedEff.transform.parent = thisT;

            float startingHP = HP;

            for (int i = 0; i < 3; i++)
            {
                yield return new WaitForSeconds(2.5f);

                float HPLost = Mathf.Max(0, startingHP - HP);

                ApplyDamage(HPLost * tower.abilityMultiplier, 0, "Jinx-effect (lvl" + tower.level + ")", tower);
            }

            jinxed = false;
            jinxedEff = ClearEffect(jinxedEff);
        }
        public void ApplyRootBuff(UnitTower tower)
        {
            StartCoroutine(RootBuffRoutine(tower));
        }
        /// <summary>
        /// Ignored while either root timer is positive. Only levels 1 and 2 set a 5 s slow timer,
        /// but any level deals abilityDamage once a second for 5 s.
        /// </summary>
        public IEnumerator RootBuffRoutine(UnitTower tower)
        {
            if (rootBuff1 > 0 || rootBuff2 > 0) yield break;
            SpawnSlowedEffect();
            AudioManager.PlaySound(tower.AbilitySound);

            if (tower.level == 1)
                rootBuff1 = 5f;
            else if (tower.level == 2)
                rootBuff2 = 5f;

            if (rootDamage < 0f)
                rootDamage = 0;

            rootDamage += tower.abilityDamage;
            for (int i = 0; i < 5; i++)
            {
                yield return new WaitForSeconds(1f);

                ApplyDamage(tower.abilityDamage, tower.damageType, "Root-effect (lvl" + tower.level + ")", tower);
            }

            rootDamage -= tower.abilityDamage;
        }

        public void ApplyCorrosionBuff(UnitTower tower)
        {
            StartCoroutine(CorrosionBuffRoutine(tower));
        }

        /// <summary>
        /// Ignored while either corrosion timer runs. It deals 7 ticks a second apart, each with a
        /// bonus: 10 damage at level 2 gives 10 + 4.5 = 14.5.
        /// </summary>
        public IEnumerator CorrosionBuffRoutine(UnitTower tower)
        {
            if (CorrosionBuff1 > 0 || CorrosionBuff2 > 0) yield break;
            SpawnDamageAmpEffect();

            if (tower.level == 1)
                CorrosionBuff1 = 7f;
            else if (tower.level == 2)
                CorrosionBuff2 = 7f;

            if (CorrosionDamage < 0f)
                CorrosionDamage = 0;

            CorrosionDamage += tower.abilityDamage;

            for (int i = 0; i < 7; i++)
            {
                yield return new WaitForSeconds(1f);
                float dmg = tower.abilityDamage + GetCorrosionDamageAddition(tower.abilityDamage);
                ApplyDamage(dmg, tower.damageType, "Corrosion-effect (lvl" + tower.level + ")", tower);
            }

            CorrosionDamage -= tower.abilityDamage;
        }


        /// <summary>
        /// Sets or refreshes a 15 s timer; it does not add to the time left.
        /// </summary>
        public void ApplyIncantationBuff(UnitTower tower)
        {
            if (tower.level == 1)
                incantationBuff1 = 15f;
            else if (tower.level == 2)
                incantationBuff2 = 15f;

            SpawnDamageAmpEffect();
        }

        /// <summary>
        /// Muck (5 s), nova (3 s) and wind storm (1 s) likewise refresh a level timer and share the
        /// slowed visual.
        /// </summary>
        public void ApplyMuckBuff(UnitTower tower)
        {
            if (tower.level == 1)
                muckBuff1 = 5f;
            else if (tower.level == 2)
                muckBuff2 = 5;

            SpawnSlowedEffect();
        }
        public void ApplyNovaBuff(UnitTower tower)
        {
            if (tower.level == 1)
                novaBuff1 = 3f;
            else if (tower.level == 2)
                novaBuff2 = 3;

            SpawnSlowedEffect();
        }

        public void ApplyWindStormBuff(UnitTower tower)
        {
            if (tower.level == 1)
                windStormBuff1 = 1f;
            else if (tower.level == 2)
                windStormBuff2 = 1f;

            SpawnSlowedEffect();
        }



        public void ApplyGeyserBuff(UnitTower tower)
        {
            StartCoroutine(GeyserRoutine(tower));
        }
        /// <summary>
        /// With a 50% chance, queues an explosion that goes off 1.5 s later. The shared visual is
        /// removed once no explosion is pending.
        /// </summary>
        IEnumerator GeyserRoutine(UnitTower tower)
        {
            if (Random.Range(0f, 1f) <= 0.5f)
            {
                GeyserTowerList.Add(tower);

                if (GeyserEff == null)
                {
                    GeyserEff = ObjectPoolManager.Spawn(EleTD.EleTowerEffect.GetEffGeyser(),
                        thisT.position - CameraControl.camDir * 2f, Quaternion.identity, -1);
                    GeyserEff.transform.parent = thisT;
                }

                yield return new WaitForSeconds(1.5f);



                GeyserExplode(tower);
                GeyserTowerList.Remove(tower);

                AudioManager.PlaySound(tower.AbilitySound);
            }

            if (GeyserTowerList.Count <= 0) GeyserEff = ClearEffect(GeyserEff);
        }
        /// <summary>
        /// Sets off every pending explosion at once; Dead calls it so that queued geysers still go
        /// off.
        /// </summary>
        public void ActivateGeyserDebuff()
        {
            for (int i = 0; i < GeyserTowerList.Count; i++)
            {
                GeyserExplode(GeyserTowerList[i]);
            }

            GeyserTowerList = new List<UnitTower>();
            GeyserEff = ClearEffect(GeyserEff);
        }
        /// <summary>
        /// The visual is placed 2 units back along camDir from the creep, and damage hits every
        /// creep within the tower's abilityRange.
        /// </summary>
        public void GeyserExplode(UnitTower tower)
        {
            ObjectPoolManager.Spawn(EleTD.EleTowerEffect.GetEffGeyserExplode(),
                                    thisT.position - CameraControl.camDir * 2f, Quaternion.identity, -1);

            List<UnitCreep> creeps = GameControl.GetUnitWithinRange<UnitCreep>(thisT.position, GameControl.CreepMask, tower.abilityRange);
            for (int i = 0; i < creeps.Count; i++)
            {
                creeps[i].ApplyDamage(tower.abilityDamage, tower.damageType, "Geyser-effect (lvl" + tower.level + ")", tower);
            }
        }

        public void ClearFlameThrowerEffect()
        {
            this.spAnim.SetTint(Color.white);
            flameThrowerEff = ClearEffect(flameThrowerEff);
        }

        /// <summary>
        /// Always returns null, so callers write x = ClearEffect(x) to return the object to the
        /// pool and drop the reference in one step.
        /// </summary>
        public GameObject ClearEffect(GameObject effect)
        {
            if (effect != null)
            {
                ObjectPoolManager.Unspawn(effect);
                effect = null;
            }
            return effect;
        }

        /// <summary>
        /// Spawns one damage-amp visual only if none exists; CheckEleTDBuff removes it when all amp
        /// timers have run out.
        /// </summary>
        public void SpawnDamageAmpEffect()
        {
            if (dmgAmpEffObj == null)
            {
                dmgAmpEffObj = ObjectPoolManager.Spawn(EleTD.EleTowerEffect.GetEffDmgAmp(),
                    thisT.position, Quaternion.identity, -1);
                dmgAmpEffObj.transform.parent = thisT;
            }
        }
        /// <summary>
        /// Spawns one slowed visual only if none exists; CheckEleTDBuff removes it when all slow
        /// timers have run out.
        /// </summary>
        public void SpawnSlowedEffect()
        {
            if (slowedEffObj == null)
            {
                slowedEffObj = ObjectPoolManager.Spawn(EleTD.EleTowerEffect.GetEffSlowed(),
                    thisT.position, Quaternion.identity, -1);
                slowedEffObj.transform.parent = thisT;
            }
        }
        /// <summary>
        /// Timers are never floored, so every check uses &lt;= 0 or &gt; 0 rather than equality.
        /// </summary>
        void CheckEleTDBuff()
        {
            CorrosionBuff1 -= Time.deltaTime;
            CorrosionBuff2 -= Time.deltaTime;
            incantationBuff1 -= Time.deltaTime;
            incantationBuff2 -= Time.deltaTime;

            if (CorrosionBuff1 <= 0 && CorrosionBuff2 <= 0 && incantationBuff1 <= 0 && incantationBuff2 <= 0)
            {
                dmgAmpEffObj = ClearEffect(dmgAmpEffObj);
            }

            rootBuff1 -= Time.deltaTime;
            rootBuff2 -= Time.deltaTime;
            muckBuff1 -= Time.deltaTime;
            muckBuff2 -= Time.deltaTime;
            novaBuff1 -= Time.deltaTime;
            novaBuff2 -= Time.deltaTime;
            windStormBuff1 -= Time.deltaTime;
            windStormBuff2 -= Time.deltaTime;

            if (rootBuff1 <= 0 && rootBuff2 <= 0 && muckBuff1 <= 0 && muckBuff2 <= 0 && novaBuff1 <= 0 && novaBuff2 <= 0
                && windStormBuff1 <= 0 && windStormBuff2 <= 0)
            {
                slowedEffObj = ClearEffect(slowedEffObj);
            }

        }
        /// <summary>
        /// Returns extra damage only, not the total. With one or two creeps within 150, level 2
        /// adds 148% and level 1 adds 118%; otherwise they add 123% and 110%. Example: 50 damage at
        /// level 1 in a crowd adds 55.
        /// </summary>
        public float GetIncantationDamageAddition(float damage)
        {
            float buff = 0f;
            if (incantationBuff2 <= 0 && incantationBuff1 <= 0) return buff;

            List<UnitCreep> creeps = GameControl.GetUnitWithinRange<UnitCreep>(thisT.position, GameControl.CreepMask, 1.5f * 100f);

            if (creeps != null && creeps.Count > 0 && creeps.Count <= 2)
            {
                if (incantationBuff2 > 0)
                    buff = damage * 1.48f;
                else if (incantationBuff1 > 0)
                    buff = damage * 1.18f;
            }
            else
            {
                if (incantationBuff2 > 0)
                    buff = damage * 1.23f;
                else if (incantationBuff1 > 0)
                    buff = damage * 1.1f;
            }
            return buff;

        }
        /// <summary>
        /// Level 2 wins over level 1: 45% versus 15% of the damage, and 0 when neither timer runs.
        /// </summary>
        public float GetCorrosionDamageAddition(float damage)
        {
            float buff = 0f;
            if (CorrosionBuff2 > 0)
                buff = damage * 0.45f;
            else if (CorrosionBuff1 > 0)
                buff = damage * 0.15f;

            return buff;

        }
        /// <summary>
        /// Each of the four slow sources multiplies by 0.72 at level 2 or 0.88 at level 1, and
        /// level 2 wins within a source. All four at level 2 give 0.72⁴ ≈ 0.269.
        /// </summary>
        public float GetTowerEleSpeedBuff()
        {
            float rediction = 1f;
            if (rootBuff2 > 0)
            {
                rediction *= 0.72f; ;
            }
            else if (rootBuff1 > 0)
            {
                rediction *= 0.88f;
            }

            if (muckBuff2 > 0)
            {
                rediction *= 0.72f;
            }
            else if (muckBuff1 > 0)
            {
                rediction *= 0.88f;
            }

            if (novaBuff2 > 0)
            {
                rediction *= 0.72f;
            }
            else if (novaBuff1 > 0)
            {
                rediction *= 0.88f;
            }

            if (windStormBuff2 > 0)
            {
                rediction *= 0.72f; ;
            }
            else if (windStormBuff1 > 0)
            {
                rediction *= 0.88f;
            }
            return rediction;
        }
        /// <summary>
        /// Explicit IUnit member that returns the inherited isDead.
        /// </summary>
        bool IUnit.isDead { get { return isDead; } }
    }
}
