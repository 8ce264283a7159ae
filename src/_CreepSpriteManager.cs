/*
 * Gives sub-waves a front sprite, a back sprite and a display scale, taken from per-element lists
 * set in the inspector. SetupSprite moves a per-element counter forward on each call, so later
 * waves of an element get the next pair and a smaller scale until the list's last pair is reached.
 * Boss pairs are read from listB by element and level. Every static entry point uses the instance
 * stored in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

using TDTK;

public class CreepSpritePair{
	public Sprite spriteF;
	public Sprite spriteB;
	public float scale=0.25f;
	
	public CreepSpritePair(Sprite spF, Sprite spB, float sValue=0.3f){
		spriteF=spF;
		spriteB=spB;
		scale=sValue;
	}
}


public class _CreepSpriteManager : MonoBehaviour 
{	

	private static _CreepSpriteManager instance;

	/// <summary>
	/// Next pair index for each element; each starts at 0 and goes up by one per SetupSprite call
	/// for that element, for as long as this component exists.
	/// </summary>
	private int counterComposite=0;
	private int counterWater=0;
	private int counterFire=0;
	private int counterNature=0;
	private int counterEarth=0;
	private int counterLight=0;
	private int counterDarkness=0;
	
	[Space(5)]
	public Sprite bossF;
	public Sprite bossB;
	
	[Space(5)]
	//the first category(from 1) is background creep sprite when facing back
	public List<Sprite> listB=new List<Sprite>();
	public List<Sprite> listC=new List<Sprite>();
	public List<Sprite> listD=new List<Sprite>();
	public List<Sprite> listE=new List<Sprite>();
	public List<Sprite> listF=new List<Sprite>();
	public List<Sprite> listL=new List<Sprite>();
	public List<Sprite> listN=new List<Sprite>();
	public List<Sprite> listW=new List<Sprite>();


	public static void SetupInfiniteBossSprite(SubWave subWave){
		subWave.spriteF=instance.bossB;
		subWave.spriteB=instance.bossF;
		subWave.spriteScale=2f;
	}
	
	void Awake(){ 
		instance=this;
	}
	
	public static CreepSpritePair GetBossSprite(int type, int level){ return instance._GetBossSprite(type, level); }
	public CreepSpritePair _GetBossSprite(int type, int level){ 
		int index=0;
		// Each boss level takes 12 entries, two per element. Example: Water at level 1 gives index
		// 4+12=16, the pair listB[16] and listB[17], and scale 0.6-0.05+1.4=1.95. A type with no
		// branch keeps index 0.
		int offset=level*12;
		if(type==CreepType.Composite){
			index=10+offset;
		}
		else if(type==CreepType.Water){
			index=4+offset;
		}
		else if(type==CreepType.Fire){
			index=8+offset;
		}
		else if(type==CreepType.Nature){
			index=2+offset;
		}
		else if(type==CreepType.Earth){
			index=6+offset;
		}
		else if(type==CreepType.Light){
			index=0+offset;
		}
		
		return new CreepSpritePair(listB[index], listB[index+1], 0.6f-level*0.05f + 1.4f ); 
	}
	
	public static CreepSpritePair SetupSprite(int type, SubWave subWave){ 
		return instance._SetupSprite(type, subWave);
	}
	public CreepSpritePair _SetupSprite(int type, SubWave subWave){ 
		CreepSpritePair pair=null;		

		float ds=0.7f;
		float scaleStep= 0.067f;
		// A back sprite sits 7 entries after its front sprite, so index i pairs with i+7.
		int offset=1+6;

		if(type==CreepType.Composite){
			// Scale starts at 2.1 and drops 0.067 per step; with the counter at 3 it is
			// 0.7-0.201+1.4=1.899.
			float s=ds-counterComposite*scaleStep + 1.4f;
			pair= new CreepSpritePair(listC[counterComposite], listC[counterComposite+offset], s);
			// Capped at Count/2-1, so once the last pair is reached every later call reuses it;
			// with 14 sprites the cap is 6, which reads indices 6 and 13.
			counterComposite=Mathf.Min( listC.Count/2-1, counterComposite+1);
		}
		else if(type==CreepType.Water){
			float s=ds-counterWater*scaleStep + 1.4f;
			pair= new CreepSpritePair(listW[counterWater], listW[counterWater+offset], s);
			counterWater=Mathf.Min(listW.Count/2-1, counterWater+1);

		}
		else if(type==CreepType.Fire){
			float s=ds-counterFire*scaleStep + 1.4f;
			pair= new CreepSpritePair(listF[counterFire], listF[counterFire+offset], s);
			counterFire=Mathf.Min(listF.Count/2-1, counterFire+1);
		}
		else if(type==CreepType.Nature){
			float s=ds-counterNature*scaleStep + 1.4f;
			pair= new CreepSpritePair(listN[counterNature], listN[counterNature+offset], s);
			counterNature=Mathf.Min(listN.Count/2-1, counterNature+1);
		}
		else if(type==CreepType.Earth){
			float s=ds-counterEarth*scaleStep + 1.4f;
			pair= new CreepSpritePair(listE[counterEarth], listE[counterEarth+offset], s);
			counterEarth=Mathf.Min(listE.Count/2-1, counterEarth+1);
		}
		else if(type==CreepType.Light){
			float s=ds-counterLight*scaleStep + 1.4f;
			pair= new CreepSpritePair(listL[counterLight], listL[counterLight+offset], s);
			counterLight=Mathf.Min(listL.Count/2-1, counterLight+1);
		}
		else if(type==CreepType.Darkness){
			float s=ds-counterDarkness*scaleStep + 1.4f;
			pair= new CreepSpritePair(listD[counterDarkness], listD[counterDarkness+offset], s);
			counterDarkness=Mathf.Min(listD.Count/2-1, counterDarkness+1);
		}
		
		// If the type matched no branch, pair is still null and this line throws
		// NullReferenceException.
		subWave.spriteF=pair.spriteF;
		subWave.spriteB=pair.spriteB;
		subWave.spriteScale=pair.scale;
		
		return pair;
	}
	
	
	
	[ContextMenu("Start_LoadImages")]
	void Start_LoadImages(){
	}

}
