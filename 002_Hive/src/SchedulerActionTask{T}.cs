/*
 * Uses the same countdown as the non-generic action task but calls the delegate with an argument
 * stored at construction. A null delegate still counts as completed.
 */
using System;
using UnityEngine;

namespace Hive
{
	public class SchedulerActionTask<T> : SchedulerTask
	{
		private readonly Action<T> _delegate;
		private readonly T _args;
		private float _delayTime;

		public SchedulerActionTask(Action<T> @delegate, float delayTime, T args)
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
			_delegate?.Invoke(_args);
			return true;
		}
	}
}
