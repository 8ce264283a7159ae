/*
 * Builds and shows a paused overview of every wave: one button per wave with its number, creep
 * type icon and ability icon. Awake registers the single static instance, leaves the panel
 * transparent and centres it. Start wires the close and legend buttons, waits half a second, fills
 * the list, then deactivates the panel. Show pauses the game and fades in; Hide resumes it and
 * fades out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TDTK;
using EleTD;

namespace ELETD_UI {

public class UIWaveDisplay : MonoBehaviour {

    public List<UIButton> itemList=new List<UIButton>();

    public UIButton buttonClose;

    public UIButton buttonLegend;

	private GameObject thisObj;
    private RectTransform rectT;

    private CanvasGroup canvasGroup;

    private static UIWaveDisplay instance;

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
        buttonClose.SetCallback(null, null, OnCloseButton);

        buttonLegend.Init();
        buttonLegend.SetCallback(null, null, OnLegendButton);

        yield return new WaitForSeconds(0.5f);

        // Classic mode lists 55 waves, others 30. Only itemList[0] comes from the inspector; every
        // later entry is cloned from it and named from its 1-based number, so i=1 gives "Item2".
        int limit = (EleMode.InClassicMode() ? 55 : 30);
        for (int i=0; i<limit; i++){
            if (i==0) itemList[0].Init();
            else if (i > 0) itemList.Add(UIButton.Clone(itemList[0].rootObj, "Item"+(i+1)));

            itemList[i].label.text = "";
            itemList[i].labelAlt.text = ("" + (i + 1));
            itemList[i].imgRoot.sprite = UIMainControl.GetCreepIcon(EleSpawnInfo.GetWaveTypeIndex(i));
            itemList[i].imgIcon.sprite = UIMainControl.GetCAbilityIcon((int)EleSpawnInfo.GetWaveAbility(i));
            // Waves whose ability has no icon get their icon image hidden rather than shown blank.
            itemList[i].imgIcon.enabled = (itemList[i].imgIcon.sprite!=null);
        }

        thisObj.SetActive(false);
    }

    public void OnCloseButton(GameObject butObj, int pointerID=-1){
        Hide();
    }

    public void OnLegendButton(GameObject butObj, int pointerID=-1){
        UIWaveDisplayLegend.Show();
    }

    /// <summary>
    /// The static wrappers go through the instance set in Awake, so calling them before any Awake
    /// has run throws.
    /// </summary>
    public static void Show(){ instance._Show(); }
    public void _Show(){
        UIHUD.CancelFastForward();

        buttonClose.SetActive(true);

        GameControl.PauseGame();
        UIMainControl.FadeIn(canvasGroup, 0.25f, thisObj);
    }

    public static void Hide(){ instance._Hide(); }
    public void _Hide(){
        GameControl.ResumeGame();
        UIMainControl.FadeOut(canvasGroup, 0.25f, thisObj);
    }

    IEnumerator DelayHide(){
        yield return new WaitForSeconds(0.25f);
        rectT.localPosition = new Vector3(-5000, -5000, 0);
    }

}

} //END namespace
