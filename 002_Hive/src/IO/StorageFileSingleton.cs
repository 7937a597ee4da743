using Hive.IO.Storages;

namespace Hive.IO.StorageFiles
{
	/// <summary>
	/// Data kept in one file: loaded on first use (or made anew and reset to its defaults when
	/// there is none), and saved whenever the foundation pauses, which it also does on quit.
	/// </summary>
	public abstract class StorageFileSingleton<T> where T : StorageFileSingleton<T>, new()
	{
		private static T _instance = null;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new T().GetFileDefinition().Load() as T;
					if (_instance == null)
					{
						_instance = new T();
						_instance.ResetToDefault();
					}
					HiveFoundation.Instance.Pause += _instance.Save;
				}
				return _instance;
			}
		}

		private void Save()
		{
			GetFileDefinition().Save(this);
		}

		protected abstract IStorageFileDefinition GetFileDefinition();

		public virtual void ResetToDefault()
		{
		}
	}
}
