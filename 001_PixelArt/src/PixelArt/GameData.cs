/*
 * Holds the player's saved state: the base class loads it from the "game_data" file on first use
 * and writes it back whenever the foundation pauses. Only when there is no readable file does
 * ResetToDefault run, giving a new player a daily bonus time one day ahead, in UTC.
 * BoosterBombCount raises OnBoosterBombChanged on every set, even when the count stays the same.
 */
using System;
using System.Collections.Generic;
using Hive.IO.StorageFiles;
using Hive.IO.Storages;
using Hive.IO.Storages.PlatformFileSystem;

namespace PixelArt
{
    /// <summary>
    /// The player's data, kept in the "game_data" file.
    /// </summary>
    public class GameData : StorageFileSingleton<GameData>
    {
        public bool PremiumAccount;

        public bool FreePremiumConsumed;

        public bool DailyLocalNotification;

        public DateTime DailyBonusTime;

        public bool DailyBonusBoosted;

        public HashSet<string> UnlockedItems = new HashSet<string>();

        int _boosterBombCount;

        public event Action<int> OnBoosterBombChanged;

        public int BoosterBombCount
        {
            get => _boosterBombCount;
            set
            {
                _boosterBombCount = value;
                OnBoosterBombChanged?.Invoke(value);
            }
        }

        /// <summary>
        /// A new player's daily bonus comes in a day.
        /// </summary>
        public override void ResetToDefault()
        {
            DailyBonusTime = DateTime.UtcNow.AddDays(1);
        }

        protected override IStorageFileDefinition GetFileDefinition()
        {
            // Before each save the old file is copied aside, so that a load can fall back on that
            // copy.
            return new PlatformFileSystemStorageFileDefinition("game_data", typeof(GameData), FileSystemStorageScope.Native, BackupMode.KeepPreviousCopy);
        }
    }
}
