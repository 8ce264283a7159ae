/*
 * Adds the game's per-frame visual scripts to bare objects, or watches them on towers and creeps
 * in a classic game, and steps the engine frame by frame. At 60 steps a second, each test checks
 * angles, alphas, sprites, sizes and emission against what the elapsed frames should give. Several
 * tests stop time through Time.timeScale to tell scripts that follow game time from those that run
 * on regardless. The Tower, Creep, OneShot and Taken helpers come from AbilityTests through the
 * using static.
 */
using System.Collections.Generic;
using System.Linq;
using EleTD;
using TDTK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.AbilityTests;

namespace Game.Tests {

	public class FrameScriptTests : GameTest {

		[Theory]
		[InlineData(5f, 175f)]
		[InlineData(2f, 70f)]
		public void RotateYaxisTurnsSpeedTimes35DegreesASecondAboutUp(float speed, float degrees) {
			GameObject go = new GameObject();
			go.AddComponent<RotateYaxis>().speed = speed;

			EngineHost.Run(1f);

			Vector3 angles = go.transform.rotation.eulerAngles;
			Assert.Equal(degrees, angles.y, 1);
			Assert.Equal(0f, angles.x, 3);
			Assert.Equal(0f, angles.z, 3);
		}

		[Fact]
		public void OscImageAlphaStaysBetweenMinAndMaxAndPulsesWhilePaused() {
			GameObject go = new GameObject();
			Image image = go.AddComponent<Image>();
			image.color = new Color(0.2f, 0.4f, 0.6f, 1f);
			OscImageAlpha osc = go.AddComponent<OscImageAlpha>();
			osc.min = 0.2f;
			osc.max = 0.7f;
			// With time stopped the alpha still moves over the 120 frames (two seconds) and
			// reaches both ends. Blue stays at 0.6, so only the alpha changes.
			Time.timeScale = 0f;

			List<float> alphas = new List<float>();
			for (int i = 0; i < 120; i++) {
				EngineHost.Step();
				alphas.Add(image.color.a);
			}

			Assert.All(alphas, a => Assert.InRange(a, 0.2f, 0.7f));
			Assert.InRange(alphas.Min(), 0.2f, 0.22f);
			Assert.InRange(alphas.Max(), 0.68f, 0.7f);
			Assert.Equal(0.6f, image.color.b);
		}

		[Fact]
		public void ATowersSpriteShowsTheQuarterItsTargetIsIn() {
			StartGame(_GameMode.Classic);
			UnitTower tower = Tower(_TowerType.Arrow);
			ELETD_TowerSprite facing = tower.GetComponent<ELETD_TowerSprite>();
			// The four facing sprites must all be set and all different, otherwise the Same checks
			// could not tell the quarters apart.
			Assert.Equal(4, new[] { facing.NE, facing.SE, facing.SW, facing.NW }.Where(s => s != null).Distinct().Count());
			UnitCreep creep = Creep(-4, 0, 1e7f);

			// Each point is 6 units from (-10, 0): +x shows NE, -z shows SE, -x shows SW and +z
			// shows NW, each checked after 0.1 s.
			foreach (var (x, z, sprite) in new[] { (-4, 0, facing.NE), (-10, -6, facing.SE), (-16, 0, facing.SW), (-10, 6, facing.NW) }) {
				creep.thisT.position = new Vector3(x, 0, z);
				EngineHost.Run(0.1f);
				Assert.Same(sprite, tower.spRenderer.sprite);
			}
		}

		[Fact]
		public void ACreepShowsItsBackOrFrontAsItWalksAndFadesOutWhenItDies() {
			StartGame(_GameMode.Classic);
			Sprite front = new Sprite(), back = new Sprite();
			UnitCreep creep = SpawnManager.SpawnCreep(new SubWave { HP = 1e7f, spd = 10, spriteF = front, spriteB = back, spriteScale = 0.3f }, 0);
			SpriteRenderer sprite = creep.spAnim.spRenderer;

			EngineHost.Step(2);
			Assert.Same(back, sprite.sprite);	// walking away along +x
			RunUntil(() => creep.waypointID == 3, 10);
			Assert.Same(front, sprite.sprite);	// coming back along -x
			Assert.True(sprite.enabled && creep.spAnim.hover.enabled);

			Kill(creep);
			// At 0.2 s into its death the sprite is partly faded and its hover is off. By 0.5 s
			// the creep is inactive.
			EngineHost.Run(0.2f);
			Assert.InRange(sprite.color.a, 0.1f, 0.9f);
			Assert.False(creep.spAnim.hover.enabled);
			EngineHost.Run(0.3f);
			Assert.False(creep.gameObject.activeInHierarchy);
		}

