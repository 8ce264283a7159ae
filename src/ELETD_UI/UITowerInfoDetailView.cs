/*
 * Fills a detail panel for one tower, chosen by number, with a level selector, stats,
 * required-element icons, buttons for the towers it is upgraded from, and star icons. Show keeps
 * the icon list passed in and resets the tower to level 1. It then sets which level buttons exist
 * from the count of LevelStats, paints everything through SetTowerDetails and fades the panel in.
 * GetTowerLevelData changes the level on the stored tower and repaints. Upgrade buttons call Show
 * again for another tower. The static Show and Hide forward to the instance set in Awake.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using Assets.TowerDefinitions;
using Assets.Achievements;
using EleTD;

namespace ELETD_UI
{
	public class UITowerInfoDetailView : MonoBehaviour
	{
		private GameObject		thisObj;
		private RectTransform	rectT;

		private CanvasGroup canvasGroup;

		public Image TowerIcon;

		[HideInInspector]
		public bool IsMenu = false;
		public Text Name;
		public Text BuildText;
		public Text Cost;
		public Text Splash;
		public Text Damage;
		public GameObject DamageTypeArea;
		public Image DamageType;
		public Text BestAgainst;
		public Text WorstAgainst;
		public Text Speed;
		public Text Range;

		public Text TargetPriority;
		public Text Ability;

		public Text Tip;

		public Text Upgraded;
		public Button ButtonOne;
		public Image ButtonOneImage;
		public Button ButtonTwo;
		public Image ButtonTwoImage;
		public Button ButtonThree;
		public Image ButtonThreeImage;

		public List<Image> EleSpriteList = new List<Image>();

		public Button LevelButtonOne;
		public Button LevelButtonTwo;
		public Button LevelButtonThree;
		public Button LevelButtonFour;
		public List<GameObject> levelHighlightList = new List<GameObject>();

		public Transform starT;

		/// <summary>
		/// Set in Awake; only the panel that woke last is reachable through the static Show and
		/// Hide.
		/// </summary>
		private static UITowerInfoDetailView	instance;
		/// <summary>
		/// Tower being displayed; GetTowerLevelData changes its Level and redraws from it.
		/// </summary>
		private IElementTower SelectedTower;

		/// <summary>
		/// Icons passed to Show; SetTowerDetails and the upgrade buttons look up sprites in it by
		/// tower number, so it must be set before either runs.
		/// </summary>
		private List<TowerIcon> iconList;

		public void Awake()
		{
			instance = this;
			thisObj = gameObject;
			rectT = thisObj.GetComponent<RectTransform>();

			canvasGroup = thisObj.GetComponent<CanvasGroup>();
			if(canvasGroup == null)
			{
				canvasGroup = thisObj.AddComponent<CanvasGroup>();
			}

			// Starts fully transparent, so the first FadeIn raises alpha from zero.
			canvasGroup.alpha = 0;
			rectT.anchoredPosition = new Vector3(0, 0, 0);

			// Each level button's second child is its highlight; list order one to four is what
			// GetTowerLevelData indexes with level minus one.
			levelHighlightList.Add(LevelButtonOne.transform.GetChild(1).gameObject);
			levelHighlightList.Add(LevelButtonTwo.transform.GetChild(1).gameObject);
			levelHighlightList.Add(LevelButtonThree.transform.GetChild(1).gameObject);
			levelHighlightList.Add(LevelButtonFour.transform.GetChild(1).gameObject);
		}

		void Start()
		{
			// Awake has already set instance, so the panel can stay hidden until Show.
			thisObj.SetActive(false);
		}

		public static void Show(bool isMenu, int i, List<TowerIcon> icons) { instance._Show(isMenu, i, icons); }
		public void _Show(bool isMenu, int i, List<TowerIcon> icons)
		{
			iconList = icons;
			IsMenu = isMenu;
			IElementTower tower = TowerUtility.GetTowerByNumber(i);
			//Level switching
			if(tower.LevelStats.Count() == 1)
			{
				LevelButtonOne.gameObject.SetActive(false);
				LevelButtonTwo.enabled = true;
			}
			else
			{
				LevelButtonOne.gameObject.SetActive(true);
				LevelButtonOne.enabled = false;
			}
			if(tower.LevelStats.Count() > 1)
			{
				LevelButtonTwo.gameObject.SetActive(true);
				LevelButtonTwo.enabled = true;
			}
			else
			{
				LevelButtonTwo.gameObject.SetActive(false);
			}
			if(tower.LevelStats.Count() > 2)
			{
				LevelButtonThree.gameObject.SetActive(true);
				LevelButtonThree.enabled = true;
			}
			else
			{
				LevelButtonThree.gameObject.SetActive(false);
			}
			if(tower.LevelStats.Count() > 3)
			{
				LevelButtonFour.gameObject.SetActive(true);
				LevelButtonFour.enabled = true;
			}
			else
			{
				LevelButtonFour.gameObject.SetActive(false);
			}
			SelectedTower = tower;
			// Every Show starts at level 1, which matches the first highlight switched on below.
			SelectedTower.Level = 1;
			SetTowerDetails(SelectedTower);
			for(int x = 0; x < levelHighlightList.Count; x ++)
			{
				if(x == 0)
				{
					levelHighlightList[x].SetActive(true);
				}
				else
				{
					levelHighlightList[x].SetActive(false);
				}
			}
			// Stars refresh only when opened from the menu; otherwise starT keeps its last state.
			if(IsMenu)
			{
				ProcessStars(tower);
			}

			UIMainControl.FadeIn(canvasGroup, 0.2f, thisObj);
		}

		public static void Hide() { instance._Hide(); }
		public void _Hide()
		{
			UIMainControl.FadeOut(canvasGroup, 0.2f, thisObj);
		}

		public void SetTowerDetails(IElementTower tower)
		{
			Debug.Log(tower.Name);
			// FirstOrDefault gives null when no icon has this number, so every tower shown needs a
			// matching icon in iconList.
			TowerIcon icon = iconList.Where(x => x.Number == tower.Number).FirstOrDefault();
			TowerIcon.sprite = icon.Icon.sprite;

			string name = string.Empty;
			// Level 1 shows the bare name; for example, level 3 becomes the name followed by " 3".
			if(tower.Level > 1)
			{
				name = tower.Name + " " + tower.Level.ToString();
			}
			else
			{
				name = tower.Name;
			}

			Name.text = GetTowerColor(tower.DamageType) + name + "</color>";

			Cost.text = TowerUtility.GetCost(tower.Level, tower.Type).ToString();

			// LevelStats is zero-based while Level starts at 1, so level 2 reads LevelStats[1].
			Damage.text = tower.LevelStats[tower.Level - 1].Damage.ToString();

			// Damage type 0 and Periodic towers get no damage-type icon; otherwise the icon index
			// is the type minus one, so type 1 uses icon 0.
			if(tower.DamageType != 0 && tower.Type != _TowerType.Periodic)
			{
				DamageTypeArea.SetActive(true);
				DamageType.sprite = UIMainControl.GetEleIcon(tower.DamageType - 1);
			}
			else
			{
				DamageTypeArea.SetActive(false);
			}
			BestAgainst.text = TowerUtility.GetBestAgainst(tower.Number);
			WorstAgainst.text = TowerUtility.GetWorstAgainst(tower.Number);
			Speed.text = tower.CoolDown.ToString();
			Range.text = tower.Range.ToString();
			Splash.text = tower.AOERadius.ToString();

			TargetPriority.text = tower.TargetPriority.ToString();

			List<IElementTower> list = TowerUtility.GetUpgradedFrom(tower.Number);

			string ability = tower.GetLevelStats().Description;
			// An empty description is shown as None.
			Ability.text = (ability != string.Empty) ? ability : "None";

			Tip.text = tower.Tip;

			SetupTopIcons(tower, tower.ElementList);
			SetupUpgradeFromIcons(tower);
		}

		/// <summary>
		/// For non-Periodic towers, each of the three slots shows the icon for element number minus
		/// one while an element remains; later slots have only their Image disabled. Example:
		/// elements {2, 5} fill slots 0 and 1 with icons 1 and 4 and disable slot 2. Periodic
		/// towers hide all three slot objects. The build text is hidden for Periodic towers or when
		/// there are no elements.
		/// </summary>
		public void SetupTopIcons(IElementTower tower, List<int> elements)
		{
			List<int> reqEle = elements;

			if(tower.Type != _TowerType.Periodic)
			{
				for(int x = 0; x < 3; x++)
				{
					if(x < reqEle.Count)
					{
						EleSpriteList[x].sprite = UIMainControl.GetEleIcon(reqEle[x] - 1);
						EleSpriteList[x].gameObject.SetActive(true);
						EleSpriteList[x].enabled = true;
					}
					else
					{
						EleSpriteList[x].enabled = false;
					}
				}
			}
			else
			{
				EleSpriteList[0].gameObject.SetActive(false);
				EleSpriteList[1].gameObject.SetActive(false);
				EleSpriteList[2].gameObject.SetActive(false);
			}

			if(reqEle.Count == 0 || tower.Type == _TowerType.Periodic)
			{
				BuildText.gameObject.SetActive(false);
			}
			else
			{
				BuildText.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Shows the towers this one is upgraded from as buttons that reopen the panel for that
		/// tower with the same IsMenu and iconList. Buttons are filled for two or three entries
		/// only, and beyond three only the first three are used. With none, the label and all
		/// buttons are hidden.
		/// </summary>
		public void SetupUpgradeFromIcons(IElementTower tower)
		{
			List<IElementTower> uList = TowerUtility.GetUpgradedFrom(tower.Number);

			Upgraded.gameObject.SetActive(true);
			if(uList.Count > 1)
			{
				// The same buttons are reused on every Show, so old listeners are removed first;
				// otherwise clicks would stack calls from earlier towers.
				ButtonOne.onClick.RemoveAllListeners();
				ButtonOne.onClick.AddListener(() => {
					// The lambda captures this call's uList, so the click opens the tower listed
					// when the button was set up.
					Show(IsMenu, uList[0].Number, iconList);
				});

				ButtonOne.gameObject.SetActive(true);
				TowerIcon icon1 = iconList.Where(x => x.Number == uList[0].Number).FirstOrDefault();
				ButtonOneImage.sprite = icon1.Icon.sprite;
				ButtonOneImage.color = icon1.IconColor;

				ButtonTwo.onClick.RemoveAllListeners();
				ButtonTwo.onClick.AddListener(() => {
					Show(IsMenu, uList[1].Number, iconList);
				});
				ButtonTwo.gameObject.SetActive(true);
				TowerIcon icon2 = iconList.Where(x => x.Number == uList[1].Number).FirstOrDefault();
				ButtonTwoImage.sprite = icon2.Icon.sprite;
				ButtonTwoImage.color = icon2.IconColor;

				if(uList.Count == 3)
				{
					ButtonThree.onClick.RemoveAllListeners();
					ButtonThree.onClick.AddListener(() => {
						Show(IsMenu, uList[2].Number, iconList);
					});
					ButtonThree.gameObject.SetActive(true);
					TowerIcon icon3 = iconList.Where(x => x.Number == uList[2].Number).FirstOrDefault();
					ButtonThreeImage.sprite = icon3.Icon.sprite;
					ButtonThreeImage.color = icon3.IconColor;
				}

				if(uList.Count == 2)
				{
					ButtonThree.gameObject.SetActive(false);
				}
			}

			if(uList.Count == 0)
			{
				Upgraded.gameObject.SetActive(false);
				ButtonOne.gameObject.SetActive(false);
				ButtonTwo.gameObject.SetActive(false);
				ButtonThree.gameObject.SetActive(false);
			}

		}

		/// <summary>
		/// Switches the shown tower to level (1 to 4). The Button for that level is disabled and
		/// the others are enabled. The stats are then redrawn, and the highlight at index level
		/// minus one is switched on. level must not exceed the count of LevelStats, since
		/// SetTowerDetails reads LevelStats[level - 1].
		/// </summary>
		public void GetTowerLevelData(int level)
		{
			SelectedTower.Level = level;
			
			if(level == 1)
			{
				LevelButtonOne.enabled = false;
			}
			else
			{
				LevelButtonOne.enabled = true;
			}
			
			if(level == 2)
			{
				LevelButtonTwo.enabled = false;
			}
			else
			{
				LevelButtonTwo.enabled = true;
			}

			if(level == 3)
			{
				LevelButtonThree.enabled = false;
			}
			else
			{
				LevelButtonThree.enabled = true;
			}

			if(level == 4)
			{
				LevelButtonFour.enabled = false;
			}
			else
			{
				LevelButtonFour.enabled = true;
			}

			SetTowerDetails(SelectedTower);

			for(int x = 0; x < levelHighlightList.Count; x ++)
			{
				if(x == level - 1)
				{
					levelHighlightList[x].SetActive(true);
				}
				else
				{
					levelHighlightList[x].SetActive(false);
				}
			}
		}

		/// <summary>
		/// Each child of starT covers two difficulty points: child i is active when Difficulty is
		/// greater than 2 * i. Example: Difficulty 3 activates children 0 and 1 (thresholds 0 and
		/// 2) and hides child 2 (threshold 4). Zero or less hides all children.
		/// </summary>
		public void ProcessStars(IElementTower tower)
		{
			TowerAchievement tAch = AchievementManager.GetTowerAchievement(tower.Type);

			if(tAch.Difficulty > 0)
			{
				int count = 0;
				foreach(Transform child in starT)
				{
					if(tAch.Difficulty > count)
					{
						child.gameObject.SetActive(true);
					}
					else
					{
						child.gameObject.SetActive(false);
					}
					count += 2;
				}
			}
			else
			{
				foreach(Transform child in starT)
				{
					child.gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Returns an opening rich-text color tag for damage types 1 to 6; any other value,
		/// including 0, gives white.
		/// </summary>
		string GetTowerColor(int dmgType)
		{
			if(dmgType == 1)//water
				return "<color=#3291ffff>";
			if(dmgType == 2)//fire
				return "<color=#ff2c2cff>";
			if(dmgType == 3)//nature
				return "<color=#1ec326ff>";
			if(dmgType == 4)//earth
				return "<color=#dd5400ff>";
			if(dmgType == 5)//light
				return "<color=#ffee90ff>";
			if(dmgType == 6)//darkness
				return "<color=#d852ffff>";
			return "<color=#ffffffff>";
		}
	}
}
