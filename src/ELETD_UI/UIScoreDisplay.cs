/*
 * Shows a summary of each cleared wave's score. The static Show fills the labels from an
 * EleTD.WaveScore, activates the panel, fades it in, holds it for 3 seconds and fades it out. A
 * held left mouse button closes it at once. Nothing is shown in campaign mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace ELETD_UI{
	public class UIScoreDisplay : MonoBehaviour{
		
		public Text labelWave;
		
		public Text labelBaseScore;
		public Text labelBaseBonus;
		public Text labelCleanBonus;
		public Text labelSpeedBonus;
		
		public Text labelTotalScore;
		
		private GameObject thisObj;
		private RectTransform rectT;
		private CanvasGroup canvasGroup;
		
		private static UIScoreDisplay instance;
		
		void Awake(){
			instance=this;
			
			thisObj=gameObject;
			rectT = thisObj.GetComponent<RectTransform>();
			
			canvasGroup = thisObj.GetComponent<CanvasGroup>();
			if(canvasGroup==null) canvasGroup=thisObj.AddComponent<CanvasGroup>();

			// Starts transparent but stays active, so Update's click check runs even before any
			// score is shown.
			canvasGroup.alpha=0;
			
			rectT.anchoredPosition = new Vector3(0, 0, 0);
		}
		
		
		public static void Show(EleTD.WaveScore score){ instance._Show(score);}
		public void _Show(EleTD.WaveScore score){
			if(EleTD.EleMode.InCampaign()) return;
			
			labelWave.text="- Wave "+score.waveIndex+ " Cleared! -";
			
			labelBaseScore.text="Base Score: "+score.baseScore;
			labelBaseBonus.text="Difficulty Bonus: x"+score.difficultyMul.ToString("f1");
			
			// Clean and speed bonuses are itemised only up to wave 55, and later waves show both
			// greyed as "-". For example, wave 12 with missed 2 shows "2 Lives Lost" in red.
			if(score.waveIndex<=55){
				if(score.missed==0){
					labelCleanBonus.text="Clean Bonus: x"+score.cleanMul.ToString("f1");
					labelCleanBonus.color=Color.green;
				}
				else{
					labelCleanBonus.text=score.missed+" Lives Lost";
					labelCleanBonus.color=Color.red;
				}
				
				// A speedMul of zero or less means no speed bonus, shown greyed out.
				if(score.speedMul>0){
					labelSpeedBonus.text="Speed Bonus: x"+score.speedMul.ToString("f1");
					labelSpeedBonus.color=new Color(1, 1, 0, 1);
				}
				else if(score.speedMul<=0){ 
					labelSpeedBonus.text="Speed Bonus: -";
					labelSpeedBonus.color=new Color(0.5f, 0.5f, 0.5f, 1);
				}
			}
			else{
				labelCleanBonus.text="Clean Bonus: -";
				labelCleanBonus.color=new Color(0.5f, 0.5f, 0.5f, 1);
				
				labelSpeedBonus.text="Speed Bonus: -";
				labelSpeedBonus.color=new Color(0.5f, 0.5f, 0.5f, 1);
			}
			
			labelTotalScore.text="Total Bonus: "+score.totalBonus;
			
			thisObj.SetActive(true);
			StartCoroutine(_ShowRoutine());
		}
		
		IEnumerator _ShowRoutine(){
			UIMainControl.FadeIn(canvasGroup, 0.15f, thisObj);
			// WaitForSeconds counts scaled time, so the 3 s hold stretches or stalls if
			// Time.timeScale changes.
			yield return new WaitForSeconds(3);
			UIMainControl.FadeOut(canvasGroup, 0.15f, thisObj);
		}
		
		void Update(){
			// Any held left button, even one aimed at gameplay, deactivates the panel at once
			// without a fade.
			if(Input.GetMouseButton(0)) thisObj.SetActive(false);
		}
	}
}
