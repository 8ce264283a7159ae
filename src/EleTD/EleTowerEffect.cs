/*
 * Holds effect prefabs for towers and the hero, assigned in the inspector, and hands them out
 * through static getters. On Awake the component stores itself in a static field and registers
 * pools with ObjectPoolManager for part of the prefabs, each with a count of 1. Every getter reads
 * that static field, so a call before this Awake, or in a scene without the component, throws
 * NullReferenceException.
 */
using UnityEngine;


namespace EleTD
{
	//this script keep track of all the effects and their respective object pools
	//or, you can simply declare them in the respective scripts
	public class EleTowerEffect : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake and read by every static getter; nothing here clears it, so with several
		/// instances the last one to wake is used.
		/// </summary>
		private static EleTowerEffect instance;
		
		//syrato magician's tower
		[Space(5)]
		public GameObject dmgAmpEffObj;
		public GameObject slowedEffObj;
		
		//towers/towerapartmens
		[Space(10)]
		public GameObject trickery;
		public GameObject blacksmith;
		public GameObject well;
		public GameObject polar;
		public GameObject jinx;
		public GameObject Corrosion;
		public GameObject enchantment;
		public GameObject incantation;
		public GameObject windstorm;
		
		//hero
		public GameObject novaBuff;
		public GameObject muck;
		public GameObject roots;
		public GameObject flame;
		public GameObject nova;
		/// <summary>
		/// PC-build alternative to nova, chosen by GetEffNova; quakePC plays the same role for
		/// quake.
		/// </summary>
		public GameObject novaPC;
		public GameObject quake;
		public GameObject quakePC;
		public GameObject vapor;
		public GameObject Geyser;
		public GameObject GeyserExplode;
		
		public GameObject money;
		
		public GameObject flooding;
		public GameObject life;
		public GameObject hail;
		public GameObject flameThrower;
		public GameObject obliteration;
		
		
		void Awake(){
			instance=this;
			// Pools are set up in Awake so they exist before scene components reach Start and
			// begin spawning effects.
			InitiateObjectPool();
		}
		
		//instantiate all the object pool here
		void InitiateObjectPool(){
			// Only these two fields are checked for null; every field below is passed to
			// ObjectPoolManager.New whether or not it was assigned.
			if(dmgAmpEffObj!=null) ObjectPoolManager.New(dmgAmpEffObj, 1);
			if(slowedEffObj!=null) ObjectPoolManager.New(slowedEffObj, 1);
			
			// Fields such as windstorm, hail, novaBuff, muck, roots and the PC variants get no
			// pool in this method.
			ObjectPoolManager.New(trickery, 1);
			ObjectPoolManager.New(blacksmith, 1);
			ObjectPoolManager.New(well, 1);
			ObjectPoolManager.New(polar, 1);
			ObjectPoolManager.New(jinx, 1);
			ObjectPoolManager.New(Corrosion, 1);
			ObjectPoolManager.New(incantation, 1);
			ObjectPoolManager.New(enchantment, 1);
			
			ObjectPoolManager.New(nova, 1);
			ObjectPoolManager.New(quake, 1);
			ObjectPoolManager.New(vapor, 1);
			ObjectPoolManager.New(Geyser, 1);
			
			ObjectPoolManager.New(money, 1);
			
			ObjectPoolManager.New(flooding, 1);
			ObjectPoolManager.New(life, 1);
			ObjectPoolManager.New(flameThrower, 1);
			
			ObjectPoolManager.New(obliteration, 1);
		}
		
		/// <summary>
		/// Each getter returns the prefab reference stored in its field, not a spawned instance,
		/// and returns null for a field left unassigned.
		/// </summary>
		public static GameObject GetEffDmgAmp(){ return instance.dmgAmpEffObj; }
		public static GameObject GetEffSlowed(){ return instance.slowedEffObj; }
		
		public static GameObject GetEffTrickery(){ return instance.trickery;}
		public static GameObject GetEffBlacksmith(){ return instance.blacksmith;}
		public static GameObject GetEffWell(){ return instance.well;}
		public static GameObject GetEffPolar(){ return instance.polar;}
		public static GameObject GetEffJinx(){ return instance.jinx;}
		public static GameObject GetEffCorrosion(){ return instance.Corrosion;}
		public static GameObject GetEffEnchantment(){ return instance.enchantment ;}
		public static GameObject GetEffIncantation(){ return instance.incantation ;}
		public static GameObject GetEffWindstormBuff(){ return instance.windstorm ;}
		public static GameObject GetEffNovaBuff(){ return instance.novaBuff ;}
		public static GameObject GetEffMuckBuff(){ return instance.muck ;}
		public static GameObject GetEffRootBuff(){ return instance.roots ;}
		public static GameObject GetEffFlame(){ return instance.flame;}
		/// <summary>
		/// Returns novaPC when EleBuildSetting.IsPCVersion() is true, otherwise nova.
		/// </summary>
		public static GameObject GetEffNova(){ return EleBuildSetting.IsPCVersion() ? instance.novaPC : instance.nova;}
		public static GameObject GetEffQuake(){ return EleBuildSetting.IsPCVersion() ? instance.quakePC : instance.quake;}
		public static GameObject GetEffVapor(){ return instance.vapor;}
		public static GameObject GetEffGeyser(){ return instance.Geyser ;}
		public static GameObject GetEffGeyserExplode(){ return instance.GeyserExplode ;}
		public static GameObject GetEffMoney(){ return instance.money ;}
		public static GameObject GetEffFlooding(){ return instance.flooding ;}
		public static GameObject GetEffLife(){ return instance.life ;}
		public static GameObject GetEffHail(){ return instance.hail ;}
		public static GameObject GetEffFlameThrower(){ return instance.flameThrower ;}
		
		public static GameObject GetEffObliteration(){ return instance.obliteration ;}
		
	}

}
