/*
 * Wrap an action in a one-shot task, queue it, and return the task so the caller can cancel it
 * with RemoveTask before it fires. The non-delayed variants pass zero, so the action runs on the
 * scheduler's next pass. The generic variants store one argument when the task is queued.
 */
using System;

namespace Hive
{
	public static class SchedulerActionTaskExtension
	{
		public static SchedulerTask AddActionTask(this Scheduler scheduler, Action @delegate)
		{
			SchedulerTask task = new SchedulerActionTask(@delegate, 0);
			scheduler.AddTask(task);
			return task;
		}

		public static SchedulerTask AddActionDelayedTask(this Scheduler scheduler, Action @delegate, float delayTime)
		{
			SchedulerTask task = new SchedulerActionTask(@delegate, delayTime);
			scheduler.AddTask(task);
			return task;
		}

		public static SchedulerTask AddActionTask<T>(this Scheduler scheduler, Action<T> @delegate, T args)
		{
			SchedulerTask task = new SchedulerActionTask<T>(@delegate, 0, args);
			scheduler.AddTask(task);
			return task;
		}

		public static SchedulerTask AddActionDelayedTask<T>(this Scheduler scheduler, Action<T> @delegate, float delayTime, T args)
		{
			SchedulerTask task = new SchedulerActionTask<T>(@delegate, delayTime, args);
			scheduler.AddTask(task);
			return task;
		}
	}
}
