using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Hive.IO.Storages
{
	public interface IStorageFileDefinition
	{
		/// <returns>The stored object, or null when there is none that can be read.</returns>
		object Load();

		void Save(object value);
	}

	public enum FileSystemStorageScope
	{
		/// <summary>The foundation's internal storage.</summary>
		Native
	}

	public enum BackupMode
	{
		/// <summary>A save keeps the previous file as a copy, which a load falls back on.</summary>
		KeepPreviousCopy
	}
}

namespace Hive.IO.Storages.PlatformFileSystem
{
	/// <summary>
	/// A JSON file of the given type in the device's file system.
	/// </summary>
	public class PlatformFileSystemStorageFileDefinition : IStorageFileDefinition
	{
		private readonly string _name;
		private readonly Type _type;

		public PlatformFileSystemStorageFileDefinition(string name, Type type, FileSystemStorageScope scope, BackupMode backupMode)
		{
			_name = name;
			_type = type;
			BackupMode = backupMode;
		}

		public BackupMode BackupMode { get; }

		/// <summary>
		/// In the Native scope, the only one there is: the foundation's internal storage.
		/// </summary>
		private string FilePath => Path.Combine(HiveFoundation.Instance.InternalStoragePath, _name);

		private string CopyPath => FilePath + ".previous";

		public object Load()
		{
			foreach (var path in BackupMode == BackupMode.KeepPreviousCopy ? new[] { FilePath, CopyPath } : new[] { FilePath })
			{
				try
				{
					var value = File.Exists(path) ? JsonConvert.DeserializeObject(File.ReadAllText(path), _type) : null;
					if (value != null)
					{
						return value;
					}
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			return null;
		}

		public void Save(object value)
		{
			if (BackupMode == BackupMode.KeepPreviousCopy && File.Exists(FilePath))
			{
				File.Copy(FilePath, CopyPath, true);
			}
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(value));
		}
	}
}
