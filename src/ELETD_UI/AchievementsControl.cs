using UnityEngine;

using UnityEngine.UI;


using TDTK;


namespace ELETD_UI
{
	public class AchievementsControl : MonoBehaviour 
	{
		//a reference to the instance of the script
		//useful if you need to call this script for, say, to load the next level
		public static AchievementsControl instance;
		
		//declare a reference to the transform
		public Transform thisT;	
		
		public string nextScene;
		public string mainMenu;
		
		public bool loadAudioManager=false;
		
		public static void LoadNextScene(){
			// Unlike LoadMainMenu, there is no null check here.
			if(instance.nextScene!=string.Empty) Load(instance.nextScene);
		}
		public static void LoadMainMenu(){
			if(instance.mainMenu!=null && instance.mainMenu!=string.Empty) Load(instance.mainMenu);
		}
		public static void Load(string levelName){
			// The next scene's setup sets the scale back to 1 in its own Awake.
			Time.timeScale=0.3f;
			Application.LoadLevel(levelName);
		}
		
		
		float timeStep=0.015f;
		
		void Awake () 
		{				
			instance=this;
			thisT=transform;	
			
			Application.targetFrameRate=60;
			// 0.015 means about 66.7 physics steps per second, set alongside the 60 fps render
			// target.
			Time.fixedDeltaTime=timeStep;
			
			// ResourceManager has to be on the same GameObject, or this line throws.
			GetComponent<ResourceManager>().Init();
			
			ObjectPoolManager.Init();
			
			if(loadAudioManager) Instantiate(Resources.Load("AudioManager", typeof(GameObject)));
			
			
			// This undoes the 0.3 slow-down that Load applies.
			Time.timeScale=1;
			
		}
		
	}
	
}
