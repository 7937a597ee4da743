/*
 * Lets a non-segment object reach a segment type, fetching it from the host data on first Data
 * access and caching it per wrapper.
 */
using Hive.IO.StorageFiles;

namespace Hive
{
	internal abstract class HiveHostDataSegmentWrapper<T> where T : HiveHostDataSegment, new()
	{
		private T _dataSegment;

		public T Data
		{
			get
			{
				if (_dataSegment == null)
				{
					_dataSegment = HiveHostData.Instance.GetOrCreateDataSegment<T>();
				}
				return _dataSegment;
			}
		}

		public abstract void ResetToDefault();
	}
}
