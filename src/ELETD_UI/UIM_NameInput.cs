/*
 * A name-entry panel that starts hidden and fades in through the static Show, prefilled with the
 * leaderboard name if one was set. Confirming saves the typed text as that name, refreshes the
 * settings screen and hides the panel; Escape hides without saving. Awake must run before Show or
 * Hide, which use its static instance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ELETD_UI
{
	public class UIM_NameInput : MonoBehaviour
	{

		public InputField nameField;
		public UIButton buttonConfirm;

		private static UIM_NameInput instance;

		private GameObject thisObj;
		private RectTransform rectT;

		private CanvasGroup canvasGroup;

		public void Awake ()
		{
			instance = this;

			thisObj = base.gameObject;
			rectT = thisObj.GetComponent<RectTransform> ();

			canvasGroup = thisObj.GetComponent<CanvasGroup> ();
			if (canvasGroup == null) {
				canvasGroup = thisObj.AddComponent<CanvasGroup> ();
			}

			buttonConfirm.Init ();
			buttonConfirm.button.onClick.AddListener (delegate {OnConfirmButton ( null, -1 ); });

			canvasGroup.alpha = 0f;
			thisObj.SetActive (false);
			rectT.anchoredPosition = new Vector3 (0f, 0f, 0f);
		}

		private void Update ()
		{
			// On Android, GetKey makes Hide run on every frame that Escape is held; elsewhere it
			// runs only on the press frame.
			if (Application.platform == RuntimePlatform.Android) {
				if (Input.GetKey (KeyCode.Escape)) {
					Hide ();
				}
			} else {
				if (Input.GetKeyDown (KeyCode.Escape)) {
					Hide ();
				}
			}
		}

		public void OnConfirmButton (GameObject butObj=null, int pointerID=-1)
		{
			EleTD.EleLeaderBoard.SetName (nameField.text);
			UIM_Setting.UpdateName ();
			Hide ();
		}

		public static void Show ()
		{
			instance._Show ();
		}

		public void _Show ()
		{
			if (EleTD.EleLeaderBoard.HasPlayerNameBeenSet ()) {
				nameField.text = EleTD.EleLeaderBoard.playerName;
			}
			UIMainControl.FadeIn (canvasGroup, .25f, thisObj);
		}

		public static void Hide ()
		{
			instance._Hide ();
		}

		public void _Hide ()
		{
			// Both confirm and Escape come through here, so settings always leaves name editing.
			UIM_Setting.EndEditingName ();
			UIMainControl.FadeOut (canvasGroup, .25f, thisObj);
		}

	}

}
