/*
 * Acts as the scene's central controller for a tower-defence game, reached through the static
 * `instance` that Awake assigns, so every static accessor here depends on Awake having run first.
 * Awake and Start initialise the managers, paths, build platforms, layers, save data and the
 * interest coroutine. Creeps reaching their goal drain life until the game-over coroutine runs,
 * and `GameWon` runs a matching win coroutine. Both coroutines finalise score, leaderboard and
 * save data in order, then raise `onGameOverE` and achievement results. Static events report
 * messages, life, mana, interest and tower types to listeners, and static counters and
 * `gameDuration` outlive each scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Achievements;
using EleTD;
using ELETD_UI;
using UnityEngine;

namespace TDTK {
	/// <summary>
	/// Awake fetches `ResourceManager` with GetComponent and calls Init on it, so this attribute is
	/// what keeps that lookup from finding nothing.
	/// </summary>
	[RequireComponent(typeof(DamageTable))]
	[RequireComponent(typeof(ResourceManager))]

	public class GameControl : MonoBehaviour {
        public int campaignID;

        public bool extraCreepHP;

        public EleTD._GameMode gameMode;

        /// <summary>
        /// Only StartGame sets this to true, and FixedUpdate counts `gameDuration` only while it is
        /// true.
        /// </summary>
        private bool gameStarted = false;

        public _GameState gameState = _GameState.Play;

        public bool devMode = true;
        /// <summary>
        /// PlayerHasWon and _GameWon set this, and both end coroutines pass it to `onGameOverE`.
        /// </summary>
        public bool playerWon = false;

        /// <summary>
        /// Read only by _GainLife, which clamps life to `playerLifeCap` when this is set.
        /// </summary>
        public bool capLife;
        public int playerLifeCap;

        public bool enableLifeGen = false;
        public int lifeRegenRate;

        public int mana;
        public int startMana;
        
        public Transform rangeIndicator;       
        public Transform rangeIndicatorCone;
        GameObject rangeIndicatorObj;
        GameObject rangeIndicatorConeObj;
        
        public float sellTowerRefundRatio = 0.5f;
        
        public bool resetTargetAfterShoot=true;
        
        public bool loadAudioManager;
        
        public string nextScene = "";
        public string mainMenu = "";
        
        public static event GameMessageHandler onGameMessageE;
        public delegate void GameMessageHandler(string msg);
        
        public static event GameOverHandler onGameOverE;
        public delegate void GameOverHandler(bool win);

        public static event GameWonHandler onGameWonE;
        public delegate void GameWonHandler(GameResult result);

        public static event LifeHandler onLifeE;
        public delegate void LifeHandler(int value);

        public static event ManaHandler onManaE;
        public delegate void ManaHandler(int gain);

        public Transform thisT;

        /// <summary>
        /// Awake assigns this to Time.fixedDeltaTime, so FixedUpdate runs about 66.7 times per game
        /// second (1 / 0.015).
        /// </summary>
        private float timeStep = 0.015f;   //fixed time stepping

        /// <summary>
        /// InterestRoutine overwrites this with `interestDuration` before its loop starts, so 99
        /// only shows before Start runs.
        /// </summary>
        private float interestTimer = 99; 
        private float interestDuration = 15;  
		private int interestGained;   

        public static bool enableSaveLoad;


        /// <summary>
        /// Set in _OnUnitReachDestination and copied into GameResult by CheckAchievements.
        /// </summary>
        private bool HasLostALife;
        
		void Awake(){
			// Set first so the static methods, most of which dereference `instance` without a null
			// check, work from here on.
			instance=this;
			
			thisT=transform;
			
			Application.targetFrameRate = 60; 
			
			Time.fixedDeltaTime=timeStep;
			
			gameObject.GetComponent<ResourceManager>().Init();

            if (campaignID > 0) EleMode.campaign = campaignID;
			
			// Passes the game mode's integer value plus 2 in dev mode; for example, mode value 1
			// with devMode gives 3.
			EleLogic.Init((int)gameMode + (devMode ? 2 : 0));
			// These statics survive scene reloads, so each new game clears them here.
			TowerMaxCount = 0;
			TrickeryClones = 0;

            EleLeaderBoard.LoadLocalList();

			ObjectPoolManager.Init();
			
			BuildManager buildManager = (BuildManager)FindObjectOfType(typeof(BuildManager));
			if(buildManager!=null) buildManager.Init();
			
			PathTD[] list = FindObjectsOfType(typeof(PathTD)) as PathTD[];
			if(list.Length>0){
				for(int i=0; i<list.Length; i++) list[i].Init();
			}
			
			// Platforms are initialised only after BuildManager.Init, and only when a BuildManager
			// exists in the scene.
			if(buildManager!=null){ for(int i=0; i<buildManager.buildPlatforms.Count; i++) buildManager.buildPlatforms[i].Init(); }


			if(loadAudioManager) Instantiate(Resources.Load("AudioManager", typeof(GameObject)));

            // The tutorial loads only outside rush, chaos, random and dev modes, and only while
            // the "EleTutorial" pref is 1, which is also its default.
            if(!EleMode.InRushMode() && !EleMode.InChaosMode() && !EleMode.InRandomMode() && PlayerPrefs.GetInt("EleTutorial", 1) == 1 && !EleMode.InDevMode())
            {
                if (EleMode.InClassicMode())
                {
                    Instantiate(Resources.Load("UITutorial_Classic") as GameObject);
                }

                else if (EleMode.InExpressMode())
                {
                    Instantiate(Resources.Load("UITutorial_Express") as GameObject);
                }
            }

			// Restores normal time in case a pause left timeScale at 0.
			Time.timeScale=1;
		}
		
		void Start(){
			UnitTower[] list = FindObjectsOfType(typeof(UnitTower)) as UnitTower[];
			// Registers towers that were placed in the scene beforehand, as if the player had
			// built them.
			for(int i=0; i<list.Length; i++){ BuildManager.PreBuildTower(list[i]); }
			
			int layer = LayerManager.LayerShootObject();
			// Stops objects on the shoot layer from colliding with each other.
			Physics.IgnoreLayerCollision(layer, layer, true);
			
			SetupLayer();
			
			StartCoroutine(InterestRoutine());


            // Save data is loaded last, after towers, layers and the interest coroutine are set
            // up.
            if (enableSaveLoad) EleSave.Load();
		}

        public static GameControl instance = null;

        public static void DisplayMessage(string msg){
			if(GameControl.onGameMessageE!=null) GameControl.onGameMessageE(msg);
		}

        //-----------------------

        public static int GetCampaignID()
        {
            return instance.campaignID;
        }

        public static bool IsGameStarted()
        {
            return instance.gameStarted;
        }

        public static bool IsGameOver()
        {
            return instance.gameState == _GameState.Over;
        }

        public static _GameState GetGameState()
        {
            return instance.gameState;
        }

        public static void PlayerHasWon()
        {
            instance.playerWon = true;
        }

        public static bool HasPlayerWon()
        {
            return instance.playerWon;
        }

        public static int GetLevelID()
        {
            return instance.levelID;
        }

        public int levelID = 1;
        
        public static int GetPlayerLife(){
            return instance.playerLife;
		}
		public static void SetPlayerLife(int val){
            // Unlike the getter, this tolerates a missing instance and does nothing.
            if (instance != null) instance.playerLife = val;
		}

        public int playerLife = 10;


        public static int GetPlayerLifeCap(){
    		return instance.playerLifeCap;
		}
        
        public static int GetMana(){
            return instance.mana;
		}
        public static void SetMana(int val){
            // Dev mode forces mana to 99. The event passes 0 to mean "value changed" rather than a
            // gain.
            if (instance != null) instance.mana = EleMode.InDevMode() ? 99 : val;
            if(onManaE!=null) onManaE(0);
		}
        public static void GainMana(int val)
        {
            // In random mode the mana is added without raising `onManaE`. Each positive gain rolls
            // an index: 0–5 spawns the boss with that index, above 5 grants one essence, and a
            // negative index does nothing.
            if (EleMode.InRandomMode())
            {
                instance.mana += val;

                if (val > 0)
			    {
                    int idx = EleLogic.GetRandomElementEssence();

                    if (idx >= 0)
                    {
                        if (idx <= 5)
                        {
                            EleBossManager.SpawnBoss(idx);
                        }
                        else
                        {
                            EleLogic.GainEssence(1);
                        }
                    }
			    }

                return;
            }

            // Dev mode ignores every change, keeping the 99 set by SetMana.
            if (EleMode.InDevMode())
            {
                return;
            }

            instance.mana += val;

            // Negative values are deducted silently, since the event fires only for gains.
            if(val > 0 && onManaE!=null) onManaE(val);
        }
        
        public static int GetStartMana(){
            return instance.startMana;
		}
		public static void SetStartMana(int value){
			instance.startMana=value;
            if(onManaE!=null) onManaE(0);
		}

        public static int GetTotalMana()
        {
            // Sums current and starting mana, for example 3 + 2 = 5.
            return instance.mana + instance.startMana;
        }
		
		public static bool ResetTargetAfterShoot(){
			return instance.resetTargetAfterShoot;
		}
		
		
		public static void LoadNextScene(){
			// An empty scene name means no scene is loaded.
			if(instance.nextScene!="") Load(instance.nextScene);
		}
		
		public static void LoadMainMenu(){
			if(instance.mainMenu!="") Load(instance.mainMenu);
		}
		
		public static void Load(string levelName){
			Time.timeScale=1;
            
            Application.LoadLevel(levelName);
		}
		
		public static void RestartScene(){
            // The save is cleared before reloading, so the restarted scene does not load the old
            // game.
            EleSave.ClearSave();

            Time.timeScale = 1;
            
            Application.LoadLevel(Application.loadedLevelName);
		}

        //------------

        public static void RandomModeDelayGainElement()
        {
            instance.StartCoroutine(instance._RandomModeDelayGainElement());
        }

	    public IEnumerator _RandomModeDelayGainElement()
	    {
            // When a save exists, its loaded state is kept and no random picks are made.
            if (EleSave.IsSaveExist()) yield break;

	        yield return new WaitForSeconds(0.5f);

            EleMode.GetRandomPicks();
	    }

        //----------------
		
		public static void SetInterestTimer(float val){
			if(instance!=null) instance.interestTimer=val;
		}
		public static float GetInterestTimer(){
			return instance.interestTimer;
		}
		
		public static float GetInterestDuration(){
			return instance.interestDuration;
		}

        public static event InterestHandler onInterestE;
		public delegate void InterestHandler();
		
		private IEnumerator InterestRoutine(){
		    // Interest stops after wave ID 29 in express mode and after wave ID 54 otherwise.
		    int limit = EleMode.InExpressMode() ? 29 : 54;

            interestTimer = interestDuration;

            while (SpawnManager.GetCurrentWaveID() <= limit)
            {    
				while(gameState!=_GameState.Play || SpawnManager.InBetweenWave() || !SpawnManager.HasCleanWave()) yield return null; 
				
				// Uses scaled time, so pausing (timeScale 0) also freezes the countdown.
				interestTimer-=Time.deltaTime;
				if(interestTimer<=0){
                
                    // ELETD Interest now 2% instead of 1%
					
					int rscVal = ResourceManager.GetResourceValue(0);
					// Interest is 2% of resource 0, rounded; for example, 1230 × 0.02 = 24.6 gives
					// 25.
					int rscGained = (int)Mathf.Round(rscVal*0.02f);

					// Index 0 receives the interest and index 1 receives nothing.
					List<int> rscList=new List<int>(); rscList.Add(rscGained); rscList.Add(0);

                    ResourceManager.GainResource(rscList);

                    interestTimer = interestDuration;
					
					// The running total becomes GameResult.Interest.
					interestGained += rscGained;
					if(onInterestE!=null) onInterestE();
					
					DisplayMessage("Interest gained - $"+rscGained);
				}
				yield return null;
			}
		}
		
		
        public static void OnUnitReachDestination(UnitCreep unit){
            instance._OnUnitReachDestination(unit);
        }

        private void _OnUnitReachDestination(UnitCreep unit){
            // Leaks after the game has ended change nothing.
            if(gameState == _GameState.Over) return;

            // Marking the wave unclean also halts InterestRoutine until the wave is clean again.
            SpawnManager.UncheckCleanWave();

            // Life is clamped at 0; for example, 2 life minus a cost of 5 gives 0.
            playerLife=Mathf.Max( 0, playerLife-unit.lifeCost);
			
			if(onLifeE!=null){
                // The flag is only set when `onLifeE` has listeners, and only while the current
                // wave ID is below 54, so losses in later waves don't count.
                if (SpawnManager.GetCurrentWaveID() + 1 < 55)
				    HasLostALife = true;

			    onLifeE(-unit.lifeCost);
			}
			
			if(playerLife<=0){
				gameState=_GameState.Over;

				// `gameState` is Over before the coroutine starts, so further leaks return early.
				StartCoroutine(GameLostRoutine());
			}
		}

        /// <summary>
        /// Clears the save first, then computes the score and the leaderboard one frame apart, and
        /// waits 2 scaled seconds. Achievements are checked and `onGameOverE` raised only if that
        /// event has listeners.
        /// </summary>
        private IEnumerator GameLostRoutine()
        {
            EleSave.ClearSave();
            yield return null;

            gameScoreInstance = EleScoreManager.GameOver();

            yield return null;

            EleLeaderBoard.GameOver();
            
            yield return new WaitForSeconds(2);

            if (onGameOverE != null) {
                CheckAchievements();
                onGameOverE(playerWon);
            }
        }

        public static int TrickeryClones;
        public static int ActiveTowerCount;
        /// <summary>
        /// Private high-water mark, updated only through SetTowerMaxCount.
        /// </summary>
        private static int TowerMaxCount = 0;

        /// <summary>
        /// This keeps the highest tower count of the game; Awake starts it again for each game.
        /// </summary>
        public static void SetTowerMaxCount()
        {
            // `ActiveTowerCount` must be updated before this is called, and the maximum never
            // decreases during a game.
            if (ActiveTowerCount > TowerMaxCount)
                TowerMaxCount = ActiveTowerCount;
        }

	    public static void SetTypes(EleTD._TowerType type)
	    {
            List<UnitTower> list = BuildManager.GetAllTowerList();
            // Sends listeners the distinct damage types of every tower currently built.
            if(onTowerTypeAddedE!=null) onTowerTypeAddedE(list.Select(x => x.damageType).Distinct().ToList());
	    }

        public static void CheckAchievements()
        {
            // A GameResult is built and `onGameWonE` raised only when the achievement manager
            // accepts the current mode.
            if (AchievementManager.ShouldCheckWinAchievements(EleMode.GetMode()))
            {
                GameResult result = new GameResult();

                result.Mode = EleMode.GetMode();
                result.Difficulty = EleMode.GetBasicDifficulty();
                result.Map = UIM_Play1.currentMapIndex;

                result.RandomMode = EleMode.InRandomMode();
                result.ChaosMode = EleMode.InChaosMode();
                result.RushMode = EleMode.InRushMode();

                result.Score = EleScoreManager.GetScore();
                result.Networth = (int) Mathf.Round(GetPlayerNetWorth());
                result.Interest = instance.interestGained;
                result.HasLostALife = instance.HasLostALife;

                List<UnitTower> list = BuildManager.GetAllTowerList();
                result.TowerTypes = list.Select(x => x.type).Distinct().ToList();
                result.TowerMaxCount = TowerMaxCount;

                // Converts the zero-based current wave ID to a one-based wave number.
                result.LastWave = SpawnManager.GetCurrentWaveID() + 1;

                result.HasLeveledUp = EleLogic.HasLeveledUp;

                if(onGameWonE!=null) onGameWonE(result);
            }
        }
        
        public static void GainLife(int value){
			instance._GainLife(value);
		}
		
		public void _GainLife(int value){
			playerLife+=value;
			// The event reports the requested amount, not the capped change; for example, 9 life
			// with a cap of 10 and a gain of 3 ends at 10 but reports 3.
			if(capLife) playerLife=Mathf.Min(playerLife, GetPlayerLifeCap());
			
			if(onLifeE!=null) onLifeE(value);
		}

        public delegate void TowerTypeAddedHandler(List<int> list);

        public static event TowerTypeAddedHandler onTowerTypeAddedE;

        /// <summary>
        /// Static, so it outlives a scene reload; SetGameDuration lets restored save data put back
        /// a previous duration.
        /// </summary>
        static float gameDuration = 0;

        public static float GetGameDuration()
        {
            return gameDuration;
        }

        public static void SetGameDuration(float dur)
        {
            gameDuration = dur;
        }

        private void FixedUpdate()
        {
            // Counts fixed steps only after StartGame and while in the Play state.
            if(gameStarted)
                if (gameState == _GameState.Play)
                    gameDuration += Time.fixedDeltaTime;
        }

        public static void StartGame()
        {
            instance.gameStarted = true;
            AudioManager.OnGameStart();

            // A resumed saved game keeps its duration, and a fresh game starts from 0.
            if (!EleSave.IsSaveExist())
                gameDuration = 0;
        }

        GameScore gameScoreInstance;

        public static GameScore GetGameScore(){
			return instance.gameScoreInstance;
		}
		

        public static void GameWon() {
            instance.StartCoroutine(instance._GameWon());
        }

	    public IEnumerator _GameWon()
	    {
            // Resuming first restores timeScale 1, so the 3-second WaitForSeconds below can elapse
            // even if the game was paused.
            ResumeGame();

            gameState = _GameState.Over;

            yield return null;

            // The score is computed one frame after the state changes, and the leaderboard one
            // frame after that, before the save is cleared.
            gameScoreInstance = EleScoreManager.GameOver();

            yield return null;

            EleLeaderBoard.GameOver();

            EleSave.ClearSave();

            yield return new WaitForSeconds(3);

            playerWon=true;
			if(onGameOverE!=null)
            {
                CheckAchievements();
                onGameOverE(playerWon);
            }
		}
		
		public static void PauseGame() {
            instance.gameState = _GameState.Pause;
			// A timeScale of 0 also halts FixedUpdate, the interest countdown and any scaled
			// WaitForSeconds.
			Time.timeScale=0;
		}
		
		public static void ResumeGame() {
            instance.gameState = _GameState.Play;
			Time.timeScale=1;
		}
		
		private static LayerMask maskTower;
		private static LayerMask maskCreep;
		
		public static LayerMask TowerMask{
			get {return maskTower;}
		}
		public static LayerMask CreepMask{
			get {return maskCreep;}
		}
		
		private void SetupLayer(){
			// Turns layer indices into single-bit masks; for example, layer 8 gives 256.
			maskTower=1 << LayerManager.LayerTower();
			maskCreep=1 << LayerManager.LayerCreep();
		}
		
		public static List<T> GetUnitWithinRange<T>(Vector3 pos, LayerMask mask, float range, float rangeMin=0, bool debug=false) where T:Assets.TowerDefinitions.IUnit{
			List<T> list = new List<T>();
			
			// Dispatch needs an exact mask match, so a combined or other mask returns an empty
			// list.
			if(mask==CreepMask){
				List<UnitCreep> _list = SpawnManager.GetCreepWithinRange(pos, range, rangeMin, debug);
				// Each result is the T component on the unit's object, taken from the manager's
				// range query.
				for(int i=0; i<_list.Count; i++) list.Add(_list[i].thisObj.GetComponent<T>());
				return list;
			}
			else if(mask==TowerMask){
				List<UnitTower> _list = BuildManager.GetTowerWithinRange(pos, range, rangeMin);
				for(int i=0; i<_list.Count; i++) list.Add(_list[i].thisObj.GetComponent<T>());
				return list;
			}
			
			return new List<T>();
		}

        public void OnDestroy()
        {
            // Ends the campaign whenever this controller is destroyed, including on scene loads.
            EleMode.EndCampaign();
        }

        public static int GetPlayerNetWorth()
        {
            // Net worth is resource 0 plus each real tower's first sell value, skipping clones;
            // for example, 500 + 80 + 40 with one clone skipped gives 620.
            int worth = ResourceManager.GetResourceValue(0);

            List<UnitTower> list = BuildManager.GetAllTowerList();
            for(int i = 0; i < list.Count; i++)
            {
                if (list[i] == null) continue;
                if (list[i].isClone) continue;
                worth += list[i].GetSellValue()[0];
            }

            return worth;
        }

	    public static int GetAllTowerSellValue()
	    {
            // Unlike net worth, this sum counts clones and leaves out held resources.
            int worth = 0;

            List<UnitTower> list = BuildManager.GetAllTowerList();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null) continue;
                worth += list[i].GetSellValue()[0];
            }

            return worth;
	    }
    }
}