		[Fact]
		public void ABuffEffectEmitsWhileItsTowerStandsAndStopsWhenItIsSold() {
			StartGame(_GameMode.Classic);
			Tower(_TowerType.Blacksmith);
			UnitTower water = Tower(_TowerType.Water, 1);
			EngineHost.Run(0.5f);

			// Emission follows the water tower's buff. After Sell the emission stops, but the
			// particle object stays active.
			ParticleSystem particles = Find<BuffEffectTracker>().particleList[0];
			Assert.True(water.blacksmithBuff > 0 && particles.enableEmission);
			water.Sell();
			EngineHost.Step(2);
			Assert.False(particles.enableEmission);
			Assert.True(particles.gameObject.activeInHierarchy);
		}

		[Fact]
		public void AFlameBurnsOnWhereItsCreepDiedForItsFiveSecondsThenGoesBackToThePool() {
			StartGame(_GameMode.Classic);
			UnitTower flame = Tower(_TowerType.Flame);
			UnitCreep creep = Creep(-4, 0, 1e5f), near = Creep(-4, 4, 1e5f);
			OneShot(flame);
			RunUntil(() => creep.flameEffect != null, 1);
			EleFlameDebuffEffect effect = creep.flameEffect;
			Assert.Same(creep.thisT, effect.transform.parent);
			Assert.Equal(75, effect.pSystem.emissionRate);

			Kill(creep);
			// Kill detaches the flame from the creep, so it keeps burning where the creep died.
			// Over 5.1 s the creep 4 units away takes 350, which is 70 for each of the five
			// seconds, and then the effect is inactive.
			Assert.Null(effect.transform.parent);
			EngineHost.Run(5.1f);
			Assert.Equal(5 * 70, Taken(near, flame), 2);
			Assert.False(effect.gameObject.activeInHierarchy);
		}

		[Fact]
		public void TheIceTowersFrostWidensAsItFlies() {
			StartGame(_GameMode.Classic);
			UnitTower ice = Tower(_TowerType.Ice);
			Creep(-4, 0, 1e7f);
			OneShot(ice);
			ParticleSystem frost = Find<EleIceSO>().GetComponent<ParticleSystem>();
			float size = frost.startSize;

			EngineHost.Run(0.2f);

			// The frost starts between 9.3 and 9.5 and after 0.2 s is about 1.86 larger.
			Assert.InRange(size, 9.3f, 9.5f);
			// From 300 to 900 across in two seconds, 64.5 to a world unit.
			Assert.Equal(size + 0.2f * 600 / 64.5f, frost.startSize, 1);
		}

		[Fact]
		public void AHintsArrowBobsWhileTheHintHoldsTheGame() {
			PlayerPrefs.SetInt("EleTutorial", 1);
			StartGame(_GameMode.Classic);
			Do("wait 1", "press TutorialClose", "press EleButton1", "press EleButton1", "wait 2");
			Transform arrow = Find<TutorialArrow>().transform;
			float time = Time.time;

			List<float> heights = new List<float>();
			for (int i = 0; i < 66; i++) {
				EngineHost.Step();
				heights.Add(arrow.localPosition.y);
			}

			// Time.time stays the same over the 66 frames, which shows the hint holds the game,
			// yet the arrow still moves between -0.5 and 0.
			Assert.Equal(time, Time.time);
			Assert.InRange(heights.Min(), -0.5f, -0.49f);
			Assert.InRange(heights.Max(), -0.01f, 0f);
		}

