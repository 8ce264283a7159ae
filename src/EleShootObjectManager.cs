/*
 * Builds splash variants of elemental projectiles and hands out the right projectile template for
 * a damage type. In Awake it clones each shoot object prefab assigned in the inspector, sets the
 * matching splash effect as the clone's hitEffect, deactivates the clone and keeps it as a hidden
 * template. It then registers all prefabs, clones and effects with ObjectPoolManager, and one
 * frame later it reparents the clones under this object. The static getters go through the
 * singleton instance, so they depend on Awake having run first.
 */
using UnityEngine;
using System.Collections;

public class EleShootObjectManager: MonoBehaviour{	
	
	/// <summary>
	/// Set in Awake. The static getters dereference it, so calling them before this component wakes
	/// throws a NullReferenceException.
	/// </summary>
	public static EleShootObjectManager instance;
	void Awake(){ instance = this; 
		
		
		GameObject go=null;
		// The clones spawn at height 99999, away from the playfield, and are deactivated straight
		// away so they neither render nor run while they serve as templates.
		Vector3 pos = new Vector3(0, 99999, 0);
		
		// Each pair of lines copies a prefab, stores the copy's ShootObject in the matching
		// ...SOSE field and points its hitEffect at the same element's splash effect. The prefab's
		// own hitEffect is not touched.
		go = ((GameObject)Instantiate(compositeSO.gameObject, pos, Quaternion.identity));
	 	compositeSOSE=go.GetComponent<TDTK.ShootObject>(); compositeSOSE.hitEffect=compositeSE; go.SetActive(false);
		go = ((GameObject)Instantiate(compositeSOW.gameObject, pos, Quaternion.identity));
	 	compositeSOSEW=go.GetComponent<TDTK.ShootObject>(); compositeSOSEW.hitEffect=compositeSEW; go.SetActive(false);
		go = ((GameObject)Instantiate(compositeSOF.gameObject, pos, Quaternion.identity));
	 	compositeSOSEF=go.GetComponent<TDTK.ShootObject>(); compositeSOSEF.hitEffect=compositeSEF; go.SetActive(false);
		go = ((GameObject)Instantiate(compositeSON.gameObject, pos, Quaternion.identity));
	 	compositeSOSEN=go.GetComponent<TDTK.ShootObject>(); compositeSOSEN.hitEffect=compositeSEN; go.SetActive(false);
		go = ((GameObject)Instantiate(compositeSOE.gameObject, pos, Quaternion.identity));
	 	compositeSOSEE=go.GetComponent<TDTK.ShootObject>(); compositeSOSEE.hitEffect=compositeSEE; go.SetActive(false);
		go = ((GameObject)Instantiate(compositeSOL.gameObject, pos, Quaternion.identity));
	 	compositeSOSEL=go.GetComponent<TDTK.ShootObject>(); compositeSOSEL.hitEffect=compositeSEL; go.SetActive(false);
		go = ((GameObject)Instantiate(compositeSOD.gameObject, pos, Quaternion.identity));
	 	compositeSOSED=go.GetComponent<TDTK.ShootObject>(); compositeSOSED.hitEffect=compositeSED; go.SetActive(false);
		
		// The periodic clone is built the same way. GetPeriodicShootObject only ever returns this
		// splash clone, never periodicSO.
		go = ((GameObject)Instantiate(periodicSO.gameObject, pos, Quaternion.identity));
	 	periodicSOSE=go.GetComponent<TDTK.ShootObject>(); periodicSOSE.hitEffect=periodicSE; go.SetActive(false);
		
		go = ((GameObject)Instantiate(waterSO.gameObject, pos, Quaternion.identity));
	 	waterSOSE=go.GetComponent<TDTK.ShootObject>(); waterSOSE.hitEffect=waterSE; go.SetActive(false);
		go = ((GameObject)Instantiate(fireSO.gameObject, pos, Quaternion.identity));
	 	fireSOSE=go.GetComponent<TDTK.ShootObject>(); fireSOSE.hitEffect=fireSE; go.SetActive(false);
		go = ((GameObject)Instantiate(natureSO.gameObject, pos, Quaternion.identity));
	 	natureSOSE=go.GetComponent<TDTK.ShootObject>(); natureSOSE.hitEffect=natureSE; go.SetActive(false);
		go = ((GameObject)Instantiate(earthSO.gameObject, pos, Quaternion.identity));
	 	earthSOSE=go.GetComponent<TDTK.ShootObject>(); earthSOSE.hitEffect=earthSE; go.SetActive(false);
		go = ((GameObject)Instantiate(lightSO.gameObject, pos, Quaternion.identity));
		lightSOSE=go.GetComponent<TDTK.ShootObject>(); lightSOSE.hitEffect=lightSE; go.SetActive(false);
		go = ((GameObject)Instantiate(darkSO.gameObject, pos, Quaternion.identity));
	 	darkSOSE=go.GetComponent<TDTK.ShootObject>(); darkSOSE.hitEffect=darkSE; go.SetActive(false);
		
		
		// Must run after the clones above exist, because the pool registration also takes every
		// ...SOSE clone.
		InitiateObjectPool();
		// Reparenting is deferred to a coroutine instead of being done here in Awake.
		StartCoroutine(DeactivateRef());
	}
	/// <summary>
	/// Waits one frame with yield return null, then moves every splash clone under this manager's
	/// transform so they sit in its hierarchy.
	/// </summary>
	IEnumerator DeactivateRef(){
		yield return null;
		compositeSOSE.transform.parent=transform;
		waterSOSE.transform.parent=transform;
		fireSOSE.transform.parent=transform;
		natureSOSE.transform.parent=transform;
		earthSOSE.transform.parent=transform;
		lightSOSE.transform.parent=transform;
		darkSOSE.transform.parent=transform;
		periodicSOSE.transform.parent=transform;
		
		compositeSOSE.transform.parent=transform;
		compositeSOSEW.transform.parent=transform;
		compositeSOSEF.transform.parent=transform;
		compositeSOSEN.transform.parent=transform;
		compositeSOSEE.transform.parent=transform;
		compositeSOSEL.transform.parent=transform;
		compositeSOSED.transform.parent=transform;
	}
	
