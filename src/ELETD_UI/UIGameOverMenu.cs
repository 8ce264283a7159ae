/*
 * Shows the end-of-level panel. Show pauses the game by setting Time.timeScale to 0, fills the
 * title and score labels from GameControl's score, and fades the panel in. Each button handler
 * sets the time scale back to 1 before it leaves. Awake stores the single instance that the static
 * Show and Hide use, adds a CanvasGroup if none exists, and starts the panel hidden at zero alpha,
 * so Awake must run before Show or Hide is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TDTK;
using EleTD;

namespace ELETD_UI{

public class UIGameOverMenu : MonoBehaviour {
	
	public UnityEngine.UI.Text	txtTitle;
	
	public UnityEngine.UI.Text	lbScore;				//text label for game score
	public UnityEngine.UI.Text	lbNetworth;				//text label for networth bonus
	public UnityEngine.UI.Text	lbSpeed;				//text label for speed modifier label
	public UnityEngine.UI.Text	lbBossBonus;			//text label for boss wave bonus
	public UnityEngine.UI.Text	lbTotalScore;			//total score display
	
	
	
	private GameObject thisObj;
	

	private RectTransform rectT;
	
	private CanvasGroup canvasGroup;

	//singleton implementation
	static UIGameOverMenu instance;
	
	public static bool isOn = true;
	
	public void Awake(){
		instance=this;
		
		thisObj=gameObject;

		rectT=thisObj.GetComponent<RectTransform>();
		
		canvasGroup=thisObj.GetComponent<CanvasGroup>();
		// Both fades act on this CanvasGroup, so one is added when the object has none.
		if(canvasGroup==null) canvasGroup=thisObj.AddComponent<CanvasGroup>();
		
		canvasGroup.alpha=0;
		thisObj.SetActive(false);
		
		rectT.anchoredPosition=new Vector3(0, 0, 0);
	}
	
	public void OnContinueButton(){
		// Each button sets Time.timeScale back to 1 because _Show set it to 0; without this, time
		// would stay frozen after leaving the panel.
		Time.timeScale=1;
		GameControl.LoadNextScene();
	}
	
	public void OnRestartButton(){
		Time.timeScale=1;
		UIMainControl.RestartGame();
	}
	
	public void OnMainMenuButton(){
		Time.timeScale=1;
		UIMainControl.LoadMainMenu();
	}
	
	
	public void UpdateDisplay(bool playerWon){
		//get the game score from GameControl
		GameScore score=GameControl.GetGameScore();
		
		if(playerWon){
			txtTitle.text="Level Cleared!";
		}
		else{
			txtTitle.text="Game Over!";
		}
		
		string scoreStr=FormatScore(score.score);
		
		string totalScoreStr=FormatScore(score.totalScore);
		
		string lbInfo=string.Empty;
		// The tower and gold parts of the networth bonus are shown only in development builds and
		// only when the bonus is positive, for example " (120+30)".
		if(EleBuildSetting.IsDevelopmentBuild()){
		if(score.worthBonus>0){
			lbInfo+=" ("+score.towerValue+"+"+score.goldValue+")";
		}
		}
		
		lbScore.text="Your score: "+scoreStr;
		lbNetworth.text="Networth Bonus: +"+score.worthBonus+lbInfo;
		lbSpeed.text="Speed Multiplier: x"+score.speedMul.ToString("f1");
		lbBossBonus.text="Bonus Wave: "+score.bossBonus;
		lbTotalScore.text="Total Score: "+totalScoreStr;
		
		isOn=true;
		thisObj.SetActive(isOn);
	}
	
	
	private string FormatScore(int score){
		// The "n0" format adds group separators and drops decimals, so 12345 becomes "12,345"
		// under an English culture.
		return string.Format("{0:n0}", score);
	}
	
	/// <summary>
	/// instance is only set in Awake, so Show and Hide depend on this panel having been awakened
	/// first.
	/// </summary>
	public static void Show(bool playerWon){ instance._Show(playerWon); }
	public void _Show(bool playerWon){
		//now pause the game
		Time.timeScale=0;
		
		UpdateDisplay(playerWon);
		UIMainControl.FadeIn(canvasGroup, 0.25f, thisObj);
	}
	
	public static void Hide(){ instance._Hide(); }
	public void _Hide(){
		
		UIMainControl.FadeOut(canvasGroup, 0.25f, thisObj);
	}
	
	IEnumerator DelayHide(){
		yield return new WaitForSeconds(0.25f);
		
		//restore the menu pos, to different pos so it doesnt conflict with the ui buttons
		rectT.localPosition=new Vector3(-5000, -5000, 0);;
	
	}
	
}

}
