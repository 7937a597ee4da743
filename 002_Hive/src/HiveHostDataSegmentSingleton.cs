/*
 * Gives each segment type one lazily cached shared instance, taken from or created in the host
 * data file on first access.
 */
using Hive.IO.StorageFiles;

namespace Hive
{
	internal abstract class HiveHostDataSegmentSingleton<T> : HiveHostDataSegment where T : HiveHostDataSegmentSingleton<T>, new()
	{
		private static T _instance = null;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = HiveHostData.Instance.GetOrCreateDataSegment<T>();
				}
				return _instance;
			}
		}
	}
}
