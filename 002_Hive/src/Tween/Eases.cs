/*
 * Each Ease wraps another tween: it reports that tween's duration, begins it on the same target,
 * and on each step hands it the progress reshaped by Curve. Progress of 1 or more skips the curve
 * and samples exactly 1, because a curve can stop short; for example, EaseExponentialOut gives 1 −
 * 2^−10 ≈ 0.999 at progress 1.
 */
using UnityEngine;

namespace Tween
{
	/// <summary>
	/// Runs a tween along a curve of its progress; the curve always ends on the target.
	/// </summary>
	public abstract class Ease : BaseTween
	{
		private readonly BaseTween _tween;

		protected Ease(BaseTween tween)
		{
			_tween = tween;
		}

		public override float Duration => _tween.Duration;

		internal override void Begin(Component target)
		{
			base.Begin(target);
			_tween.Begin(target);
		}

		protected override void Apply(float progress) => _tween.Sample(progress >= 1 ? 1 : Curve(progress));

		protected abstract float Curve(float progress);
	}

	public class EaseSinIn : Ease
	{
		public EaseSinIn(BaseTween tween) : base(tween)
		{
		}

		protected override float Curve(float progress) => 1 - Mathf.Cos(progress * Mathf.PI / 2);
	}

	public class EaseSinOut : Ease
	{
		public EaseSinOut(BaseTween tween) : base(tween)
		{
		}

		protected override float Curve(float progress) => Mathf.Sin(progress * Mathf.PI / 2);
	}

	public class EaseExponentialIn : Ease
	{
		public EaseExponentialIn(BaseTween tween) : base(tween)
		{
		}

		/// <summary>
		/// At progress 0 the formula gives 2^−10 ≈ 0.001 rather than 0, so 0 is returned directly.
		/// </summary>
		protected override float Curve(float progress) => progress <= 0 ? 0 : Mathf.Pow(2, 10 * (progress - 1));
	}

	public class EaseExponentialOut : Ease
	{
		public EaseExponentialOut(BaseTween tween) : base(tween)
		{
		}

		protected override float Curve(float progress) => 1 - Mathf.Pow(2, -10 * progress);
	}
}
