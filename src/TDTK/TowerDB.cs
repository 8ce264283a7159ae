using UnityEngine;
using System.Collections.Generic;

using Assets.TowerDefinitions;
using EleTD;

namespace TDTK {
	/// <summary>
	/// The tower prefabs, made from the tower definitions: one for each level of each tower, in
	/// definition order, each level's nextLevelTower pointing at the next and index giving its
	/// place in the list. Prefabs carry their stats; they are cloned with Instantiate.
	/// </summary>
	public class TowerDB {
		
		public static List<UnitTower> Load(){
			List<UnitTower> list=new List<UnitTower>();
			
			// The prefabs sit under an inactive holder, so they never run as towers themselves; a
			// clone is a root object and comes alive at once.
			GameObject holder=new GameObject();
			holder.name="TowerDB";
			holder.SetActive(false);
			
			List<IElementTower> towers=TowerDefinitions.GetTowers();
			for(int i=0; i<towers.Count; i++){
				UnitTower prevTower=null;
				for(int n=0; n<towers[i].LevelStats.Count; n++){
					GameObject obj=new GameObject();
					obj.name=towers[i].LevelStats[n].Name;
					obj.transform.parent=holder.transform;
					obj.AddComponent<SphereCollider>();
					
					// UnitTower finds its sprite on its first child.
					GameObject spriteObj=new GameObject();
					spriteObj.name="Sprite";
					spriteObj.transform.parent=obj.transform;
					SpriteRenderer spRenderer=spriteObj.AddComponent<SpriteRenderer>();
					
					UnitTower tower=obj.AddComponent<UnitTower>();
					ELETD_TowerSprite facing=obj.AddComponent<ELETD_TowerSprite>();
					// Blank placeholders for the art: the level's sprite facing each way.
					facing.NW=Blank(obj.name+" NW");
					facing.NE=Blank(obj.name+" NE");
					facing.SE=Blank(obj.name+" SE");
					facing.SW=Blank(obj.name+" SW");
					
					tower.type=towers[i].Type;
					tower.level=towers[i].LevelStats[n].Level;
					tower.index=list.Count;
					tower.rendEphemeral=spRenderer;
					EleTowerSetup.GetTowerStats(tower);
					
					// A Poison tower's every-fourth-shot splash goes out as its element's splash shot.
					if(tower.type==_TowerType.Poison) tower.poisonSuperShootObject=EleShootObjectManager.SetupShootObject(tower.damageType, tower.aoeRadius).transform;
					// InitTower gives an Electricity tower no shot: its bolt is the prefab's own, its element's shot.
					if(tower.type==_TowerType.Electricity) tower.shootObject=EleShootObjectManager.SetupShootObject(tower.damageType).transform;
					
					if(prevTower!=null) prevTower.nextLevelTower=tower;
					prevTower=tower;
					
					list.Add(tower);
				}
			}
			
			return list;
		}
		
		static Sprite Blank(string name){
			Sprite sprite=new Sprite();
			sprite.name=name;
			return sprite;
		}
	}
}
