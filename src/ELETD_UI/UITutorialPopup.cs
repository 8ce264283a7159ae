/*
 * A tutorial popup that starts hidden, optionally places indicator transforms over element or
 * build buttons, then fades in. Showing it registers its Hide as the tutorial close callback, sets
 * Time.timeScale to zero and calls a named trigger method. Hiding puts the cached time scale back
 * and fades out. After a short wait it calls an exit method and shows the next popup in the chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ELETD_UI;

namespace ELETD_UI {
	public class UITutorialPopup : MonoBehaviour {
		public UITutorialPopup nextPopup;

		private GameObject thisObj;
		private RectTransform rectT;
		public CanvasGroup canvasGroup;

		private bool show;

		public string triggerFunction = string.Empty;
		public string exitFunction = string.Empty;
		
		public List<Transform> indicatorList = new List<Transform>();
		
		/// <summary>
		/// Keeps the time scale in effect when Show ran, so Hide restores that value rather than
		/// forcing 1.
		/// </summary>
		private float cachedTimeScale = 1f;

		public void Awake() {
			thisObj = gameObject;
			
			rectT = thisObj.GetComponent<RectTransform>();
			
			canvasGroup = thisObj.GetComponent<CanvasGroup>();
			
			if (canvasGroup == null) {
				canvasGroup = thisObj.AddComponent<CanvasGroup>();
			}

			canvasGroup.interactable = false;
			canvasGroup.blocksRaycasts = false;
			
			rectT.anchoredPosition = new Vector3(0f, 0f, 0f);
			
			thisObj.SetActive(false);
		}
		
		public void PointsAtBuildButton(List<int> eleList) {
			// Indicator i follows eleList[i]. Values 0–3 map to slots 2–5, and 4 and 5 map to
			// slots 0 and 1; x = -160 + slot*80, so element 4 gives x -160. Other values fall to
			// slot 0, and indicators past the list's end are moved far off screen.
			for (int i = 0; i < indicatorList.Count; i++) {
				if (i < eleList.Count) {
					int val = 0;
					
					if (eleList[i] == 0) {
						val = 2;
					}
					else if (eleList[i] == 1) {
						val = 3;
					}
					else if (eleList[i] == 2) {
						val = 4;
					}
					else if (eleList[i] == 3) {
						val = 5;
					}
					else if (eleList[i] == 4) {
						val = 0;
					}
					else if (eleList[i] == 5) {
						val = 1;
					}
					indicatorList[i].localPosition = new Vector3(-160 + val * 80, indicatorList[i].localPosition.y, indicatorList[i].localPosition.z);
				} else {
					indicatorList[i].position = new Vector3(9999f, 9999f, 9999f);
				}
			}
		}
		
		public void PointsAtElementButton(int ele) {
			if ( indicatorList.Count == 0 ) {
				return;
			}

			if (ele == 0) {
				ele = 2;
			}
			else if (ele == 1) {
				ele = 3;
			}
			else if (ele == 2) {
				ele = 4;
			}
			else if (ele == 3) {
				ele = 5;
			}
			else if (ele == 4) {
				ele = 0;
			}
			else if (ele == 5) {
				ele = 1;
			}
			// Same remap with a -260 offset, so element 0 gives slot 2 and x -100. Only the first
			// indicator moves, and values outside 0–5 pass through unchanged.
			indicatorList[0].localPosition = new Vector3(-260 + ele * 80, indicatorList[0].localPosition.y, indicatorList[0].localPosition.z);
		}

		public void Show(int idx) {
			PointsAtElementButton(idx);
			Show();
		}

		public void Show(List<int> list) {
			PointsAtBuildButton(list);
			Show();
		}
		
		public void Show() {
			// The guard stops a repeat call from caching the already-zeroed time scale.
			if (show) {
				return;
			}
			show = true;
			
			UITutorialControl.SetOnCloseCallback(this.Hide);
			
			cachedTimeScale = Time.timeScale;
			Time.timeScale = 0f;
			if (triggerFunction != string.Empty) {
				UITutorialControl.CallMethod(triggerFunction);
			}

			UIMainControl.FadeIn(canvasGroup, 0.25f, thisObj);
		}

		public void Hide() {
			// Restored before the coroutine starts, since WaitForSeconds counts scaled time and
			// would never finish at zero.
			Time.timeScale = cachedTimeScale;
			if (nextPopup != null || exitFunction != string.Empty) {
				StartCoroutine(ExitRoutine());
			}

			UIMainControl.FadeOut(canvasGroup, 0.25f, thisObj);
		}
		
		IEnumerator ExitRoutine() {
			yield return new WaitForSeconds(0.15f);
			if (exitFunction != string.Empty) {
				UITutorialControl.CallMethod(exitFunction);
			}

			if (nextPopup != null) {
				nextPopup.Show();
			}
		}

		public void HideInstant() {
			thisObj.SetActive(false);
		}
	}
}
