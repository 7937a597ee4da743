/*
 * Each tween records a start value in OnStart, then in Apply interpolates linearly from it towards
 * a fixed end value by the given progress. The value is a position in local or world space, a
 * local scale, or the colour of a RectGraphic target. For example, from (0,0,0) to (10,0,0) at
 * progress 0.25 gives (2.5,0,0). For position and scale, Pick combines the interpolated value, the
 * current value and the tween's Axes, and its result is what gets written back.
 */
using Hive.RectGraphics;
using UnityEngine;

namespace Tween
{
	public class PositionTo : BaseTween
	{
		private readonly Vector3 _to;
		private readonly float _duration;
		private readonly Space _space;
		private readonly Axes _axes;
		private Vector3 _from;

		public PositionTo(Vector3 to, float duration, Space space, Axes axes)
		{
			_to = to;
			_duration = duration;
			_space = space;
			_axes = axes;
		}

		public override float Duration => _duration;

		private Vector3 Position
		{
			// Space.Self reads and writes localPosition; any other space uses the world position.
			get => _space == Space.Self ? Target.transform.localPosition : Target.transform.position;
			set
			{
				if (_space == Space.Self)
					Target.transform.localPosition = value;
				else
					Target.transform.position = value;
			}
		}

		protected override void OnStart() => _from = Position;

		protected override void Apply(float progress) => Position = Pick(Vector3.Lerp(_from, _to, progress), Position, _axes);
	}

	public class ScaleTo : BaseTween
	{
		private readonly Vector3 _to;
		private readonly float _duration;
		private readonly Axes _axes;
		private Vector3 _from;

		public ScaleTo(Vector3 to, float duration, Axes axes)
		{
			_to = to;
			_duration = duration;
			_axes = axes;
		}

		/// <summary>
		/// A single number scales every axis alike, so 2 becomes (2, 2, 2).
		/// </summary>
		public ScaleTo(float to, float duration, Axes axes) : this(Vector3.one * to, duration, axes)
		{
		}

		public override float Duration => _duration;

		protected override void OnStart() => _from = Target.transform.localScale;

		protected override void Apply(float progress) => Target.transform.localScale = Pick(Vector3.Lerp(_from, _to, progress), Target.transform.localScale, _axes);
	}

	/// <summary>
	/// Fades the colour of a RectGraphic.
	/// </summary>
	public class ColorTo : BaseTween
	{
		private readonly Color _to;
		private readonly float _duration;
		private Color _from;

		public ColorTo(Color to, float duration, ColorChannels channels)
		{
			_to = to;
			_duration = duration;
		}

		public override float Duration => _duration;

		/// <summary>
		/// A target that is not a RectGraphic makes this cast throw InvalidCastException.
		/// </summary>
		private RectGraphic Graphic => (RectGraphic)Target;

		protected override void OnStart() => _from = Graphic.Color;

		protected override void Apply(float progress) => Graphic.Color = Color.Lerp(_from, _to, progress);
	}
}