	/// <summary>
	/// Calls ObjectPoolManager.New with a count of 5 for each of 42 objects: the seven composite
	/// and seven elemental prefabs, their fourteen splash clones and the fourteen splash effects.
	/// </summary>
	void InitiateObjectPool(){
		ObjectPoolManager.New(compositeSO.gameObject, 5);
		ObjectPoolManager.New(compositeSOW.gameObject, 5);
		ObjectPoolManager.New(compositeSOF.gameObject, 5);
		ObjectPoolManager.New(compositeSON.gameObject, 5);
		ObjectPoolManager.New(compositeSOE.gameObject, 5);
		ObjectPoolManager.New(compositeSOL.gameObject, 5);
		ObjectPoolManager.New(compositeSOD.gameObject, 5);
		
		ObjectPoolManager.New(periodicSO.gameObject, 5);
		ObjectPoolManager.New(waterSO.gameObject, 5);
		ObjectPoolManager.New(fireSO.gameObject, 5);
		ObjectPoolManager.New(natureSO.gameObject, 5);
		ObjectPoolManager.New(earthSO.gameObject, 5);
		ObjectPoolManager.New(lightSO.gameObject, 5);
		ObjectPoolManager.New(darkSO.gameObject, 5);
			
		ObjectPoolManager.New(compositeSOSE.gameObject, 5);
		ObjectPoolManager.New(compositeSOSEW.gameObject, 5);
		ObjectPoolManager.New(compositeSOSEF.gameObject, 5);
		ObjectPoolManager.New(compositeSOSEN.gameObject, 5);
		ObjectPoolManager.New(compositeSOSEE.gameObject, 5);
		ObjectPoolManager.New(compositeSOSEL.gameObject, 5);
		ObjectPoolManager.New(compositeSOSED.gameObject, 5);
		
		ObjectPoolManager.New(periodicSOSE.gameObject, 5);
		ObjectPoolManager.New(waterSOSE.gameObject, 5);
		ObjectPoolManager.New(fireSOSE.gameObject, 5);
		ObjectPoolManager.New(natureSOSE.gameObject, 5);
		ObjectPoolManager.New(earthSOSE.gameObject, 5);
		ObjectPoolManager.New(lightSOSE.gameObject, 5);
		ObjectPoolManager.New(darkSOSE.gameObject, 5);
	
		ObjectPoolManager.New(compositeSE, 5);
		ObjectPoolManager.New(compositeSEW, 5);
		ObjectPoolManager.New(compositeSEF, 5);
		ObjectPoolManager.New(compositeSEN, 5);
		ObjectPoolManager.New(compositeSEE, 5);
		ObjectPoolManager.New(compositeSEL, 5);
		ObjectPoolManager.New(compositeSED, 5);
		
		ObjectPoolManager.New(periodicSE, 5);
		ObjectPoolManager.New(waterSE, 5);
		ObjectPoolManager.New(fireSE, 5);
		ObjectPoolManager.New(natureSE, 5);
		ObjectPoolManager.New(earthSE, 5);
		ObjectPoolManager.New(lightSE, 5);
		ObjectPoolManager.New(darkSE, 5);
	}
	
	
	/// <summary>
	/// Static entry point that forwards to the instance method below with the same arguments.
	/// </summary>
	public static TDTK.ShootObject SetupShootObject(int dmgType, float splash=0){ 	return instance._SetupShootObject(dmgType, splash); }
	/// <summary>
	/// Index 0 is composite, 1 water, 2 fire, 3 nature, 4 earth, 5 light and 6 dark. A splash of
	/// zero or less returns the plain prefab and a positive splash returns the splash clone. For
	/// example, dmgType 2 with splash 1.5 gives fireSOSE, and with splash 0 it gives fireSO.
	/// </summary>
	public TDTK.ShootObject _SetupShootObject(int dmgType, float splash=0){ 
		if(dmgType==0){
			if(splash<=0) return compositeSO;
			return compositeSOSE; }
		else if(dmgType==1){
			if(splash<=0) return waterSO;
			return waterSOSE; }
		else if(dmgType==2){
			if(splash<=0) return fireSO;
			return fireSOSE; }
		else if(dmgType==3){
			if(splash<=0) return natureSO;
			return natureSOSE; }
		else if(dmgType==4){
			if(splash<=0) return earthSO;
			return earthSOSE; }
		else if(dmgType==5){
			if(splash<=0) return lightSO;
			return lightSOSE; }
		else if(dmgType==6){
			if(splash<=0) return darkSO;
			return darkSOSE; }
		
		// Any index outside 0 to 6 falls through to the plain composite prefab, whatever the
		// splash value.
		return compositeSO;
	}
	
