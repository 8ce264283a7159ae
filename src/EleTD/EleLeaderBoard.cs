using System.Collections.Generic;
using UnityEngine;

namespace EleTD
{
	/// <summary>
	/// The player's name and the local list of final scores, best first, both kept in PlayerPrefs.
	/// </summary>
	public static class EleLeaderBoard
	{
		public class Entry
		{
			public string name;
			public int score;
		}

		const string nameKey = "ElePlayerName";
		const string listKey = "EleLocalList_";
		const int listSize = 10;

		public static string playerName = "";
		public static List<Entry> localList = new List<Entry>();

		public static void SetName(string name){
			playerName = name;
			PlayerPrefs.SetString(nameKey, name);
		}

		public static bool HasPlayerNameBeenSet(){
			return PlayerPrefs.HasKey(nameKey);
		}

		public static void LoadLocalList(){
			playerName = PlayerPrefs.GetString(nameKey, "");

			localList = new List<Entry>();
			int count = PlayerPrefs.GetInt(listKey+"Count", 0);
			for(int i=0; i<count; i++){
				localList.Add(new Entry{ name = PlayerPrefs.GetString(listKey+i+"_Name"), score = PlayerPrefs.GetInt(listKey+i+"_Score") });
			}
		}

		/// <summary>
		/// Puts this game's final score under the player's name into the list, after any equal
		/// score, and keeps the best ten. Campaign and dev-mode games are not recorded.
		/// </summary>
		public static void GameOver(){
			if(EleMode.InCampaign() || EleMode.InDevMode()) return;

			Entry entry = new Entry{ name = playerName, score = EleScoreManager.GetScore() };
			int index = localList.FindIndex(x => x.score < entry.score);
			localList.Insert(index < 0 ? localList.Count : index, entry);
			if(localList.Count > listSize) localList.RemoveAt(listSize);

			PlayerPrefs.SetInt(listKey+"Count", localList.Count);
			for(int i=0; i<localList.Count; i++){
				PlayerPrefs.SetString(listKey+i+"_Name", localList[i].name);
				PlayerPrefs.SetInt(listKey+i+"_Score", localList[i].score);
			}
		}
	}
}
