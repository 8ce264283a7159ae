using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

using TDTK;
using EleTD;
using ELETD_UI;
using Assets.Achievements;
using Assets.TowerDefinitions;

namespace Example {

	/// <summary>
	/// The game's scenes and the resources it loads by name, each built as its scene holds it: the
	/// objects with their components and fields set, the prefabs under an inactive holder. Art and
	/// sounds are blank, named after what they stand for. Buttons carry their names as captions, as
	/// the player reads and presses them.
	///
	/// The game scene's map is seen from above: a creep path loops round a build platform of 11 by 5
	/// tiles of 2 units, and on the 1280 x 720 screen (32 pixels a unit) the tile in column c and row
	/// r (both from 0) lies at x = 320 + 64 c, y = 232 + 64 r.
	/// </summary>
	public static class Scenes {
		public const string MainMenu = "MainMenu";
		public const string Game = "Game";
		// The game scene as its developer plays it, and the campaign's levels, Campaign1 to Campaign3.
		public const string Dev = "Dev";
		public const string Campaign = "Campaign";
		public const int CampaignLevels = 3;

		// By map index, as the achievements number the maps; every map is played in the game scene.
		public static readonly string[] MapNames = { "Meadow", "Grove", "Lava", "Ruins" };

		public static void Register() {
			EngineHost.RegisterScene(MainMenu, BuildMainMenu);
			EngineHost.RegisterScene(Game, BuildGame);
			EngineHost.RegisterScene(Dev, BuildDev);
			for (int level = 1; level <= CampaignLevels; level++) {
				int campaignID = level;
				EngineHost.RegisterScene(Campaign + level, () => BuildCampaign(campaignID));
			}
			EngineHost.RegisterResource("UITutorial_Classic", () => BuildTutorial("UITutorial_Classic"));
			EngineHost.RegisterResource("UITutorial_Express", () => BuildTutorial("UITutorial_Express"));
		}


		// ---- the main menu

		public static void BuildMainMenu() {
			GameObject controlObj = new GameObject();
			controlObj.name = "AchievementsControl";
			controlObj.AddComponent<ResourceManager>();
			AchievementsControl control = controlObj.AddComponent<AchievementsControl>();
			control.nextScene = Game;
			control.mainMenu = MainMenu;
			AchievementManager achievementManager = controlObj.AddComponent<AchievementManager>();

			BuildAudioManager();

			GameObject canvas = Obj("Canvas", null);

			UIM_Main main = Obj("MainMenu", canvas.transform).AddComponent<UIM_Main>();
			main.buttonPlay = Btn("TabPlay", main.transform);
			main.buttonSetting = Btn("TabSetting", main.transform);

			UIM_PlayResume playResume = Obj("PlayResume", canvas.transform).AddComponent<UIM_PlayResume>();
			playResume.playButton = Btn("NewGame", playResume.transform);
			playResume.loadButton = Btn("LoadGame", playResume.transform);
			playResume.imgMap = Img("MapPreview", playResume.transform);
			playResume.labelMapName = Txt("Map", playResume.transform);
			playResume.labelMapDetail = Txt("SavedGame", playResume.transform);

			UIM_Play1 play1 = Obj("NewGameScreen", canvas.transform).AddComponent<UIM_Play1>();
			for (int i = 0; i < MapNames.Length; i++) {
				playResume.previewImgList.Add(new Sprite { name = MapNames[i] });
				play1.mapNameList.Add(MapNames[i]);
				play1.mapSceneList.Add(Game);
				play1.mapButtonList.Add(Btn(MapNames[i], play1.transform, ""));
			}
			foreach (string mode in Enum.GetNames(typeof(_GameMode))) play1.modeButtonList.Add(Btn(mode, play1.transform));
			foreach (string difficulty in Enum.GetNames(typeof(_Difficulty))) play1.difficultyButtonList.Add(Btn(difficulty, play1.transform));
			play1.buttonRush = Btn("Rush", play1.transform);
			play1.buttonChaos = Btn("Chaos", play1.transform);
			play1.buttonRandom = Btn("Random", play1.transform);
			play1.buttonStart = Btn("Start", play1.transform);

			UIM_Setting setting = Obj("Settings", canvas.transform).AddComponent<UIM_Setting>();
			setting.labelName = Txt("PlayerName", setting.transform);
			setting.buttonEditName = Btn("EditName", setting.transform);
			// The achievements are shown on the settings screen.
			GameObject achievements = Obj("Achievements", setting.transform);
			foreach (IAchievement achievement in AchievementDefinitions.GetAchievements()) {
				GameObject iconObj = Obj("Achievement" + achievement.Number, achievements.transform);
				Img("Icon", iconObj.transform);
				Txt("Text", iconObj.transform);
				GameObject stars = Obj("Stars", iconObj.transform);
				for (int i = 0; i < 3; i++) Img("Star" + (i + 1), stars.transform);
				AchievementIcon icon = iconObj.AddComponent<AchievementIcon>();
				icon.Number = achievement.Number;
				achievementManager.achievementIcons.Add(icon);
			}

			UIM_NameInput nameInput = Obj("NameInput", canvas.transform).AddComponent<UIM_NameInput>();
			nameInput.nameField = Obj("NameField", nameInput.transform).AddComponent<InputField>();
			nameInput.buttonConfirm = Btn("ConfirmName", nameInput.transform);
		}


