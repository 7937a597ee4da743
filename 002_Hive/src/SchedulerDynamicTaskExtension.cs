/*
 * Queue delegates with loosely typed arguments as dynamic tasks. params gathers trailing arguments
 * into the array for DynamicInvoke, and the returned task allows removal before it fires.
 */
using System;

namespace Hive
{
	public static class SchedulerDynamicTaskExtension
	{
		public static SchedulerTask AddTask(this Scheduler scheduler, Delegate @delegate, params object[] args)
		{
			var task = new SchedulerDynamicTask(@delegate, 0, args);
			scheduler.AddTask(task);
			return task;
		}

		public static SchedulerTask AddDelayedTask(this Scheduler scheduler, Delegate @delegate, float delayTime, params object[] args)
		{
			var task = new SchedulerDynamicTask(@delegate, delayTime, args);
			scheduler.AddTask(task);
			return task;
		}
	}
}
