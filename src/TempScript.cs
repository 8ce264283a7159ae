/*
 * Holds two small UI components: one writes the build version into its Text, the other is a
 * development-only message log. UILog keeps the newest 50 messages, numbered by a running count,
 * and rebuilds the whole label on each message. It resizes its content rect a frame after each
 * change so the height fits the wrapped text.
 */
using TDTK;
using EleTD;
using ELETD_UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VersionLabel : MonoBehaviour {
	void Start () {
		Text txt = this.gameObject.GetComponent<Text>();
		txt.text = "Version: " + EleBuildSetting.GetVersion();
    }
}

public class UILog : MonoBehaviour {
    public static UILog instance;

    public GameObject logObject;
    public RectTransform contRect;
    private float contWidth;

    public GameObject textObj;
    public Text label;
    private int count;
    public List<GameObject> entryObjList = new List<GameObject>();
    public List<string> entryTextList = new List<string>();
    public List<int> entryLineCountList = new List<int>();

    private string prefix = "";

	public void Awake(){
        // Outside development builds the object is deactivated, but the instance is still
        // registered.
        if (!EleBuildSetting.IsDevelopmentBuild()){
            this.gameObject.SetActive(false);
        }

        instance = this;

        contWidth = contRect.sizeDelta.x;
        label.text = "";
        logObject.SetActive(false);
	}
	public void Start () {
	}

    public static void Show(string msg){
        if (instance != null) instance._Show(msg);
    }
    public void _Show(string msg){
        // Messages that arrive while the log panel is hidden are dropped and not counted.
        if (!logObject.activeInHierarchy) return;

        count ++;
        entryTextList.Add(msg);

        if (entryTextList.Count > 50){
            entryTextList.RemoveAt(0);
        }

        label.text = "";
        // The first kept entry's number is the running count minus the kept entries plus one:
        // after 60 messages with 50 kept, numbering starts at 11.
        int num = count - entryTextList.Count + 1;
        for (int i=0; i<entryTextList.Count; i++){
            if (i == 0) prefix = "";
            else prefix = "\n";

            label.text += prefix + num + ". " + entryTextList[i];
            num++;
        }

        StartCoroutine( UpdateContRect() );
    }
    IEnumerator UpdateContRect(){
        // Waits one frame so the text generator's line count reflects the new label text.
        yield return null;
        // The height is 10 px plus 16 px per line, e.g. 3 lines give 58.
        contRect.sizeDelta = new Vector2(contWidth, 10 + label.cachedTextGenerator.lineCount*16);
    }

    public void OnClear(){
        count = 0;
        entryTextList = new List<string>();
        contRect.sizeDelta = new Vector2(contWidth, 0);
        label.text = "";
    }
    public void OnLogButton(){
        logObject.SetActive(true);
        StartCoroutine( UpdateContRect() );
    }
    public void OnCloseButton(){
        logObject.SetActive(false);
    }

    public void OnPauseButton(){
        // Toggles between paused and normal speed; any time scale other than 1 switches to 1.
        if (Time.timeScale == 1) Time.timeScale = 0;
        else Time.timeScale = 1;
    }
}
