/*
 * Defines dialogs and the intentions that open them: an intention names the dialog's prefab,
 * carries its data, result handler and cancel result, and makes its in and out tweens from two
 * transition types. The dialog manager loads the prefab, sets Intention, calls OnLoaded with the
 * data and runs the in tween; Close hands the result to the manager, which plays the out tween and
 * then calls the handler. The shade tracks whether it covers the screen, so a repeated Show or
 * Hide reports that nothing changed.
 */
using Tween;
using UnityEngine;

namespace Hive
{
	public delegate void DialogHandler(object sender, string result);

	public abstract class Dialog : MonoBehaviour
	{
		public DialogIntention Intention { get; internal set; }

		protected virtual void Start()
		{
		}

		public virtual void OnLoaded(object data)
		{
		}

		public virtual void OnBackButtonPressed()
		{
			// By default the back key closes with the result the intention gives for a cancel.
			Close(Intention.CancelResult);
		}

		public void Close()
		{
			Close(null);
		}

		public void Close(string result)
		{
			DialogManager.Instance.CloseDialog(this, result);
		}
	}

	/// <summary>
	/// What to open: the dialog's prefab name, its data, the handler of its result and the result
	/// of a cancel.
	/// </summary>
	public abstract class DialogIntention
	{
		protected DialogIntention(string name, object data, DialogHandler handler, string cancelResult)
		{
			Name = name;
			Data = data;
			Handler = handler;
			CancelResult = cancelResult;
		}

		public string Name { get; }

		public object Data { get; }

		public DialogHandler Handler { get; }

		public string CancelResult { get; }

		internal abstract BaseTween CreateInTween();

		internal abstract BaseTween CreateOutTween();
	}

	public class DialogIntention<TIn, TOut> : DialogIntention where TIn : DialogTransition, new() where TOut : DialogTransition, new()
	{
		public DialogIntention(string name, object data, DialogHandler handler, string cancelResult) : base(name, data, handler, cancelResult)
		{
		}

		internal override BaseTween CreateInTween() => new TIn().CreateTween();

		internal override BaseTween CreateOutTween() => new TOut().CreateTween();
	}

	public abstract class DialogTransition
	{
		public abstract BaseTween CreateTween();
	}

	public class AnimationInTransition : DialogTransition
	{
		/// <summary>
		/// Snaps to half size in a zero-length step, then grows back to full size over a quarter
		/// second.
		/// </summary>
		public override BaseTween CreateTween() => new Sequence(new ScaleTo(0.5f, 0, Axes.XY), new EaseSinOut(new ScaleTo(1, 0.25f, Axes.XY)));
	}

	public class AnimationOutTransition : DialogTransition
	{
		public override BaseTween CreateTween() => new EaseSinIn(new ScaleTo(0.5f, 0.2f, Axes.XY));
	}

	/// <summary>
	/// What covers the screen behind the dialogs.
	/// </summary>
	public abstract class DialogShade : MonoBehaviour
	{
		public bool Shown { get; private set; }

		/// <returns>False when it is shown already.</returns>
		public virtual bool Show()
		{
			if (Shown)
				return false;
			return Shown = true;
		}

		/// <returns>False when it is hidden already.</returns>
		public virtual bool Hide()
		{
			if (!Shown)
				return false;
			Shown = false;
			return true;
		}
	}
}
