/*
 * Runs an action once after a delay counted down by Unity frame time. With a delay of zero or less
 * it runs on the first pass.
 */
using System;
using UnityEngine;

namespace Hive
{
	public class SchedulerActionTask : SchedulerTask
	{
		private readonly Action _delegate;
		private float _delayTime;

		public SchedulerActionTask(Action @delegate, float delayTime)
		{
			_delegate = @delegate;
			_delayTime = delayTime;
		}

		protected internal override bool Invoke()
		{
			_delayTime -= Time.deltaTime;
			if (_delayTime > 0)
			{
				return false;
			}
			_delegate?.Invoke();
			return true;
		}
	}
}
