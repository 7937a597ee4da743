/*
 * Tests of the foundation's scheduler through frames of the PlayerLoop stub. Tasks of several
 * kinds are added, some are removed, and frames are run. The tests then check which tasks ran and
 * in what order, that each immediate task ran only once, that a throwing task is logged without
 * stopping the others, and how changes made during a pass take effect.
 */
using System;
using System.Collections.Generic;
using Hive;
using UnityEngine;
using Xunit;

public class SchedulerTests
{
	[Fact]
	public void FoundationRunsEveryKindOfTaskEachFrame()
	{
		var scheduler = Host.Start().Scheduler;
		var runs = new List<string>();
		scheduler.AddActionTask(() => runs.Add("action"));
		scheduler.AddActionDelayedTask(() => runs.Add("delayed"), 0.5f);
		scheduler.AddActionTask(s => runs.Add(s), "argument");
		// The delegate is called with the extra arguments, so 2 + 3 gives "dynamic 5".
		scheduler.AddTask(new Action<int, int>((a, b) => runs.Add("dynamic " + (a + b))), 2, 3);
		// The exception only reaches the log; the other tasks still run in the same frame.
		scheduler.AddTask(new Action(() => throw new InvalidOperationException("broken task")));
		var cancelled = scheduler.AddActionDelayedTask(() => runs.Add("cancelled"), 0.3f);
		scheduler.RemoveTask(cancelled);

		PlayerLoop.Frame(0.2f);
		Assert.Equal(new[] { "action", "argument", "dynamic 5" }, runs);
		Assert.Contains("broken task", Host.Log.ToString());
		PlayerLoop.Frame(0.2f);
		PlayerLoop.Frame(0.2f);
		PlayerLoop.Frame(0.2f);
		// The delayed task runs only once 0.5 seconds have passed, and immediate tasks are not
		// repeated on later frames. The removed task never runs.
		Assert.Equal(new[] { "action", "argument", "dynamic 5", "delayed" }, runs);
	}

	[Fact]
	public void TasksRemovedOrAddedDuringAPassKeepTheRestOfThePass()
	{
		var scheduler = Host.Start().Scheduler;
		var runs = new List<string>();
		SchedulerTask first = null, last = null;
		first = scheduler.AddActionDelayedTask(() => runs.Add("first"), 1f);
		scheduler.AddActionTask(() =>
		{
			runs.Add("second");
			scheduler.RemoveTask(first);
			scheduler.RemoveTask(last);
			scheduler.AddActionTask(() => runs.Add("added"));
		});
		scheduler.AddActionTask(() => runs.Add("third"));
		last = scheduler.AddActionTask(() => runs.Add("removed"));

		PlayerLoop.Frame(0.1f);
		// Removing a task during a pass skips it if it has not run yet, while "third" still runs.
		// A task added during the pass waits for the next frame, and the removed delayed task
		// never runs.
		Assert.Equal(new[] { "second", "third" }, runs);
		PlayerLoop.Frame(2f);
		Assert.Equal(new[] { "second", "third", "added" }, runs);
	}
}