		// ---- the game scene

		static GameObject prefabs;

		public static void BuildGame() {
			prefabs = new GameObject();
			prefabs.name = "Prefabs";
			prefabs.SetActive(false);

			GameObject cam = new GameObject();
			cam.name = "Main Camera";
			cam.AddComponent<Camera>();
			cam.transform.position = new Vector3(0, 30, 0);
			cam.transform.rotation = Quaternion.Euler(90, 0, 0);

			BuildAudioManager();

			// The panels wake before GameControl, which sets the mana for the mana display as it wakes.
			BuildGameUI();

			GameObject controlObj = new GameObject();
			controlObj.name = "GameControl";
			GameControl gameControl = controlObj.AddComponent<GameControl>();
			gameControl.gameMode = _GameMode.Classic;
			gameControl.devMode = false;
			gameControl.nextScene = MainMenu;
			gameControl.mainMenu = MainMenu;

			PathTD path = Obj3D("Path").AddComponent<PathTD>();
			Vector3[] corners = { new Vector3(-16, 0, -8), new Vector3(16, 0, -8), new Vector3(16, 0, 8), new Vector3(-16, 0, 8), new Vector3(-16, 0, -8) };
			for (int i = 0; i < corners.Length; i++) {
				Transform waypoint = Obj3D("Waypoint" + i).transform;
				waypoint.position = corners[i];
				waypoint.parent = path.transform;
				path.wpList.Add(waypoint);
			}
			path.loop = true;

			SpawnManager spawnManager = Obj3D("SpawnManager").AddComponent<SpawnManager>();
			spawnManager.defaultPath = path;

			GameObject platformObj = Obj3D("BuildPlatform");
			platformObj.transform.position = new Vector3(0, -0.5f, 0);
			platformObj.transform.localScale = new Vector3(22, 1, 10);
			platformObj.AddComponent<MeshRenderer>();
			platformObj.AddComponent<Collider>();
			BuildManager buildManager = Obj3D("BuildManager").AddComponent<BuildManager>();
			buildManager.gridSize = 2;
			buildManager.buildPlatforms.Add(platformObj.AddComponent<PlatformTD>());

			EleSpawnInfo spawnInfo = Obj3D("EleSpawnInfo").AddComponent<EleSpawnInfo>();
			spawnInfo.creepPrefab = CreepPrefab("Creep");
			spawnInfo.creepPrefab.GetComponent<UnitCreep>().swarmPrefab = CreepPrefab("SwarmCreep");
			FillPrefabs(spawnInfo);
			spawnInfo.mechanicalIndicator.AddComponent<ParticleSystem>();

			_CreepSpriteManager spriteManager = Obj3D("CreepSpriteManager").AddComponent<_CreepSpriteManager>();
			FillPrefabs(spriteManager);
			// Boss sprites go 12 further for each element level; a wave sprite's back view is 7 after its front.
			Sprites(spriteManager.listB, "Boss", 48);
			Sprites(spriteManager.listC, "Composite", 14);
			Sprites(spriteManager.listW, "Water", 14);
			Sprites(spriteManager.listF, "Fire", 14);
			Sprites(spriteManager.listN, "Nature", 14);
			Sprites(spriteManager.listE, "Earth", 14);
			Sprites(spriteManager.listL, "Light", 14);
			Sprites(spriteManager.listD, "Darkness", 14);

			Obj3D("EleScoreManager").AddComponent<EleScoreManager>();
			Obj3D("AchievementManager").AddComponent<AchievementManager>();
			Obj3D("SelectionControl").AddComponent<SelectionControl>();
			FillPrefabs(Obj3D("IndicatorManager").AddComponent<IndicatorManager>());

			EleShootObjectManager shots = Obj3D("EleShootObjectManager").AddComponent<EleShootObjectManager>();
			FillPrefabs(shots);
			shots.IceSO.type = _ShootObjectType.Ice;
			shots.IceSO.gameObject.AddComponent<ParticleSystem>();
			shots.IceSO.gameObject.AddComponent<EleIceSO>();
			shots.rootSO.type = _ShootObjectType.Root;
			shots.windStormSO.type = _ShootObjectType.WindStorm;

			EleTowerEffect effects = Obj3D("EleTowerEffect").AddComponent<EleTowerEffect>();
			FillPrefabs(effects);
			// The buff effects' particles emit while the buffed tower stands.
			effects.trickery.AddComponent<BuffEffectTracker>().particleList.Add(effects.trickery.AddComponent<ParticleSystem>());
			effects.blacksmith.AddComponent<BuffEffectTracker>().particleList.Add(effects.blacksmith.AddComponent<ParticleSystem>());
			effects.well.AddComponent<BuffEffectTracker>().particleList.Add(effects.well.AddComponent<ParticleSystem>());
			effects.flame.AddComponent<EleFlameDebuffEffect>().pSystem = effects.flame.AddComponent<ParticleSystem>();
		}

