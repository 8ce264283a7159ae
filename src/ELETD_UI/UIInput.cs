/*
 * Reads the keyboard and mouse each frame while the game is not over, and turns them into pause,
 * fast-forward and selection actions. A left click counts as a tap only if it is released within
 * 0.5 s and 30 pixels of where it went down. A tap that comes within 0.35 s and 30 pixels of the
 * previous tap is a double tap. Taps go to SelectionControl, and the info it returns decides which
 * indicators, tower panel and build button are shown. A right click clears every selection.
 */
using UnityEngine;

using TDTK;

namespace ELETD_UI{
public class UIInput : MonoBehaviour{

    Vector3 firstPos = new Vector3(-99999, 0, 0);
    float downTime = -999;

    /// <summary>
    /// These far-off starting values mean the first tap can never be read as the second half of a
    /// double tap.
    /// </summary>
    Vector3 lastPos = new Vector3(-99999, 0, 0);
    float lastTime = -999;




    // Update is called once per frame
    void Update () {
        if(GameControl.GetGameState() == _GameState.Over){ return; }
        
        Updatekey();
        UpdateMouse();
    }
    
    
    void Updatekey(){
        if(!UIPauseMenu.IsActive() && !UIWaveInfo.IsActive()){
            // In the macOS editor, Escape is checked with GetKey, which is true while the key is
            // held, instead of GetKeyDown. In both cases, no pause happens while the pause menu or
            // wave info is open.
            if (Application.platform == RuntimePlatform.OSXEditor){
                if (Input.GetKey (KeyCode.Escape)){
                    UIMainControl.PauseGame();
                    return;
                }
            } else {
                if (Input.GetKeyDown(KeyCode.Escape)){
                    UIMainControl.PauseGame();
                    return;
                }
            }
        }
        
        
        // This line runs only on frames that did not trigger a pause, because both pause branches
        // return early.
        if(Input.GetKeyDown(KeyCode.Space)){
            UIHUD.OnFastForward();
        }
        
    }
    
    
    
    void UpdateMouse(){
    
        // Both checks stop mouse handling while the cursor is over UI, which keeps a click on a UI
        // element from also reaching tile or tower selection.
        if(UI.IsCursorOnUI()) return;
        
        if(UI.IsCursorOnUI(0)) return;
    
        if(Input.GetMouseButtonDown(0)){
            downTime=Time.realtimeSinceStartup;
        
            firstPos=Input.mousePosition;
        }
        else if(Input.GetMouseButtonUp(0)){
            // A release 0.6 s after the press, or 40 pixels away from it, is not a tap and does
            // nothing.
            if(Time.realtimeSinceStartup-downTime>0.5f || Vector3.Distance(firstPos, Input.mousePosition)>30){
                return;
            }
            
            // lastPos and lastTime are updated on every accepted tap, so three quick taps in one
            // spot count as a tap, a double tap, and another double tap.
            bool doubleTouch=(Time.realtimeSinceStartup-lastTime < 0.35f && Vector3.Distance(lastPos, Input.mousePosition)<30);
            lastPos=Input.mousePosition;
            lastTime=Time.realtimeSinceStartup;
            
            if(!doubleTouch) OnTouchCursorDown(Input.mousePosition);
            else OnDoubleTouchCursorDown(Input.mousePosition);
        }
        
        
    
        if(Input.GetMouseButtonDown(1)){
            IndicatorManager.ClearAllIndicator();
            IndicatorManager.ClearRangeIndicator();
            // The selected tiles and towers go too, as with a tap on nothing.
            SelectionControl.ClearBuildPoint();
            SelectionControl.ClearSelectedTower();
            
            UIMainControl.ClearSelectedTower(true);
            UIBuildButton.Hide();
        }
        
        
    }
    
    void OnDoubleTouchCursorDown(Vector3 cursorPos){
		// When no tower is selected, a double tap acts as a plain tap.
		if(SelectionControl.GetSelectedTower()==null){
			OnTouchCursorDown(cursorPos);
            	return;
        	}
        
        SelectionControl.SelectAllSimilarTower();
        UIMainControl.SelectTower(SelectionControl.GetSelectedTower());
	}
    
    
    void OnTouchCursorDown(Vector3 cursorPos){
        if(UIEleSummon.IsOn()) UIEleSummon.HideSummonButton();
        
		// The Left Shift state goes to SelectionControl along with the position. The returned info
		// tells whether a tower or a build point was hit and whether it is now selected or
		// deselected.
		CursorDownInfo info=SelectionControl.OnCursorDown(cursorPos, Input.GetKey (KeyCode.LeftShift));
		
        if(!info.isValid){
            IndicatorManager.ClearAllIndicator();
            IndicatorManager.ClearRangeIndicator();
            
            UIMainControl.ClearSelectedTower(true);
            UIBuildButton.Hide();
        }
        else{
            if(info.isTower){
                if(info.select) IndicatorManager.ShowIndicator(info.tower.thisT.position);
                else IndicatorManager.HideIndicator(info.tower.thisT.position);
                
                UIBuildButton.Hide();
                
                // After one tower is toggled, the panel shows SelectionControl's current selected
                // tower if any remain, and closes otherwise.
                if(SelectionControl.GetSelectedTowerCount()>0){
                    UIMainControl.SelectTower(SelectionControl.GetSelectedTower());
                    
                }
                else{
                    UIMainControl.ClearSelectedTower(true);
                }
                
            }
            
            if(info.isBuildPoint){
                if(info.select) IndicatorManager.ShowIndicator(info.buildPoint);
                else IndicatorManager.HideIndicator(info.buildPoint);
                    
                UIMainControl.ClearSelectedTower(true);
                
                // The build button stays visible while at least one build point remains selected.
                if(SelectionControl.GetBuildPointCount()>0){
                    UIBuildButton.Show();
                }
                else{
                    UIBuildButton.Hide();
                }
            }
        
        }
	}


}

}
