/*
 * Keeps the unlock state of IUnlockable items in PlayerPrefs, one integer per item under the key
 * prefix plus the item's Number, where 0 means locked and any other value is the difficulty
 * reached. Saving writes at most one key and then reloads the whole list, and resetting deletes
 * every item's key and then reloads, so callers always get the list back in sync with storage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Achievements
{
    public static class UnlockableArchive
    {
        /// <summary>
        /// A write happens when the key is absent (storing difficulty, or 0 if not unlocked), or
        /// when it exists, isUnlocked is true and the stored value is lower. So the stored value
        /// only rises: with 2 stored, difficulty 3 writes 3 but difficulty 1 writes nothing. A null
        /// or empty key skips the write but still reloads.
        /// </summary>
        public static List<T> SaveUnlockable<T>(int number, int difficulty, string key, bool isUnlocked, List<T> list) where T : IUnlockable
        {
            if (!string.IsNullOrEmpty(key))
            {
                var shouldSave = false;

                if (PlayerPrefs.HasKey(key + number) && isUnlocked)
                {
                    if (PlayerPrefs.GetInt(key + number, 0) < difficulty)
                    {
                        shouldSave = true;
                    }
                }
                else if (!PlayerPrefs.HasKey(key + number))
                {
                    shouldSave = true;
                }


                if (shouldSave)
                {
                    PlayerPrefs.SetInt(key + number, isUnlocked ? difficulty : 0);
                }
            }

            return LoadUnlockables(key, list);
        }

        public static List<T> LoadUnlockables<T>(string key, List<T> list) where T : IUnlockable
        {
            for (int i = 0; i < list.Count; i++)
            {
                try
                {
                    var unlockable = list[i];
                    // A missing key reads as the default 0, so the item is loaded as locked with
                    // Difficulty 0.
                    unlockable.IsUnlocked = (PlayerPrefs.GetInt(key + list[i].Number, 0) == 0) ? false : true;
                    unlockable.Difficulty = PlayerPrefs.GetInt(key + list[i].Number, 0);
                }
                catch (Exception ex)
                {

                }
            }

            return list;
        }

        public static List<T> ResetUnlockables<T>(string key, List<T> list) where T : IUnlockable
        {
            foreach (var item in list)
            {
                try
                {
                    // With the keys gone, the reload below reads 0 for each item and marks it
                    // locked.
                    PlayerPrefs.DeleteKey(key + item.Number);
                }
                catch (Exception ex)
                {

                }
            }
            return LoadUnlockables(key, list);
        }
    }
}