		// The game scene in dev mode, with the tool that builds the tower prefab it shows on each tile of the platform's
		// middle row.
		public static void BuildDev() {
			BuildGame();
			((GameControl)UnityEngine.Object.FindObjectOfType(typeof(GameControl))).devMode = true;

			Test_FillTower fill = Obj3D("FillTower").AddComponent<Test_FillTower>();
			for (int c = 0; c < 11; c++) {
				Transform point = Obj3D("Point" + c).transform;
				point.position = new Vector3(-10 + 2 * c, 0, 0);
				point.parent = fill.transform;
				fill.transformList.Add(point);
			}
		}

		// A campaign level: the game scene with the level's number; the game-over screen's Continue plays the next level,
		// after the last one the menu.
		public static void BuildCampaign(int level) {
			BuildGame();
			GameControl gameControl = (GameControl)UnityEngine.Object.FindObjectOfType(typeof(GameControl));
			gameControl.campaignID = level;
			if (level < CampaignLevels) gameControl.nextScene = Campaign + (level + 1);
		}

		static void BuildGameUI() {
			GameObject canvas = Obj("Canvas", null);

			UIEleSummon summon = Obj("ElementSummon", canvas.transform).AddComponent<UIEleSummon>();
			summon.mainButton = Btn("Mana", summon.transform, "");
			summon.lbMana = summon.mainButton.rootObj.transform.GetChild(0).GetComponent<Text>();
			summon.mainButton.rootObj.GetComponent<Button>().onClick.AddListener(summon.OnManaButton);
			summon.mainButtonGlow = Img("Glow", summon.mainButton.rootObj.transform);
			summon.canvasButton = Obj("ElementButtons", summon.transform).AddComponent<CanvasGroup>();
			summon.buttonList.Add(Btn("EleButton1", summon.canvasButton.transform, ""));
			summon.selectHightlight = Obj("SelectHighlight", summon.canvasButton.transform).GetComponent<RectTransform>();
			// The cheat that raises every element a level: a developer's button, on in a development build.
			summon.cheatButtonObj = Btn("CheatElements", summon.transform).rootObj;
			summon.cheatButtonObj.GetComponent<Button>().onClick.AddListener(summon.OnGainElementButton);
			summon.cheatButtonObj.SetActive(EleBuildSetting.IsDevelopmentBuild());

			UIMainControl mainControl = Obj("MainControl", canvas.transform).AddComponent<UIMainControl>();
			// The input comes before the pause menu and the wave info, so the Escape that closes them does not open the pause menu again.
			mainControl.gameObject.AddComponent<UIInput>();
			mainControl.towerPanel = Obj("TowerPanel", mainControl.transform).AddComponent<CanvasGroup>();
			mainControl.buttonUpgrade = Btn("Upgrade", mainControl.towerPanel.transform, "");
			mainControl.buttonSell = Btn("Sell", mainControl.towerPanel.transform, "");
			mainControl.buttonEleList.Add(Btn("EleOptionButton1", mainControl.towerPanel.transform, ""));

			UIHUD hud = Obj("HUD", canvas.transform).AddComponent<UIHUD>();
			FillWidgets(hud);
			hud.buttonFastForward = Btn("FastForward", hud.transform);
			hud.buttonPause = Btn("Pause", hud.transform);
			hud.buttonWaveInfo = Btn("WaveInfo", hud.transform);
			hud.buttonWaveDisplay = Btn("Waves", hud.transform);
			hud.buttonTowerInfo = Btn("Towers", hud.transform);

			UIGameMessage message = Obj("GameMessage", canvas.transform).AddComponent<UIGameMessage>();
			for (int i = 0; i < 3; i++) message.labelList.Add(Txt("Message", message.transform));
			message.overlayTemplate = Txt("Overlay", message.transform);

			UIBuildButton build = Obj("BuildMenu", canvas.transform).AddComponent<UIBuildButton>();
			build.buttonList.Add(Btn("BuildButton1", build.transform, ""));
			GameObject cost = Obj("Cost", build.transform);
			Txt("Label", cost.transform);
			build.uiObjCost = new UIObject { rootObj = cost };
			build.selectHightlight = Obj("SelectHighlight", build.transform).GetComponent<RectTransform>();

			UITowerInfo towerInfo = Obj("TowerInfo", canvas.transform).AddComponent<UITowerInfo>();
			for (int i = 0; i < 3; i++) towerInfo.eleSpriteList.Add(Img("Element" + (i + 1), towerInfo.transform));
			FillWidgets(towerInfo);

			UITowerInfoView towerView = Obj("TowerView", canvas.transform).AddComponent<UITowerInfoView>();
			foreach (IElementTower tower in TowerDefinitions.GetTowers()) {
				GameObject cell = Obj(tower.Name, towerView.transform);
				cell.AddComponent<Image>();
				cell.AddComponent<Button>();
				cell.AddComponent<TowerIcon>().Number = tower.Number;
				towerView.TowerIcons.Add(cell.GetComponent<TowerIcon>());
			}
			Btn("CloseTowers", towerView.transform).rootObj.GetComponent<Button>().onClick.AddListener(towerView._Hide);

			UITowerInfoDetailView towerDetail = Obj("TowerDetail", canvas.transform).AddComponent<UITowerInfoDetailView>();
			for (int i = 0; i < 3; i++) towerDetail.EleSpriteList.Add(Img("Element" + (i + 1), towerDetail.transform));
			towerDetail.LevelButtonOne = LevelButton("Level1", towerDetail, 1);
			towerDetail.LevelButtonTwo = LevelButton("Level2", towerDetail, 2);
			towerDetail.LevelButtonThree = LevelButton("Level3", towerDetail, 3);
			towerDetail.LevelButtonFour = LevelButton("Level4", towerDetail, 4);
			towerDetail.starT = Obj("Stars", towerDetail.transform).transform;
			for (int i = 0; i < 3; i++) Img("Star" + (i + 1), towerDetail.starT);
			towerDetail.ButtonOne = Obj("UpgradedFrom1", towerDetail.transform).AddComponent<Button>();
			towerDetail.ButtonOneImage = towerDetail.ButtonOne.gameObject.AddComponent<Image>();
			towerDetail.ButtonTwo = Obj("UpgradedFrom2", towerDetail.transform).AddComponent<Button>();
			towerDetail.ButtonTwoImage = towerDetail.ButtonTwo.gameObject.AddComponent<Image>();
			towerDetail.ButtonThree = Obj("UpgradedFrom3", towerDetail.transform).AddComponent<Button>();
			towerDetail.ButtonThreeImage = towerDetail.ButtonThree.gameObject.AddComponent<Image>();
			FillWidgets(towerDetail);
			towerDetail.BuildText.text = "Requires";
			towerDetail.Upgraded.text = "Upgraded from";
			Btn("CloseTowerDetail", towerDetail.transform).rootObj.GetComponent<Button>().onClick.AddListener(towerDetail._Hide);

			UIWaveInfo waveInfo = Obj("WaveInfoPanel", canvas.transform).AddComponent<UIWaveInfo>();
			waveInfo.buttonClose = Btn("CloseWaveInfo", waveInfo.transform);
			waveInfo.buttonPrev = Btn("PrevWave", waveInfo.transform);
			waveInfo.buttonNext = Btn("NextWave", waveInfo.transform);
			FillWidgets(waveInfo);

			UIWaveDisplay waveDisplay = Obj("WaveDisplay", canvas.transform).AddComponent<UIWaveDisplay>();
			waveDisplay.itemList.Add(Btn("Item1", waveDisplay.transform, ""));
			waveDisplay.buttonClose = Btn("CloseWaves", waveDisplay.transform);
			waveDisplay.buttonLegend = Btn("Legend", waveDisplay.transform);

			UIWaveDisplayLegend legend = Obj("WaveLegend", canvas.transform).AddComponent<UIWaveDisplayLegend>();
			legend.buttonClose = Btn("CloseLegend", legend.transform);
			// The legend names the creep types and the abilities beside their icons, as the grid shows them.
			for (int i = 0; i < 7; i++) Legend(legend, waveInfo.GetWaveType(i), UIMainControl.GetCreepIcon(i));
			for (int i = 1; i < 11; i++) Legend(legend, ((_EleCreepSpecial)i).ToString(), UIMainControl.GetCAbilityIcon(i));

			UIScoreDisplay score = Obj("ScoreDisplay", canvas.transform).AddComponent<UIScoreDisplay>();
			score.labelWave = Txt("WaveCleared", score.transform);
			score.labelBaseScore = Txt("BaseScore", score.transform);
			score.labelBaseBonus = Txt("DifficultyBonus", score.transform);
			score.labelCleanBonus = Txt("CleanBonus", score.transform);
			score.labelSpeedBonus = Txt("SpeedBonus", score.transform);
			score.labelTotalScore = Txt("TotalBonus", score.transform);

			UIPauseMenu pause = Obj("PauseMenu", canvas.transform).AddComponent<UIPauseMenu>();
			pause.baseCanvas = Obj("Base", pause.transform).AddComponent<CanvasGroup>();
			pause.buttonResume = Btn("Resume", pause.baseCanvas.transform);
			pause.buttonRestart = Btn("Restart", pause.baseCanvas.transform);
			pause.buttonMenu = Btn("Menu", pause.baseCanvas.transform);
			pause.buttonMusic = Btn("Music", pause.baseCanvas.transform);
			pause.buttonSFX = Btn("SFX", pause.baseCanvas.transform);
			pause.sliderMusic = Obj("MusicVolume", pause.baseCanvas.transform).AddComponent<Slider>();
			pause.sliderSFX = Obj("SFXVolume", pause.baseCanvas.transform).AddComponent<Slider>();
			pause.popUpCanvas = Obj("PopUp", pause.transform).AddComponent<CanvasGroup>();
			pause.lbPopUpTitle = Txt("PopUpTitle", pause.popUpCanvas.transform);
			pause.lbPopUp = Txt("PopUpText", pause.popUpCanvas.transform);
			pause.buttonConfirmMenu = Btn("Confirm", pause.popUpCanvas.transform);
			pause.buttonCancelMenu = Btn("Cancel", pause.popUpCanvas.transform);

			UIGameOverMenu gameOver = Obj("GameOverMenu", canvas.transform).AddComponent<UIGameOverMenu>();
			gameOver.txtTitle = Txt("Result", gameOver.transform);
			gameOver.lbScore = Txt("YourScore", gameOver.transform);
			gameOver.lbNetworth = Txt("NetworthBonus", gameOver.transform);
			gameOver.lbSpeed = Txt("SpeedMultiplier", gameOver.transform);
			gameOver.lbBossBonus = Txt("BonusWave", gameOver.transform);
			gameOver.lbTotalScore = Txt("TotalScore", gameOver.transform);
			Btn("Continue", gameOver.transform).rootObj.GetComponent<Button>().onClick.AddListener(gameOver.OnContinueButton);
			Btn("PlayAgain", gameOver.transform).rootObj.GetComponent<Button>().onClick.AddListener(gameOver.OnRestartButton);
			Btn("MainMenu", gameOver.transform).rootObj.GetComponent<Button>().onClick.AddListener(gameOver.OnMainMenuButton);

			UIAchievement achievement = Obj("AchievementPopups", canvas.transform).AddComponent<UIAchievement>();
			for (int i = 0; i < 3; i++) {
				GameObject item = Obj("Achievement", achievement.transform);
				Txt("Label", item.transform);
				Img("Icon", item.transform);
				achievement.itemList.Add(new UIObject { rootObj = item });
			}

			UILog log = Obj("Log", canvas.transform).AddComponent<UILog>();
			log.logObject = Obj("LogPanel", log.transform);
			log.contRect = Obj("Content", log.logObject.transform).GetComponent<RectTransform>();
			log.textObj = log.contRect.gameObject;
			log.label = Txt("LogText", log.contRect.transform);
			// The button that opens the log, and the panel's own buttons.
			Btn("ShowLog", log.transform).rootObj.GetComponent<Button>().onClick.AddListener(log.OnLogButton);
			Btn("CloseLog", log.logObject.transform).rootObj.GetComponent<Button>().onClick.AddListener(log.OnCloseButton);
			Btn("ClearLog", log.logObject.transform).rootObj.GetComponent<Button>().onClick.AddListener(log.OnClear);
			Btn("PauseLog", log.logObject.transform).rootObj.GetComponent<Button>().onClick.AddListener(log.OnPauseButton);

			Txt("Version", canvas.transform).gameObject.AddComponent<VersionLabel>();
		}

