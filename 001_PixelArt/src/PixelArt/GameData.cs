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

        protected override IStorageFileDefinition GetFileDefinition()
        {
            return new PlatformFileSystemStorageFileDefinition("game_data", typeof(GameData), FileSystemStorageScope.Native, BackupMode.KeepPreviousCopy);
        }
    }
}
