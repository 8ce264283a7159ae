using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests {

	// Each test starts from an empty engine and its own PlayerPrefs file.
	public abstract class EngineTest : IDisposable {
		protected readonly string PrefsFile = Path.GetTempFileName();

		protected EngineTest() {
			EngineHost.Reset();
			Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PrefsFile);
		}

		public void Dispose() {
			EngineHost.Reset();
			File.Delete(PrefsFile);
		}
	}
}
