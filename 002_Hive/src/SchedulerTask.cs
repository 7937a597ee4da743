using UnityEngine;

namespace Hive
{
	public abstract class SchedulerTask
	{
		/// <returns>Completed when returned true</returns>
		protected internal abstract bool Invoke();
	}
}
