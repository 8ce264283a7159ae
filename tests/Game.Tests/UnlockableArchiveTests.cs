/*
 * Checks the unlockable archive against the prefs file, using a small item type. A saved unlock
 * sets the item's state and difficulty and is written under its key prefix and number. The stored
 * difficulty only rises. A locked save changes nothing already stored. A reset clears one prefix's
 * items while other prefixes stay.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Achievements;
using Xunit;

namespace Game.Tests {

	public class UnlockableArchiveTests : EngineTest {
		/// <summary>
		/// A minimal IUnlockable whose properties the archive sets and reads.
		/// </summary>
		class Item : IUnlockable {
			public int Number { get; set; }
			public int Difficulty { get; set; }
			public bool IsUnlocked { get; set; }
		}

		/// <summary>
		/// Builds one item per number, each locked at difficulty 0.
		/// </summary>
		static List<Item> Items(params int[] numbers) { return numbers.Select(n => new Item { Number = n }).ToList(); }

		[Fact]
		public void SavedUnlockIsWrittenToThePrefsFileAndLoadsBack() {
			List<Item> saved = UnlockableArchive.SaveUnlockable(3, 2, "Ach_", true, Items(3));
			Assert.True(saved[0].IsUnlocked);
			Assert.Equal(2, saved[0].Difficulty);
			// The stored key joins the prefix and the number, here Ach_3.
			Assert.Contains("Ach_3", File.ReadAllText(PrefsFile));

			Item loaded = UnlockableArchive.LoadUnlockables("Ach_", Items(3, 4))[0];
			Assert.True(loaded.IsUnlocked);
			Assert.Equal(2, loaded.Difficulty);
		}

		[Theory]
		[InlineData(2, 1, 2)]
		[InlineData(2, 2, 2)]
		[InlineData(2, 3, 3)]
		public void StoredDifficultyNeverDrops(int first, int second, int stored) {
			UnlockableArchive.SaveUnlockable(1, first, "Ach_", true, Items(1));
			Item item = UnlockableArchive.SaveUnlockable(1, second, "Ach_", true, Items(1))[0];
			Assert.Equal(stored, item.Difficulty);
		}

		[Fact]
		public void LockedSaveRecordsALockOnlyWhereNothingIsStored() {
			// A locked save with nothing stored leaves the item locked at difficulty 0. After an
			// unlock at difficulty 2, a locked save at 3 keeps both the unlock and the 2.
			Item fresh = UnlockableArchive.SaveUnlockable(5, 3, "Tow_", false, Items(5))[0];
			Assert.False(fresh.IsUnlocked);
			Assert.Equal(0, fresh.Difficulty);

			UnlockableArchive.SaveUnlockable(6, 2, "Tow_", true, Items(6));
			Item kept = UnlockableArchive.SaveUnlockable(6, 3, "Tow_", false, Items(6))[0];
			Assert.True(kept.IsUnlocked);
			Assert.Equal(2, kept.Difficulty);
		}

		[Fact]
		public void ResetLocksEveryItemOfTheKeyAndLeavesOtherKeys() {
			UnlockableArchive.SaveUnlockable(1, 2, "Ach_", true, Items(1));
			UnlockableArchive.SaveUnlockable(2, 1, "Ach_", true, Items(2));
			UnlockableArchive.SaveUnlockable(1, 3, "Tow_", true, Items(1));

			List<Item> reset = UnlockableArchive.ResetUnlockables("Ach_", Items(1, 2));
			Assert.All(reset, i => { Assert.False(i.IsUnlocked); Assert.Equal(0, i.Difficulty); });
			Assert.All(UnlockableArchive.LoadUnlockables("Ach_", Items(1, 2)), i => Assert.False(i.IsUnlocked));
			Assert.True(UnlockableArchive.LoadUnlockables("Tow_", Items(1))[0].IsUnlocked);
		}
	}
}