	/// <summary>
	/// Always returns the periodic splash clone. periodicSO itself has no getter here.
	/// </summary>
	public static TDTK.ShootObject GetPeriodicShootObject(){ return instance.periodicSOSE; }
	public static TDTK.ShootObject GetElementalComposite(int dmgType, float splash=0){	return instance._GetElementalComposite(dmgType, splash); }
	/// <summary>
	/// Chooses among the composite variants. Indices 1 to 6 map to the water, fire, nature, earth,
	/// light and dark composites, plain or splash by the same splash rule as _SetupShootObject.
	/// </summary>
	public TDTK.ShootObject _GetElementalComposite(int dmgType, float splash=0){
		if(dmgType==1){ 
			if(splash<=0) return compositeSOW;
			return compositeSOSEW; }
		else if(dmgType==2){ 
			if(splash<=0) return compositeSOF;
			return compositeSOSEF; }
		else if(dmgType==3){
			if(splash<=0) return compositeSON;
			return compositeSOSEN; }
		else if(dmgType==4){ 
			if(splash<=0) return compositeSOE;
			return compositeSOSEE; }
		else if(dmgType==5){
			if(splash<=0) return compositeSOL; 
			return compositeSOSEL; }
		else if(dmgType==6){
			if(splash<=0) return compositeSOD;
			return compositeSOSED; }
		// Index 0, and any index outside 1 to 6, returns the plain composite prefab even when
		// splash is positive, so this method never returns compositeSOSE.
		return compositeSO;
	}
	
	
	/// <summary>
	/// Direct accessors for objects assigned in the inspector. These get no splash clone and no
	/// pool registration here.
	/// </summary>
	public static TDTK.ShootObject GetSOIce(){ return instance.IceSO; }
	public static TDTK.ShootObject GetSORoot(){ return instance.rootSO; }
	public static TDTK.ShootObject GetSOWindStorm(){ return instance.windStormSO; }
	
