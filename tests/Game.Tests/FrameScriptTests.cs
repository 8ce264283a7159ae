using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests {

	public class FrameScriptTests : EngineTest {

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
	}
}