		[Fact]
		public void RotateZaxisTurnsWithTheGameAndRotateParticlesAStepEachFrame() {
			GameObject z = new GameObject(), particles = new GameObject();
			z.AddComponent<RotateZaxis>();
			particles.AddComponent<RotateParticles>();

			EngineHost.Run(0.5f);
			Time.timeScale = 0;
			EngineHost.Step(10);

			// 87.5 degrees in half a second is 175 degrees a second, and the ten frames with time
			// stopped add nothing. RotateParticles turns 1.75 degrees on each of the 30 + 10 = 40
			// frames, 70 in all, whether time runs or not.
			Assert.Equal(87.5f, z.transform.rotation.eulerAngles.z, 1);
			Assert.Equal(40 * 1.75f, particles.transform.rotation.eulerAngles.y, 1);
		}

		[Fact]
		public void AMuzzleFlashBlinksEveryThreeFramesAroundHalfAUnitAhead() {
			GameObject muzzle = new GameObject();
			Renderer flash = muzzle.AddComponent<MeshRenderer>();
			muzzle.AddComponent<Blink_MGMuzzle>();

			List<bool> shown = new List<bool>();
			for (int i = 0; i < 12; i++) {
				EngineHost.Step();
				shown.Add(flash.enabled);
				// The bound is about 0.044 around (0, 0, 0.5), checked on every frame.
				Assert.InRange(Vector3.Distance(muzzle.transform.localPosition, new Vector3(0, 0, 0.5f)), 0, 0.025f * 1.74f);
			}
			// The flash is hidden for three frames, then shown for three.
			Assert.Equal(new[] { false, false, false, true, true, true, false, false, false, true, true, true }, shown);
		}

		[Fact]
		public void ACrossHairPulsesBetween135And165() {
			GameObject obj = new GameObject();
			CrossHairAnimation crossHair = obj.AddComponent<CrossHairAnimation>();
			crossHair.rectT = obj.AddComponent<RectTransform>();

			List<float> sizes = new List<float>();
			for (int i = 0; i < 80; i++) {
				EngineHost.Step();
				sizes.Add(crossHair.rectT.sizeDelta.x);
			}

			// Over the 80 frames the size reaches both ends of its range.
			Assert.InRange(sizes.Min(), 135f, 135.1f);
			Assert.InRange(sizes.Max(), 164.9f, 165f);
		}

		[Fact]
		public void AParticleSystemStopsEmittingAfterTheDelayOfEachEnable() {
			GameObject obj = new GameObject();
			ParticleSystem particles = obj.AddComponent<ParticleSystem>();
			obj.AddComponent<DelayStopParticle>().delay = 0.5f;

			// At 0.45 s the system still emits, and by 0.55 s it has stopped. Turning the object
			// off and on again starts emission anew.
			EngineHost.Run(0.45f);
			Assert.True(particles.enableEmission);
			EngineHost.Run(0.1f);
			Assert.False(particles.enableEmission);

			obj.SetActive(false);
			obj.SetActive(true);
			Assert.True(particles.enableEmission);
		}

		[Fact]
		public void CombineMeshMergesItsChildrensMeshesWhereTheyStandAndHidesThem() {
			GameObject root = new GameObject();
			root.transform.position = new Vector3(5, 0, 0);
			root.AddComponent<CombineMesh>();
			Material material = new Material();
			Renderer[] parts = new Renderer[2];
			for (int i = 0; i < 2; i++) {
				GameObject part = new GameObject();
				part.transform.parent = root.transform;
				part.transform.localPosition = new Vector3(i, 0, 0);
				part.AddComponent<MeshFilter>().mesh = new Mesh();
				parts[i] = part.AddComponent<MeshRenderer>();
				parts[i].material = material;
			}

			EngineHost.Step();

			// The root moves to the origin, while the children keep their world places (5 + 1 =
			// 6). Their renderers are hidden, and the root takes a merged mesh and their shared
			// material.
			Assert.Equal(Vector3.zero, root.transform.position);
			Assert.Equal(new Vector3(6, 0, 0), parts[1].transform.position);
			Assert.All(parts, part => Assert.False(part.enabled));
			Assert.NotNull(root.GetComponent<MeshFilter>().mesh);
			Assert.Same(material, root.GetComponent<Renderer>().material);
		}
	}
}
