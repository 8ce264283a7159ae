/*
 * Shows a paused, one-wave-at-a-time detail page: wave number, creep HP, creep type with its
 * strengths and weaknesses, and special ability with its effect. Show opens on the current wave
 * and pauses the game. The prev and next buttons step a zero-based index clamped to the wave
 * count, and each step redraws every field through UpdateDisplay. Hide, the close button or Escape
 * resume the game. IsActive lets other code see whether the page is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using TDTK;
using EleTD;

namespace ELETD_UI {

public class UIWaveInfo : MonoBehaviour {
    /// <summary>
    /// Wave count, read once in Start one frame after startup: 55 in classic mode, 30 otherwise.
    /// </summary>
    private int limit;

    public UIButton buttonClose;
    public UIButton buttonPrev;
    public UIButton buttonNext;

    /// <summary>
    /// Zero-based index of the wave being shown; wave 1 is index 0.
    /// </summary>
    private int currentIdx=0;

	private GameObject thisObj;
    private RectTransform rectT;

    private CanvasGroup canvasGroup;

    private static UIWaveInfo instance;

    [Space(10)]
    public Text lbWave;
    public Text lbHP;
    public Image imgType;
    public Image imgAbility;
    public Text lbType;
    public Text lbTypeDesp;
    public Text lbAbility;
    public Text lbAbilityDesp;


    /// <summary>
    /// True from Show until Hide; it gates Escape handling and is what IsActive reports.
    /// </summary>
    private bool isActive=false;

    public void Awake(){
        instance=this;

        thisObj = this.gameObject;
        rectT = thisObj.GetComponent<RectTransform>();

        canvasGroup = thisObj.GetComponent<CanvasGroup>();
        if (canvasGroup==null) canvasGroup = thisObj.AddComponent<CanvasGroup>();

        canvasGroup.alpha = 0;
        rectT.anchoredPosition = new Vector3(0, 0, 0);
    }


	IEnumerator Start () {
        buttonClose.Init();
        // The listeners are added straight to the Unity Button's onClick, passing null because the
        // handlers never use the button object.
        buttonClose.button.onClick.AddListener(()=>{ OnCloseButton(null); });

        buttonPrev.Init();
        buttonPrev.button.onClick.AddListener(()=>{ OnPrevButton(null); });

        buttonNext.Init();
        buttonNext.button.onClick.AddListener(()=>{ OnNextButton(null); });

        // Waits one frame before reading the game mode and hiding the page.
        yield return null;
        limit = EleMode.InClassicMode() ? 55 : 30;

        thisObj.SetActive(false);
    }

    void Update(){
        // The Android back key arrives as Escape. There it closes while held; elsewhere it closes
        // on the press. Once closed, the page ignores the key while it fades out.
        if (!isActive) return;
        if (Application.platform == RuntimePlatform.Android){
            if (Input.GetKey(KeyCode.Escape)) OnCloseButton(null);
        }
        else {
            if (Input.GetKeyDown(KeyCode.Escape)) OnCloseButton(null);
        }
    }

    public void OnCloseButton(GameObject butObj=null, int pointerID=-1){ Hide(); }

    public void OnPrevButton(GameObject butObj=null, int pointerID=-1){
        currentIdx--;
        if (currentIdx < 0) currentIdx = 0;
        UpdateDisplay();
    }

    public void OnNextButton(GameObject butObj=null, int pointerID=-1){
        currentIdx++;
        // Clamps to the last wave: with limit 30, pressing next at index 29 stays at 29.
        if (currentIdx >= limit-1) currentIdx = limit-1;
        UpdateDisplay();
    }

    private void UpdateDisplay(){
        // From wave ID 55 on, the title reads as a bonus boss wave; the other fields still show
        // currentIdx.
        if (SpawnManager.GetCurrentWaveID() >= 55){
            lbWave.text = "Bonus Boss Wave!";
        }
        else{
            // The current wave ID is compared with the zero-based index. For example, currentIdx
            // 4, limit 30 and current wave ID 4 give "5 of 30  (current wave)".
            lbWave.text = "" + (currentIdx+1) + " of "+limit + "  "+(currentIdx==SpawnManager.GetCurrentWaveID() ? "(current wave)" : "");
        }
        // "f0" rounds the HP to a whole number with no decimals.
        lbHP.text = EleSpawnInfo.GetCreepHP(currentIdx).ToString("f0");

        int type = EleSpawnInfo.GetWaveTypeIndex(currentIdx);
        lbType.text = "" + GetWaveType(type);
        lbTypeDesp.text = GetWaveTypeDesp(type);

        _EleCreepSpecial _ability = EleSpawnInfo.GetWaveAbility(currentIdx);
        // TimeLapse gets a spaced display name and None shows nothing; every other ability shows
        // its enum name.
        if (_ability == _EleCreepSpecial.TimeLapse) lbAbility.text = "Time Lapse";
        else if (_ability == _EleCreepSpecial.None) lbAbility.text = "";
        else lbAbility.text = _ability.ToString();

        lbAbilityDesp.text = GetCreepAbilityDesp(_ability);

        imgType.sprite = UIMainControl.GetCreepIcon(EleSpawnInfo.GetWaveTypeIndex(currentIdx));
        imgAbility.sprite = UIMainControl.GetCAbilityIcon((int)EleSpawnInfo.GetWaveAbility(currentIdx));
        imgAbility.enabled = (imgAbility.sprite!=null);
    }

    /// <summary>
    /// Type indices 0 to 6 map to names; any other index gives an empty string.
    /// </summary>
    public string GetWaveType(int idx){
        if (idx==0) return "Composite";
        else if (idx==1) return "Water";
        else if (idx==2) return "Fire";
        else if (idx==3) return "Nature";
        else if (idx==4) return "Earth";
        else if (idx==5) return "Light";
        else if (idx==6) return "Darkness";

        return "";
    }

    public string GetWaveTypeDesp(int idx){
        if (idx==0) return "- Slightly stronger against Elements";
        else if (idx==1) return "- Strong against Fire\n- Weak against Darkness";
        else if (idx==2) return "- Strong against Nature\n- Weak against Water";
        else if (idx==3) return "- Strong against Earth\n- Weak against Fire";
        else if (idx==4) return "- Strong against Light\n- Weak against Nature";
        else if (idx==5) return "- Strong against Darkness\n- Weak against Earth";
        else if (idx==6) return "- Strong against Water\n- Weak against Light";

        return "";
    }


    /// <summary>
    /// Abilities not listed here, including None, get an empty description.
    /// </summary>
    public string GetCreepAbilityDesp(_EleCreepSpecial ability){

        if (ability==_EleCreepSpecial.Healing) return "Heals other creeps for 25% in a medium area when killed";

        else if (ability==_EleCreepSpecial.Fast) return "Every 3 seconds boosts to 250% speed (ignores slowing) for 1 second";

        else if (ability==_EleCreepSpecial.Undead) return "Revives with 50% HP 3 seconds after dying (only once)";

        else if (ability==_EleCreepSpecial.Regen) return "Regenerates 2.5% HP every second (stops after 100%)";

        else if (ability==_EleCreepSpecial.Mechanical) return "Every 6 seconds becomes invincible for 3 seconds";

        else if (ability==_EleCreepSpecial.Avenger) return "Reduces damage by 10% for 10 seconds in an area around killing tower";

        else if (ability==_EleCreepSpecial.TimeLapse) return "Upon going below 33% HP, restores position/HP from 4 seconds ago";

        return "";
    }



    public static void Show(){ instance._Show(); }
    public void _Show(){
        isActive = true;

        UIHUD.CancelFastForward();

        // Mathf.Max keeps the index at 0 when the wave ID is negative, e.g. -1 opens on wave 1.
        currentIdx = Mathf.Max(0, SpawnManager.GetCurrentWaveID());
        UpdateDisplay();

        // During the bonus wave the page is locked to a single view, so stepping is hidden.
        if (SpawnManager.GetCurrentWaveID() >= 55){
            buttonPrev.SetActive(false);
            buttonNext.SetActive(false);
        }
        else{
            buttonPrev.SetActive(true);
            buttonNext.SetActive(true);
        }

        buttonClose.SetActive(true);

        GameControl.PauseGame();
        UIMainControl.FadeIn(canvasGroup, 0.25f, thisObj);
    }

    public static void Hide(){ instance._Hide(); }
    public void _Hide(){
        isActive = false;

        GameControl.ResumeGame();
        UIMainControl.FadeOut(canvasGroup, 0.25f, thisObj);
    }

    /// <summary>
    /// Reads the registered instance, so calling it before any Awake has run throws.
    /// </summary>
    public static bool IsActive() { return instance.isActive; }
}

} //END namespace