		// A creep: its body with the sprite child that shows and animates it.
		static GameObject CreepPrefab(string name) {
			GameObject root = Prefab(name);
			root.AddComponent<UnitCreep>();
			GameObject sprite = new GameObject();
			sprite.name = "Sprite";
			sprite.transform.parent = root.transform;
			sprite.AddComponent<SpriteRenderer>();
			sprite.AddComponent<Hover>();
			sprite.AddComponent<CreepSpriteAnimation>();
			return root;
		}

		static void Legend(UIWaveDisplayLegend legend, string name, Sprite icon) {
			Text entry = Txt(name, legend.transform);
			entry.text = name;
			Img("Icon", entry.transform).sprite = icon;
		}

		// A tower level button of the tower details: its label, then its highlight as the second child.
		static Button LevelButton(string name, UITowerInfoDetailView view, int level) {
			GameObject obj = Obj(name, view.transform);
			Txt("Label", obj.transform).text = "Level " + level;
			Img("Highlight", obj.transform);
			Button button = obj.AddComponent<Button>();
			button.onClick.AddListener(() => view.GetTowerLevelData(level));
			return button;
		}


		// ---- the audio manager that each scene holds, and the resources

		public static void BuildAudioManager() {
			GameObject obj = new GameObject();
			obj.name = "AudioManager";
			AudioManager audioManager = obj.AddComponent<AudioManager>();
			foreach (FieldInfo field in typeof(AudioManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (field.FieldType == typeof(AudioClip)) field.SetValue(audioManager, new AudioClip { name = field.Name });
			// The playlist: three tracks of a minute.
			audioManager.musicList = new List<AudioClip>();
			for (int i = 0; i < 3; i++) audioManager.musicList.Add(new AudioClip { name = "Music" + (i + 1), length = 60 });
		}

		// The tutorial of a mode: the hint popups that its control opens on game events, and the
		// pages of the tutorial panel with the button that opens them; closing its last page ends
		// the hints for the games after.
		public static UnityEngine.Object BuildTutorial(string name) {
			GameObject root = Obj(name, null);
			UITutorialControl control = root.AddComponent<UITutorialControl>();
			control.buttonClose = Btn("TutorialClose", root.transform);
			control.buttonClose.rootObj.SetActive(false);

			foreach (FieldInfo field in typeof(UITutorialControl).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (field.FieldType != typeof(UITutorialPopup)) continue;
				GameObject popupObj = Obj(Capitalise(field.Name), root.transform);
				Txt("Tutorial", popupObj.transform).text = "Tutorial: " + Words(field.Name.Replace("Popup", ""));
				field.SetValue(control, popupObj.AddComponent<UITutorialPopup>());
			}
			// The mana hints open the element buttons; the element hints open the build buttons and point at those of the new
			// elements, the level 2 hint at the element's button.
			control.initialManaPopup.triggerFunction = "OpenElementDisplay";
			control.gainFirstManaPopup.triggerFunction = "OpenElementDisplay";
			control.gainSecondManaPopup.triggerFunction = "OpenElementDisplay";
			Pointers(control.gainFirstElementPopup, 1, "OpenBuildButtons");
			Pointers(control.gainSecondElementPopup, 2, "OpenBuildButtons");
			Pointers(control.gainThirdElementPopup, 3, "OpenBuildButtons");
			Pointers(control.gainLevel2ElementPopup, 1, "OpenElementDisplay");

			UITutorial pages = Obj("TutorialPages", root.transform).AddComponent<UITutorial>();
			for (int i = 0; i < 3; i++) pages.pageObjList.Add(Obj("Page" + (i + 1), pages.transform));
			pages.labelPage = Txt("Page", pages.transform);
			pages.buttonPrev = Btn("TutorialPrev", pages.transform);
			pages.buttonNext = Btn("TutorialNext", pages.transform);
			pages.buttonClose = Btn("TutorialDone", pages.transform);
			EngineHost.AddPersistentListener<bool>(Btn("Tutorial", root.transform).rootObj.GetComponent<Button>().onClick, pages.gameObject.SetActive, true);
			return root;
		}

		static void Pointers(UITutorialPopup popup, int count, string trigger) {
			popup.triggerFunction = trigger;
			for (int i = 0; i < count; i++) {
				GameObject pointer = Obj("Pointer" + (i + 1), popup.transform);
				Img("Arrow", pointer.transform).gameObject.AddComponent<TutorialArrow>();
				popup.indicatorList.Add(pointer.transform);
			}
		}


		// ---- objects

		static GameObject Obj(string name, Transform parent) {
			GameObject go = new GameObject();
			go.name = name;
			go.AddComponent<RectTransform>();
			if (parent != null) go.transform.parent = parent;
			return go;
		}

		static GameObject Obj3D(string name) {
			GameObject go = new GameObject();
			go.name = name;
			return go;
		}

		static GameObject Prefab(string name) {
			GameObject go = new GameObject();
			go.name = name;
			go.transform.parent = prefabs.transform;
			return go;
		}

		static Text Txt(string name, Transform parent) { return Obj(name, parent).AddComponent<Text>(); }
		static Image Img(string name, Transform parent) { return Obj(name, parent).AddComponent<Image>(); }

		// A button with its background image, its caption (the button's name unless given) and the
		// second label, icon and highlight that UIButton looks for.
		static UIButton Btn(string name, Transform parent, string caption = null) {
			GameObject go = Obj(name, parent);
			go.AddComponent<Image>();
			go.AddComponent<Button>();
			Txt("Label", go.transform).text = caption ?? name;
			Txt("LabelAlt", go.transform);
			Img("Icon", go.transform);
			Img("Highlight", go.transform);
			return new UIButton { rootObj = go };
		}

		static void Sprites(List<Sprite> list, string name, int count) {
			for (int i = 0; i < count; i++) list.Add(new Sprite { name = name + i });
		}

		// Every unset prefab slot of a manager gets a blank prefab of the field's type; its sprites are blank.
		static void FillPrefabs(Component component) {
			foreach (FieldInfo field in Slots(component)) {
				if (field.FieldType == typeof(GameObject)) field.SetValue(component, Prefab(field.Name));
				else if (field.FieldType == typeof(Transform)) field.SetValue(component, Prefab(field.Name).transform);
				else if (field.FieldType == typeof(ShootObject)) field.SetValue(component, Prefab(field.Name).AddComponent<ShootObject>());
				else if (field.FieldType == typeof(Sprite)) field.SetValue(component, new Sprite { name = field.Name });
			}
		}

		// Every unset widget of a panel gets a blank widget of the field's type under the panel, named after the field.
		static void FillWidgets(Component panel) {
			foreach (FieldInfo field in Slots(panel)) {
				string name = Capitalise(field.Name);
				if (name.StartsWith("Lb") && name.Length > 2) name = name.Substring(2);
				if (field.FieldType == typeof(Text)) field.SetValue(panel, Txt(name, panel.transform));
				else if (field.FieldType == typeof(Image)) field.SetValue(panel, Img(name, panel.transform));
				else if (field.FieldType == typeof(GameObject)) field.SetValue(panel, Obj(name, panel.transform));
				else if (field.FieldType == typeof(RectTransform)) field.SetValue(panel, Obj(name, panel.transform).GetComponent<RectTransform>());
				else if (field.FieldType == typeof(Transform)) field.SetValue(panel, Obj(name, panel.transform).transform);
			}
		}

		// The public fields of a component that the scene sets and that are still empty.
		static IEnumerable<FieldInfo> Slots(Component component) {
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (field.IsDefined(typeof(HideInInspector), false)) continue;
				if (field.GetValue(component) as UnityEngine.Object != null) continue;
				yield return field;
			}
		}

		static string Capitalise(string name) { return char.ToUpperInvariant(name[0]) + name.Substring(1); }

		// "gainFirstMana" reads "gain first mana".
		static string Words(string name) {
			System.Text.StringBuilder words = new System.Text.StringBuilder();
			foreach (char c in name) {
				if (char.IsUpper(c) && words.Length > 0) words.Append(' ');
				words.Append(char.ToLowerInvariant(c));
			}
			return words.ToString();
		}
	}
}
