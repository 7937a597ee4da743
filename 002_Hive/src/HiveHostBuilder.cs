namespace Hive
{
	public interface IHiveHostBuilder
	{
		void Start();
	}

	/// <summary>
	/// Starts the foundation: native side, then started, then launch.
	/// </summary>
	internal class HiveHostBuilder : IHiveHostBuilder
	{
		public void Start()
		{
			var foundation = HiveFoundation.Instance;
			foundation.RunStage1();
			foundation.RunStage2();
			foundation.RunStage3();
		}
	}
}
