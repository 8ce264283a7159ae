/*
 * Plays background music and one-shot sound effects through a single manager object that persists
 * across scene loads. Awake claims the static instance, loads saved volume and on/off values,
 * starts a music source and builds a pool of 30 child AudioSources. OnEnable hooks game events
 * from wave spawning, game state, towers and element gain to handlers that play their assigned
 * clip when one is set. Static entry points forward to that instance, and PlaySound and the volume
 * setters create one through Init if none exists. Volume and on/off settings live in static fields
 * saved to PlayerPrefs, and GetSounds copies per-type hit and ability clips onto a tower.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TDTK
{
	public class AudioManager : MonoBehaviour {
		
		/// <summary>
		/// 0 when music is on and -1 when off, as set by SetMusic or read back by Load; it is added
		/// to musicVolume whenever the music source volume is applied.
		/// </summary>
		private static float  musicMod=0;
		/// <summary>
		/// 0 when sfx are on and -1 when off; PlaySound returns early while it is negative, and it
		/// is added to sfxVolume to form AudioListener.volume.
		/// </summary>
		private static float  sfxMod=0;
		
		
		/// <summary>
		/// Tracks that Update plays one after another; music only starts in Awake when playMusic is
		/// set and this list is non-null and non-empty.
		/// </summary>
		public List<AudioClip> musicList;
		public bool shuffle=false;
		
		/// <summary>
		/// Index of the current track in sequential mode; Update wraps it back to 0 so it stays
		/// within 0..Count-1.
		/// </summary>
		private int currentTrackID=0;
		/// <summary>
		/// Stays null when Awake did not start music, which is why Update, SetMusicVolume and
		/// SetMusic all check it before use.
		/// </summary>
		private AudioSource musicSource;
		
		/// <summary>
		/// The one live manager; every static entry point reaches the inspector clips and the
		/// source pool through it.
		/// </summary>
		private static AudioManager instance;
		
		private GameObject 	thisObj;
		private Transform 	thisT;
		
		[Header("General SFX")]
		public AudioClip onButtonSound;
		public AudioClip gameStartSound;
		
		[Space(10)]
		public AudioClip newWaveSound;
		public AudioClip waveClearedSound;
		public AudioClip gameWonSound;
		public AudioClip gameLostSound;
		
		[Space(10)]
		public AudioClip gainGoldSound;
		public AudioClip gainInterestSound;
		public AudioClip gainManaSound;
		 
		[Space(10)]
		public AudioClip gainEleWaterSound;
		public AudioClip gainEleFireSound;
		public AudioClip gainEleNatureSound;
		public AudioClip gainEleEarthSound;
		public AudioClip gainEleLightSound;
		public AudioClip gainEleDarknessSound;

		[Space(10)]
		public AudioClip towerConstructingSound;
		public AudioClip towerConstructedSound;
		public AudioClip towerUpgradedSound;
		public AudioClip towerSoldSound;
		public AudioClip towerDestroyedSound;
		 
		/// <summary>
		/// GetSounds copies these hit clips onto towers by matching tower type; an unassigned field
		/// leaves the tower's HitSound null, which PlayTowerSound then ignores.
		/// </summary>
		[Header("BaseTowerHit")]
		public AudioClip arrowHit=null;
		public AudioClip cannonHit=null;
		
		[Space(8)]
		public AudioClip periodicHit=null;
		
		[Space(8)]
		public AudioClip waterHit=null;
		public AudioClip fireHit=null;
		public AudioClip natureHit=null;
		public AudioClip earthHit=null;
		public AudioClip lightHit=null;
		public AudioClip darknessHit=null;
		
		[Header("DualTowerHit")]
		public AudioClip gunpowderHit=null;
		public AudioClip magicHit=null;
		public AudioClip trickeryHit=null;
		public AudioClip diseaseHit=null;
		public AudioClip poisonHit=null;
		
		public AudioClip blacksmithHit=null;
		public AudioClip atomHit=null;
		public AudioClip mushroomHit=null;
		public AudioClip geyserHit=null;
		public AudioClip electricityHit=null;
		public AudioClip flameHit=null;
		public AudioClip vaporHit=null;
		public AudioClip lifeHit=null;
		public AudioClip iceHit=null;
		public AudioClip wellHit=null;
		
		[Header("TripleTowerHit")]
		public AudioClip flamethrowerHit=null;
		public AudioClip laserHit=null;
		public AudioClip rootsHit=null;
		public AudioClip muckHit=null;
		
		public AudioClip runicHit=null;
		public AudioClip jinxHit=null;
		public AudioClip corrosionHit=null;
		public AudioClip obliterationHit=null;
		
		public AudioClip hailHit=null;
		public AudioClip floodingHit=null;
		public AudioClip moneyHit=null;
		public AudioClip quakeHit=null;
		
		public AudioClip hasteHit=null;
		public AudioClip incantationHit=null;
		public AudioClip polarHit=null;
		public AudioClip ephemeralHit=null;
		public AudioClip novaHit=null;
		public AudioClip windstormHit=null;
		public AudioClip impulseHit=null;
		public AudioClip tidalHit=null;
		
		

		/// <summary>
		/// Ability clips, copied by GetSounds onto each tower's AbilitySound in the same way as the
		/// hit clips.
		/// </summary>
		[Header("BaseTowerAbility")]
		public AudioClip arrowAB=null;
		public AudioClip cannonAB=null;
		
		[Space(8)]
		public AudioClip periodicAB=null;
		
		[Space(8)]
		public AudioClip waterAB=null;
		public AudioClip fireAB=null;
		public AudioClip natureAB=null;
		public AudioClip earthAB=null;
		public AudioClip lightAB=null;
		public AudioClip darknessAB=null;
		
		[Header("DualTowerAbility")]
		public AudioClip gunpowderAB=null;
		public AudioClip magicAB=null;
		public AudioClip trickeryAB=null;
		public AudioClip diseaseAB=null;
		public AudioClip poisonAB=null;
		public AudioClip blacksmithAB=null;
		public AudioClip atomAB=null;
		public AudioClip mushroomAB=null;
		public AudioClip geyserAB=null;
		public AudioClip electricityAB=null;
		public AudioClip flameAB=null;
		public AudioClip vaporAB=null;
		public AudioClip lifeAB=null;
		public AudioClip iceAB=null;
		public AudioClip wellAB=null;
		
		[Header("TripleTowerAbility")]
		public AudioClip flamethrowerAB=null;
		public AudioClip laserAB=null;
		public AudioClip rootsAB=null;
		public AudioClip muckAB=null;
		public AudioClip runicAB=null;
		public AudioClip jinxAB=null;
		public AudioClip corrosionAB=null;
		public AudioClip obliterationAB=null;
		public AudioClip hailAB=null;
		public AudioClip floodingAB=null;
		public AudioClip moneyAB=null;
		public AudioClip quakeAB=null;
		public AudioClip hasteAB=null;
		public AudioClip incantationAB=null;
		public AudioClip polarAB=null;
		public AudioClip ephemeralAB=null;
		public AudioClip novaAB=null;
		public AudioClip windstormAB=null;
		public AudioClip impulseAB=null;
		public AudioClip tidalAB=null;
		
		
		/// <summary>
		/// Pool of 30 sources filled in Awake; _PlaySound reuses them instead of creating a source
		/// per sound.
		/// </summary>
		private List<AudioSource> audioSourceList = new List<AudioSource>();
		
		public List<AudioClip> menuMusicList = new List<AudioClip>();
		public List<AudioClip> levelMusicList = new List<AudioClip>();

		public bool playMusic=true;
	
		
		/// <summary>
		/// Fallback defaults; Load replaces them from PlayerPrefs, using the same 0.75 when no
		/// value is saved.
		/// </summary>
		private static float musicVolume=0.75f;	private static float sfxVolume=0.75f;	//authored values for volume
		
		/// <summary>
		/// AddComponent runs the new component's Awake, which sets instance. The created object has
		/// no inspector data, so its music list is null and no music starts; clips passed to
		/// PlaySound still play.
		/// </summary>
		public static void Init(){	//create a new AudioManager object at runtime if none exists
			if(instance!=null){	return;	}
			GameObject obj = new GameObject();
			obj.name="AudioManager";
			obj.AddComponent<AudioManager>();
		}
		
		void Awake () {
			// A later copy removes itself, and the return stops it from overwriting instance or
			// building a second source pool.
			if(instance!=null){	Destroy(gameObject);	return;		}	//destroy itself on awake if an instance already exists
		
			instance=this;
			thisObj = gameObject;
			thisT=transform;
			DontDestroyOnLoad(thisObj);
		
			// Must run before the volumes are applied below, so that the saved values are used
			// rather than the defaults.
			Load();	//load volume setting from playerpref
			
			if(playMusic && musicList!=null && musicList.Count>0){
				musicSource=thisObj.AddComponent<AudioSource>();
				// Looping is off so that Update sees the track stop and can move on to the next
				// one.
				musicSource.loop=false;
				musicSource.volume=musicVolume+musicMod;
				// The listener volume serves as the sfx volume, so the music source ignores it and
				// follows only musicVolume+musicMod.
				musicSource.ignoreListenerVolume=true;
				
				// Without shuffle, playback starts at track 0.
				if(shuffle){	currentTrackID = Random.Range(0, musicList.Count);	}
				musicSource.clip=musicList[currentTrackID];
				musicSource.Play();
			}
			
			audioSourceList = new List<AudioSource>();
			for(int i=0; i<30; i++){
				GameObject obj = new GameObject();
				obj.name="AudioSource"+(i+1);
				AudioSource audioSource = obj.AddComponent<AudioSource>();
				audioSource.playOnAwake=false;
				audioSource.loop=false;
				// Parenting the sources to the persistent manager keeps them alive across scene
				// loads as well.
				obj.transform.parent=thisT;
				obj.transform.localPosition=Vector3.zero;
				audioSourceList.Add(audioSource);
			}
			
			// Applies the loaded sfx setting globally; with sfx off this is sfxVolume minus 1.
			AudioListener.volume = sfxVolume+sfxMod;
		}
		
		/// <summary>
		/// Polls each frame; whenever the music source is not playing, it loads a next track and
		/// plays it.
		/// </summary>
		void Update(){
			if(musicSource!=null){
				if(!musicSource.isPlaying){
					if(shuffle){ 
						// A random pick can repeat the track that just ended, and currentTrackID
						// is not updated in shuffle mode.
						musicSource.clip=musicList[Random.Range(0, musicList.Count)]; 
					}
					else{
						// Example: with 3 tracks and currentTrackID 2, the clip is track (2+1)%3 =
						// 0, the id becomes 3 and is reset to 0, so index and clip agree.
						musicSource.clip=musicList[(currentTrackID+1)%musicList.Count]; 
						currentTrackID+=1;
						if(currentTrackID==musicList.Count){ currentTrackID=0; }
					}
					musicSource.Play();
				}
			}
		}
		
		
		/// <summary>
		/// Every subscription here is removed in OnDisable, so a disabled or destroyed manager no
		/// longer receives game events; the two lists must be changed together.
		/// </summary>
		void OnEnable(){
			SpawnManager.onNewWaveE+=OnNewWave;
			SpawnManager.onWaveClearedE+=OnWaveCleared;
			
			GameControl.onGameOverE+=OnGameOver;
			
			UnitTower.onSoldE+=OnTowerSold;
			UnitTower.onUpgradedE+=OnTowerUpgraded;
			
			UnitTower.onConstructionStartE+=OnTowerConstructing;
			UnitTower.onConstructionCompleteE+=OnTowerConstructed;
			
			GameControl.onInterestE+=_OnGainInterest;
			
			// Removal in OnDisable works with a newly constructed delegate because delegates
			// compare equal by target and method.
			EleTD.EleLogic.onGainElementE+=new EleTD.EleLogic.GainElementHandler(_OnGainElement);
		}
		void OnDisable(){
			SpawnManager.onNewWaveE-=OnNewWave;
			SpawnManager.onWaveClearedE-=OnWaveCleared;
			
			GameControl.onGameOverE-=OnGameOver;
			
			UnitTower.onSoldE-=OnTowerSold;
			UnitTower.onUpgradedE-=OnTowerUpgraded;
			
			UnitTower.onConstructionStartE-=OnTowerConstructing;
			UnitTower.onConstructionCompleteE-=OnTowerConstructed;
			
			GameControl.onInterestE-=_OnGainInterest;
			
			EleTD.EleLogic.onGainElementE-=new EleTD.EleLogic.GainElementHandler(_OnGainElement);
		}
		
		/// <summary>
		/// The static wrappers do nothing when no manager exists, unlike PlaySound, which creates
		/// one.
		/// </summary>
		public static void OnButton(){
			if(instance!=null){ instance._Button();	}
		}
		private void _Button(){
			if(onButtonSound!=null){	_PlaySound(onButtonSound);	}
		}
		
		public static void OnGameStart(){
			if(instance!=null){ instance._OnGameStart();	}
		}
		private void _OnGameStart(){
			if(gameStartSound!=null){	_PlaySound(gameStartSound);	}
		}
		
		void OnNewWave(int waveID){
			if(newWaveSound!=null){	_PlaySound(newWaveSound);	}
		}
		void OnWaveCleared(){
			if(waveClearedSound!=null){	_PlaySound(waveClearedSound);	}
		}
		/// <summary>
		/// Picks the win or loss clip from the flag; either one is skipped when it is not assigned.
		/// </summary>
		void OnGameOver(bool playerWon){
			if(playerWon){
				if(gameWonSound!=null){	_PlaySound(gameWonSound);	}
			}
			else{
				if(gameLostSound!=null){ _PlaySound(gameLostSound);	}
			}
		}
		
		
		public static void OnGainGold(){
			if(instance!=null){ instance._OnGainGold();	}
		}
		private void _OnGainGold(){
			if(gainGoldSound!=null){	_PlaySound(gainGoldSound);	}
		}
		
		void _OnGainInterest(){
			if(gainInterestSound!=null){	_PlaySound(gainInterestSound);	}
		}
		
		/// <summary>
		/// Indices 0 to 5 map in order to water, fire, nature, earth, light and darkness; any other
		/// index plays nothing.
		/// </summary>
		void _OnGainElement(int idx){
			if(idx==0){
				if(gainEleWaterSound!=null){	_PlaySound(gainEleWaterSound);	}
			}
			else if(idx==1){
				if(gainEleFireSound!=null){	_PlaySound(gainEleFireSound);	}
			}
			else if(idx==2){
				if(gainEleNatureSound!=null){	_PlaySound(gainEleNatureSound);	}
			}
			else if(idx==3){
				if(gainEleEarthSound!=null){	_PlaySound(gainEleEarthSound);	}
			}
			else if(idx==4){
				if(gainEleLightSound!=null){	_PlaySound(gainEleLightSound);	}
			}
			else if(idx==5){
				if(gainEleDarknessSound!=null){	_PlaySound(gainEleDarknessSound);	}
			}
		}
		
		void OnTowerSold(UnitTower tower){
			if(towerSoldSound!=null){	_PlaySound(towerSoldSound);	}
		}
		void OnTowerUpgraded(UnitTower tower){
			if(towerUpgradedSound!=null){	_PlaySound(towerUpgradedSound);	}
		}
		
		void OnTowerConstructing(UnitTower tower){
			if(towerConstructingSound!=null){	_PlaySound(towerConstructingSound);	}
		}
		void OnTowerConstructed(UnitTower tower){
			if(towerConstructedSound!=null){	_PlaySound(towerConstructedSound);	}
		}
		
		/// <summary>
		/// Plays the destroyed sound only for units that report being towers.
		/// </summary>
		void OnUnitDestroyed(Unit unit){
			if(unit.IsTower()){	
				if(towerDestroyedSound!=null){	_PlaySound(towerDestroyedSound);	}
			}
		}
		
		
		/// <summary>
		/// Reads instance fields directly, so a manager must already exist or the first field
		/// access throws. A type that matches no branch leaves the tower's clips unchanged. The
		/// same tower object is returned with its clips set.
		/// </summary>
		public static UnitTower GetSounds(UnitTower tower){
			if(tower.type==EleTD._TowerType.Arrow){
				tower.HitSound=instance.arrowHit;
				tower.AbilitySound=instance.arrowAB;
			}
			else if(tower.type==EleTD._TowerType.Cannon){
				tower.HitSound=instance.cannonHit;
				tower.AbilitySound=instance.cannonAB;
			}
			else if(tower.type==EleTD._TowerType.Periodic){
				tower.HitSound=instance.periodicHit;
				tower.AbilitySound=instance.periodicAB;
			}
			else if(tower.type==EleTD._TowerType.Water){
				tower.HitSound=instance.waterHit;
				tower.AbilitySound=instance.waterAB;
			}
			else if(tower.type==EleTD._TowerType.Fire){
				tower.HitSound=instance.fireHit;
				tower.AbilitySound=instance.fireAB;
			}
			else if(tower.type==EleTD._TowerType.Nature){
				tower.HitSound=instance.natureHit;
				tower.AbilitySound=instance.natureAB;
			}
			else if(tower.type==EleTD._TowerType.Earth){
				tower.HitSound=instance.earthHit;
				tower.AbilitySound=instance.earthAB;
			}
			else if(tower.type==EleTD._TowerType.Light){
				tower.HitSound=instance.lightHit;
				tower.AbilitySound=instance.lightAB;
			}
			else if(tower.type==EleTD._TowerType.Darkness){
				tower.HitSound=instance.darknessHit;
				tower.AbilitySound=instance.darknessAB;
			}
			
			
			else if(tower.type==EleTD._TowerType.Gunpowder){
				tower.HitSound=instance.gunpowderHit;
				tower.AbilitySound=instance.gunpowderAB;
			}
			else if(tower.type==EleTD._TowerType.Magic){
				tower.HitSound=instance.magicHit;
				tower.AbilitySound=instance.magicAB;
			}
			else if(tower.type==EleTD._TowerType.Trickery){
				tower.HitSound=instance.trickeryHit;
				tower.AbilitySound=instance.trickeryAB;
			}
			else if(tower.type==EleTD._TowerType.Disease){
				tower.HitSound=instance.diseaseHit;
				tower.AbilitySound=instance.diseaseAB;
			}
			else if(tower.type==EleTD._TowerType.Poison){
				tower.HitSound=instance.poisonHit;
				tower.AbilitySound=instance.poisonAB;
			}
			
			
			else if(tower.type==EleTD._TowerType.Blacksmith){
				tower.HitSound=instance.blacksmithHit;
				tower.AbilitySound=instance.blacksmithAB;
			}
			else if(tower.type==EleTD._TowerType.Atom){
				tower.HitSound=instance.atomHit;
				tower.AbilitySound=instance.atomAB;
			}
			else if(tower.type==EleTD._TowerType.Mushroom){
				tower.HitSound=instance.mushroomHit;
				tower.AbilitySound=instance.mushroomAB;
			}
			else if(tower.type==EleTD._TowerType.Geyser){
				tower.HitSound=instance.geyserHit;
				tower.AbilitySound=instance.geyserAB;
			}
			else if(tower.type==EleTD._TowerType.Electricity){
				tower.HitSound=instance.electricityHit;
				tower.AbilitySound=instance.electricityAB;
			}
			else if(tower.type==EleTD._TowerType.Flame){
				tower.HitSound=instance.flameHit;
				tower.AbilitySound=instance.flameAB;
			}
			else if(tower.type==EleTD._TowerType.Vapor){
				tower.HitSound=instance.vaporHit;
				tower.AbilitySound=instance.vaporAB;
			}
			else if(tower.type==EleTD._TowerType.Life){
				tower.HitSound=instance.lifeHit;
				tower.AbilitySound=instance.lifeAB;
			}
			else if(tower.type==EleTD._TowerType.Ice){
				tower.HitSound=instance.iceHit;
				tower.AbilitySound=instance.iceAB;
			}
			else if(tower.type==EleTD._TowerType.Well){
				tower.HitSound=instance.wellHit;
				tower.AbilitySound=instance.wellAB;
			}
			
			
			else if(tower.type==EleTD._TowerType.FlameThrower){
				tower.HitSound=instance.flamethrowerHit;
				tower.AbilitySound=instance.flamethrowerAB;
			}
			else if(tower.type==EleTD._TowerType.Laser){
				tower.HitSound=instance.laserHit;
				tower.AbilitySound=instance.laserAB;
			}
			else if(tower.type==EleTD._TowerType.Roots){
				tower.HitSound=instance.rootsHit;
				tower.AbilitySound=instance.rootsAB;
			}
			else if(tower.type==EleTD._TowerType.Muck){
				tower.HitSound=instance.muckHit;
				tower.AbilitySound=instance.muckAB;
			}
			
			
			else if(tower.type==EleTD._TowerType.Runic){
				tower.HitSound=instance.runicHit;
				tower.AbilitySound=instance.runicAB;
			}
			else if(tower.type==EleTD._TowerType.Jinx){
				tower.HitSound=instance.jinxHit;
				tower.AbilitySound=instance.jinxAB;
			}
			else if(tower.type==EleTD._TowerType.Corrosion){
				tower.HitSound=instance.corrosionHit;
				tower.AbilitySound=instance.corrosionAB;
			}
			else if(tower.type==EleTD._TowerType.Obliteration){
				tower.HitSound=instance.obliterationHit;
				tower.AbilitySound=instance.obliterationAB;
			}
			
			
			else if(tower.type==EleTD._TowerType.Hail){
				tower.HitSound=instance.hailHit;
				tower.AbilitySound=instance.hailAB;
			}
			else if(tower.type==EleTD._TowerType.Flooding){
				tower.HitSound=instance.floodingHit;
				tower.AbilitySound=instance.floodingAB;
			}
			else if(tower.type==EleTD._TowerType.Money){
				tower.HitSound=instance.moneyHit;
				tower.AbilitySound=instance.moneyAB;
			}
			else if(tower.type==EleTD._TowerType.Quake){
				tower.HitSound=instance.quakeHit;
				tower.AbilitySound=instance.quakeAB;
			}
			
			
			else if(tower.type==EleTD._TowerType.Haste){
				tower.HitSound=instance.hasteHit;
				tower.AbilitySound=instance.hasteAB;
			}
			else if(tower.type==EleTD._TowerType.Incantation){
				tower.HitSound=instance.incantationHit;
				tower.AbilitySound=instance.incantationAB;
			}
			else if(tower.type==EleTD._TowerType.Polar){
				tower.HitSound=instance.polarHit;
				tower.AbilitySound=instance.polarAB;
			}
			else if(tower.type==EleTD._TowerType.Ephemeral){
				tower.HitSound=instance.ephemeralHit;
				tower.AbilitySound=instance.ephemeralAB;
			}
			else if(tower.type==EleTD._TowerType.Nova){
				tower.HitSound=instance.novaHit;
				tower.AbilitySound=instance.novaAB;
			}
			else if(tower.type==EleTD._TowerType.Windstorm){
				tower.HitSound=instance.windstormHit;
				tower.AbilitySound=instance.windstormAB;
			}
			else if(tower.type==EleTD._TowerType.Impulse){
				tower.HitSound=instance.impulseHit;
				tower.AbilitySound=instance.impulseAB;
			}
			else if(tower.type==EleTD._TowerType.Tidal){
				tower.HitSound=instance.tidalHit;
				tower.AbilitySound=instance.tidalAB;
			}
			return tower;
		}
		
		/// <summary>
		/// Drops null clips, which covers towers whose type had no clip assigned in GetSounds.
		/// </summary>
		public static void PlayTowerSound(AudioClip clip){
			if(clip!=null){ PlaySound(clip); }
		}
		
		
		
		//====for sfx
		private int GetUnusedAudioSourceID(){
			for(int i=0; i<audioSourceList.Count; i++){
				if(!audioSourceList[i].isPlaying) return i;
			}
			return 0;
		}
		
		public static void PlaySound(AudioClip clip){
			if(instance==null){ Init(); }	//just in case the audiomanager is not initiated, initialize it and play the sound right away
			
			// The handlers above call _PlaySound directly and so skip this check; only this static
			// path stops playback outright when sfx are off.
			if(sfxMod<0) return;	// if player turn sfx off, sfxMod=-1, so return
			instance._PlaySound(clip);
		}
		public void _PlaySound(AudioClip clip){
			int id = GetUnusedAudioSourceID();
			
			// Assigning a new clip to the chosen source and calling Play starts the clip from the
			// beginning.
			audioSourceList[id].clip=clip;
			audioSourceList[id].Play();
		}
		
		
		// apply volume levels and save them to PlayerPrefs
		public static void SetSFXVolume(float val){
			// Creating the manager here also runs Load in its Awake, and the value assigned below
			// then replaces the loaded sfxVolume.
			if(instance==null){ Init(); }	//just in case the audiomanager is not initiated, initialize it
			
			sfxVolume=val;
			// Example: val 0.5 with sfx off gives 0.5 + -1 = -0.5 as the listener volume.
			AudioListener.volume=val+sfxMod;
			PlayerPrefs.SetFloat("volumeSFX", val);
		}
		public static void SetMusicVolume(float val){
			if(instance==null){ Init(); }	//just in case the audiomanager is not initiated, initialize it
			
			musicVolume=val;
			// The music source is missing when music never started, so the volume is then only
			// stored and saved.
			if(instance && instance.musicSource) instance.musicSource.volume=val+musicMod;
			PlayerPrefs.SetFloat("volumeMusic", val);
		}
		
		
		//for config function
		public static float GetMusicVolume(){ return musicVolume; }
		public static float GetSFXVolume(){ return sfxVolume; }
		
		/// <summary>
		/// Report on only when the mod is exactly 0, which matches the 0/-1 values the setters
		/// store.
		/// </summary>
		public static bool GetMusic(){ return musicMod==0?true:false; }
		public static bool GetSFX(){ return sfxMod==0?true:false; }
		
		
		
		/// <summary>
		/// The mod is set first so that SetMusicVolume applies it; that call also runs Init, which
		/// makes instance non-null before it is used below.
		/// </summary>
		public static void SetMusic(bool flag){
			musicMod = flag? 0 : -1;
			SetMusicVolume(musicVolume); //reassign volume setting per music on/off
			
			PlayerPrefs.SetFloat("modMusic", musicMod);
			
			if(instance.musicSource!=null){
				// Turning music back on calls Play on the current clip again.
				if(!flag) instance.musicSource.Stop();
				else 	  instance.musicSource.Play();
			}
		}
		/// <summary>
		/// Sets the mod before reapplying sfxVolume, so AudioListener.volume picks up the new
		/// on/off state.
		/// </summary>
		public static void SetSFX(bool flag){
			sfxMod = flag? 0 : -1;
			SetSFXVolume(sfxVolume);
			
			PlayerPrefs.SetFloat("modSFX", sfxMod);
		}
		
		
		/// <summary>
		/// Called from Awake before any volume is applied; the keys match those written by the
		/// setters above.
		/// </summary>
		public static void Load(){
			sfxVolume=PlayerPrefs.GetFloat("volumeSFX", 0.75f);
			musicVolume=PlayerPrefs.GetFloat("volumeMusic", 0.75f);
			sfxMod=PlayerPrefs.GetFloat("modSFX", 0);
			musicMod=PlayerPrefs.GetFloat("modMusic", 0);
		}
		
		
	}
}