	/// <summary>
	/// Returns the earth splash effect prefab, the same object that Awake set as earthSOSE's
	/// hitEffect.
	/// </summary>
	public static GameObject GetEarthSplashEffect(){ return instance.earthSE; }
	
	
	
	/// <summary>
	/// Prefabs assigned in the inspector. Awake reads every composite and elemental field, so
	/// leaving any of them empty makes Awake fail before pooling runs.
	/// </summary>
	[Header ("Composite Shoot Object")]
	public TDTK.ShootObject compositeSO;
	public TDTK.ShootObject compositeSOW;
	public TDTK.ShootObject compositeSOF;
	public TDTK.ShootObject compositeSON;
	public TDTK.ShootObject compositeSOE;
	public TDTK.ShootObject compositeSOL;
	public TDTK.ShootObject compositeSOD;
	
	[Header ("Elemental Shoot Object")]
	public TDTK.ShootObject periodicSO;
	public TDTK.ShootObject waterSO;
	public TDTK.ShootObject fireSO;
	public TDTK.ShootObject natureSO;
	public TDTK.ShootObject earthSO;
	public TDTK.ShootObject lightSO;
	public TDTK.ShootObject darkSO;
	
	/// <summary>
	/// Each effect becomes the hitEffect of the splash clone for the same element. The naming
	/// follows the shoot object fields above.
	/// </summary>
	[Header ("Composite Splash (AOE) Effect")]
	public GameObject compositeSE;
	public GameObject compositeSEW;
	public GameObject compositeSEF;
	public GameObject compositeSEN;
	public GameObject compositeSEE;
	public GameObject compositeSEL;
	public GameObject compositeSED;
	[Header ("Elemental Splash (AOE) Effect")]
	public GameObject periodicSE;
	public GameObject waterSE;
	public GameObject fireSE;
	public GameObject natureSE;
	public GameObject earthSE;
	public GameObject lightSE;
	public GameObject darkSE;
	
	
	
	
	
	[Header ("Shoot Object with Splash Effect")]
	[HideInInspector] public TDTK.ShootObject compositeSOSE;
	[HideInInspector] public TDTK.ShootObject compositeSOSEW;
	[HideInInspector] public TDTK.ShootObject compositeSOSEF;
	[HideInInspector] public TDTK.ShootObject compositeSOSEN;
	[HideInInspector] public TDTK.ShootObject compositeSOSEE;
	[HideInInspector] public TDTK.ShootObject compositeSOSEL;
	[HideInInspector] public TDTK.ShootObject compositeSOSED;
	
	[HideInInspector] public TDTK.ShootObject periodicSOSE;
	[HideInInspector] public TDTK.ShootObject waterSOSE;
	[HideInInspector] public TDTK.ShootObject fireSOSE;
	[HideInInspector] public TDTK.ShootObject natureSOSE;
	[HideInInspector] public TDTK.ShootObject earthSOSE;
	[HideInInspector] public TDTK.ShootObject lightSOSE;
	[HideInInspector] public TDTK.ShootObject darkSOSE;
	
	
	/// <summary>
	/// GetSOIce, GetSORoot and GetSOWindStorm return these as they are.
	/// </summary>
	[Header ("PC object")]public TDTK.ShootObject IceSO;
	public TDTK.ShootObject rootSO;
	public TDTK.ShootObject windStormSO;
}
