using UnityEngine;
using UnityEngine.UI;

using EleTD;

namespace ELETD_UI
{
	/// <summary>
	/// Main-menu settings screen: the player's name, with the button that opens the name dialog.
	/// The button stays off while the dialog is open.
	/// </summary>
	public class UIM_Setting : MonoBehaviour
	{
		public Text labelName;
		public UIButton buttonEditName;

		private GameObject thisObj;
		private RectTransform rectT;
		private CanvasGroup canvasGroup;

		private static UIM_Setting instance;

		public void Awake()
		{
			instance = this;

			thisObj = gameObject;
			rectT = thisObj.GetComponent<RectTransform>();

			canvasGroup = thisObj.GetComponent<CanvasGroup>();
			if (canvasGroup == null) canvasGroup = thisObj.AddComponent<CanvasGroup>();

			buttonEditName.Init();
			buttonEditName.button.onClick.AddListener(() => OnEditNameButton());

			// The name is kept with the local scores and is read before the first game loads them.
			EleLeaderBoard.LoadLocalList();
			UpdateName();

			canvasGroup.alpha = 0;
			thisObj.SetActive(false);
			rectT.anchoredPosition = new Vector3(0, 0, 0);
		}

		public void OnEditNameButton(GameObject butObj = null, int pointerID = -1)
		{
			buttonEditName.button.interactable = false;
			UIM_NameInput.Show();
		}

		public static void UpdateName()
		{
			instance.labelName.text = EleLeaderBoard.playerName;
		}

		public static void EndEditingName()
		{
			instance.buttonEditName.button.interactable = true;
		}

		public static void Show()
		{
			instance._Show();
		}
		public void _Show()
		{
			UIMainControl.FadeIn(canvasGroup, 0.25f, thisObj);
		}

		public static void Hide()
		{
			instance._Hide();
		}
		public void _Hide()
		{
			UIMainControl.FadeOut(canvasGroup, 0.25f, thisObj);
		}
	}
}
