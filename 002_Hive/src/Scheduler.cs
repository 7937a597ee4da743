/*
 * Runs queued tasks on each ProcessScheduledTasks call, removing those that report completion or
 * throw. The list allows removal while it is being walked. Tasks added during a pass wait for the
 * next pass, because the end index is fixed when enumeration begins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hive
{
	public class Scheduler
	{
		internal class MutableList<T> : List<T>
		{
			private int _currentIndex = -1;
			private int _lastIndex = -1;

			public MutableList() : base()
			{

			}

			public int CurrentIndex => _currentIndex;

			public void BeginEnum()
			{
				_currentIndex = -1;
				// Freezes the end at the current count; e.g. with 3 tasks queued, a task added
				// mid-pass sits at index 3 and is skipped until the next pass.
				_lastIndex = Count;
			}

			public bool NextItem(out T item)
			{
				if (++_currentIndex >= _lastIndex)
				{
					item = default(T);
					return false;
				}
				item = base[_currentIndex];
				return true;
			}

			public void EndEnum()
			{
				_currentIndex = -1;
				_lastIndex = -1;
			}

			public new void Remove(T item)
			{
				int index = IndexOf(item);
				if (index < 0)
					return;
				RemoveAt(index);
			}

			/// <summary>
			/// Example: with [A,B,C] and current index 1 (B), removing B gives current 0 and end 2,
			/// so the next call visits C at index 1. Removing C instead only lowers the end to 2.
			/// </summary>
			public new void RemoveAt(int index)
			{
				base.RemoveAt(index);
				// Keep the enumeration position when an already visited item is removed
				if (index <= _currentIndex)
				{
					_currentIndex--;
					_lastIndex--;
				}
				else if (index < _lastIndex)
				{
					_lastIndex--;
				}
			}

			public new void Clear()
			{
				_currentIndex = -1;
				_lastIndex = -1;
				base.Clear();
			}
		}

		private MutableList<SchedulerTask> _scheduledTasks = new MutableList<SchedulerTask>();

		public Scheduler()
		{
		}

		internal void ProcessScheduledTasks()
		{
			if (_scheduledTasks.Count == 0)
				return;

			SchedulerTask task = null;
			_scheduledTasks.BeginEnum();
			while (_scheduledTasks.NextItem(out task))
			{
				bool isCompleted = false;
				try
				{
					isCompleted = task.Invoke();
				}
				catch (Exception e)
				{
					// A task that throws counts as completed and is removed, so it never runs
					// again.
					isCompleted = true;
					Debug.LogException(e);
				}
				if (isCompleted)
					_scheduledTasks.Remove(task);
			}
			_scheduledTasks.EndEnum();
		}

		public void AddTask(SchedulerTask task)
		{
			_scheduledTasks.Add(task);
		}

		public void RemoveTask(SchedulerTask task)
		{
			_scheduledTasks.Remove(task);
		}
	}
}
