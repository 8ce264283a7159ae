/*
 * Shows a legend panel over the wave display, opened by that display's legend button. It uses the
 * same single static instance, transparent start and fade in/out pattern. Unlike the wave display,
 * it never pauses or resumes the game, so the pause set by the display underneath stays in force
 * while the legend is open and after it closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ELETD_UI {

public class UIWaveDisplayLegend : MonoBehaviour {

    public UIButton buttonClose;

	private GameObject thisObj;
    private RectTransform rectT;

    private CanvasGroup canvasGroup;

    private static UIWaveDisplayLegend instance;

    public void Awake(){
        instance=this;

        thisObj = this.gameObject;
        rectT = thisObj.GetComponent<RectTransform>();

        canvasGroup = thisObj.GetComponent<CanvasGroup>();
        if (canvasGroup==null) canvasGroup = thisObj.AddComponent<CanvasGroup>();

        canvasGroup.alpha = 0;
        rectT.anchoredPosition = new Vector3(0, 0, 0);
    }

	void Start () {
        buttonClose.Init();
        buttonClose.SetCallback(null, null, OnCloseButton);

        // Deactivated after the close button is wired, so the panel starts hidden until Show fades
        // it in.
        thisObj.SetActive(false);
    }

    public void OnCloseButton(GameObject butObj, int pointerID=-1){
        Hide();
    }

    public static void Show(){ instance._Show(); }
    public void _Show(){
        buttonClose.SetActive(true);

        UIMainControl.FadeIn(canvasGroup, 0.25f, thisObj);
    }

    public static void Hide(){ instance._Hide(); }
    public void _Hide(){
        UIMainControl.FadeOut(canvasGroup, 0.25f, thisObj);
    }

    IEnumerator DelayHide(){
        yield return new WaitForSeconds(0.25f);
        rectT.localPosition = new Vector3(-5000, -5000, 0);
    }

}

} //END namespace
