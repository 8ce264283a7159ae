/*
 * Debug helper that loads tower prefabs from TowerDB and pins the player's life at 50 every frame.
 * Three on-screen buttons step through the prefabs, and the middle one builds the selected tower
 * at every listed transform.
 */
using EleTD;
using System.Collections.Generic;
using TDTK;
using UnityEngine;

public class Test_FillTower : MonoBehaviour
{
    private int towerIdx;
    public List<Transform> transformList = new List<Transform>();
    public List<UnitTower> towerPrefabList = new List<UnitTower>();

	public void Awake()
	{
        towerPrefabList = TowerDB.Load();
	}
    private void Update()
    {
        GameControl.instance.playerLife = 50;

    }
    public void Build()
    {
        for (int i = 0; i < transformList.Count; i++)
        {
            // Each copy is placed at its transform's position, turned 45 degrees about Y.
            GameObject obj = (GameObject)Instantiate(towerPrefabList[towerIdx].gameObject, transformList[i].position, Quaternion.Euler(0, 45, 0));
            UnitTower tower = obj.GetComponent<UnitTower>();
            // The tower is initialised, then built, then its stats are set up, in that order.
            tower.InitTower(0);
            tower.Build();
            EleTowerSetup.GetTowerStats(tower);
        }
    }
    public void OnGUI()
    {
        if (GUI.Button(new Rect(Screen.width / 2 - 60 * 2, Screen.height - 60, 60, 40), "<"))
        {
            towerIdx--;
            // Stepping back from the first prefab wraps to the last: with 5 prefabs, index 0
            // becomes 4.
            if (towerIdx < 0)
            {
                towerIdx = towerPrefabList.Count - 1;
            }
        }
        // The middle button shows the selected prefab's name and builds it when clicked.
        if (GUI.Button(new Rect(Screen.width / 2 - 60, Screen.height - 60, 120, 40), towerPrefabList[towerIdx].name))
        {
            this.Build();
        }
        if (GUI.Button(new Rect(Screen.width / 2 + 60, Screen.height - 60, 60, 40), ">"))
        {
            towerIdx++;
            if (towerIdx >= towerPrefabList.Count)
            {
                // Stepping past the last prefab wraps back to the first.
                towerIdx = 0;
            }
        }
    }
}
