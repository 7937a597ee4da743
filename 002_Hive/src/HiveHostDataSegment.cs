namespace Hive
{
	/// <summary>
	/// One section of the "hive_data" file.
	/// </summary>
	public abstract class HiveHostDataSegment
	{
		public abstract void ResetToDefault();
	}
}
