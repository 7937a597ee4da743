/*
 * Tweens change a target over time. A runner calls Begin once, then Sample with a progress from 0
 * to 1, and the first Sample runs OnStart before Apply. TweenGroup turns its own progress into
 * seconds and samples each part that has started and is not yet done, at that part's local
 * progress. Sequence and Union differ only in each part's start time. Delay only takes up time,
 * and InvokeAction runs its action when sampled.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Tween
{
	/// <summary>
	/// A change of its target over Duration seconds, applied at a progress from 0 to 1.
	/// </summary>
	public abstract class BaseTween
	{
		private bool _started;
		internal float Elapsed;

		internal Component Target { get; private set; }

		internal bool Done { get; private set; }

		public abstract float Duration { get; }

		internal virtual void Begin(Component target)
		{
			Target = target;
			_started = Done = false;
			Elapsed = 0;
		}

		/// <summary>
		/// The first call takes the target's state at that moment as the start.
		/// </summary>
		internal void Sample(float progress)
		{
			if (!_started)
			{
				_started = true;
				OnStart();
			}
			Apply(progress);
			// Done is set after Apply, so the final progress is still applied; a group then skips
			// the part.
			Done = progress >= 1;
		}

		protected virtual void OnStart()
		{
		}

		protected abstract void Apply(float progress);

		protected static Vector3 Pick(Vector3 value, Vector3 current, Axes axes)
		{
			// Only x and y are chosen by the flags; z always keeps the current value.
			return new Vector3(axes.HasFlag(Axes.X) ? value.x : current.x, axes.HasFlag(Axes.Y) ? value.y : current.y, current.z);
		}
	}

	[Flags]
	public enum Axes
	{
		X = 1,
		Y = 2,
		XY = X | Y
	}

	public enum ColorChannels
	{
		All
	}

	/// <summary>
	/// Parts that each run from their own start time.
	/// </summary>
	public abstract class TweenGroup : BaseTween
	{
		protected readonly BaseTween[] _parts;

		protected TweenGroup(BaseTween[] parts)
		{
			_parts = parts;
		}

		protected abstract float StartOf(int index);

		internal override void Begin(Component target)
		{
			base.Begin(target);
			foreach (var part in _parts)
			{
				part.Begin(target);
			}
		}

		protected override void Apply(float progress)
		{
			var time = progress * Duration;
			// Start times never fall, so the loop ends at the first part not yet reached. For
			// example, a Sequence of two 0.1-second parts at progress 0.75 has time 0.15: the
			// first part gets 1 and is done, and the second gets 0.5.
			for (var index = 0; index < _parts.Length && time >= StartOf(index); index++)
			{
				var part = _parts[index];
				if (!part.Done)
				{
					// A zero-length part, such as InvokeAction, gets 1 at once rather than a
					// division by zero.
					part.Sample(part.Duration > 0 ? Mathf.Clamp01((time - StartOf(index)) / part.Duration) : 1);
				}
			}
		}
	}

	/// <summary>
	/// Runs its parts in turn.
	/// </summary>
	public class Sequence : TweenGroup
	{
		public Sequence(params BaseTween[] parts) : base(parts)
		{
		}

		public override float Duration => _parts.Sum(part => part.Duration);

		protected override float StartOf(int index) => _parts.Take(index).Sum(part => part.Duration);
	}

	/// <summary>
	/// Runs its parts together.
	/// </summary>
	public class Union : TweenGroup
	{
		public Union(params BaseTween[] parts) : base(parts)
		{
		}

		public override float Duration => _parts.Max(part => part.Duration);

		protected override float StartOf(int index) => 0;
	}

	public class Delay : BaseTween
	{
		private readonly float _duration;

		public Delay(float duration)
		{
			_duration = duration;
		}

		public override float Duration => _duration;

		protected override void Apply(float progress)
		{
		}
	}

	public class InvokeAction : BaseTween
	{
		private readonly Action _action;

		public InvokeAction(Action action)
		{
			_action = action;
		}

		public override float Duration => 0;

		protected override void Apply(float progress)
		{
			_action?.Invoke();
		}
	}
}
