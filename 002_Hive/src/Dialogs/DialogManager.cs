using System.Collections.Generic;
using Tween;
using UnityEngine;

namespace Hive
{
	/// <summary>
	/// Shows the queued dialogs one at a time over the shade; the back key goes to the open one.
	/// </summary>
	public class DialogManager : Singleton<DialogManager>
	{
		public DialogShade Shade;

		private readonly Queue<DialogIntention> _queue = new Queue<DialogIntention>();
		private Dialog _current;
		private bool _closing;

		public void QueueDialog(DialogIntention intention)
		{
			_queue.Enqueue(intention);
			if (_current == null)
			{
				ShowNext();
			}
		}

		private void ShowNext()
		{
			if (_queue.Count == 0)
			{
				Shade.Hide();
				return;
			}
			var intention = _queue.Dequeue();
			_current = Instantiate(Resources.Load<Dialog>(intention.Name), transform);
			_current.Intention = intention;
			_current.OnLoaded(intention.Data);
			Shade.Show();
			_current.transform.RunTween(intention.CreateInTween());
		}

		/// <summary>
		/// Plays the out-transition, destroys the dialog, hands its result on, then opens the next.
		/// </summary>
		internal void CloseDialog(Dialog dialog, string result)
		{
			if (dialog != _current || _closing)
			{
				return;
			}
			_closing = true;
			dialog.transform.RunTween(new Sequence(dialog.Intention.CreateOutTween(), new InvokeAction(() =>
			{
				Destroy(dialog.gameObject);
				_closing = false;
				dialog.Intention.Handler?.Invoke(dialog, result);
				if (_current == null)
				{
					ShowNext();
				}
			})));
		}

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && _current != null && !_closing)
			{
				_current.OnBackButtonPressed();
			}
		}
	}
}
