/*
 * Uses the same countdown but calls any delegate through DynamicInvoke with a stored argument
 * array. Mismatched arguments throw at call time, and the scheduler logs that and drops the task.
 */
using System;
using UnityEngine;

namespace Hive
{
	public class SchedulerDynamicTask : SchedulerTask
	{
		private readonly Delegate _delegate;
		private readonly object[] _args;
		private float _delayTime;

		public SchedulerDynamicTask(Delegate @delegate, float delayTime, object[] args)
		{
			_delegate = @delegate;
			_args = args;
			_delayTime = delayTime;
		}

		protected internal override bool Invoke()
		{
			_delayTime -= Time.deltaTime;
			if (_delayTime > 0)
			{
				return false;
			}
			_delegate?.DynamicInvoke(_args);
			return true;
		}
	}
}
