using System;
using SmartLocalization;
using UnityEngine;

namespace PixelArt
{
    /// <summary>
    /// A label showing the text of its key, passed through PrepareText when that is set.
    /// </summary>
    public class MultiplyLocalized : TextLabel
    {
        public string Key;

        public Func<string, string> PrepareText;

        public void UpdateText()
        {
            var text = LanguageManager.Instance.GetTextValue(Key);
            Text = PrepareText != null ? PrepareText(text) : text;
        }
    }

    public enum MessageType
    {
        Info,
        Error
    }

    /// <summary>
    /// A message over everything; its button closes it and calls the callback.
    /// </summary>
    public class MessageScreen : MonoBehaviour
    {
        [SerializeField]
        TextLabel _text;
        [SerializeField]
        global::Button _button;

        public MessageType Type { get; private set; }

        public string Text => _text.Text;

        public static void Show(string text, MessageType type, Action callback = null)
        {
            var screen = Instantiate(Resources.Load<MessageScreen>("MessageScreen"));
            screen._text.Text = text;
            screen.Type = type;
            screen._button.OnPressed += (sender, args) =>
            {
                Destroy(screen.gameObject);
                callback?.Invoke();
            };
        }
    }

    /// <summary>
    /// Covers the screen while the game waits.
    /// </summary>
    public class WaitScreen : MonoBehaviour
    {
        static WaitScreen _instance;

        public static void Show()
        {
            if (!_instance)
                _instance = Instantiate(Resources.Load<WaitScreen>("WaitScreen"));
        }

        public static void Hide()
        {
            if (_instance)
                Destroy(_instance.gameObject);
        }
    }

    public static class Messages
    {
        public static string CannotConectToStrore => LanguageManager.Instance.GetTextValue("Store.CannotConnect");
    }

    public static class iPhone
    {
        /// <summary>
        /// This is the Android build.
        /// </summary>
        public static bool IsIPhoneX => false;
    }
}

/// <summary>
/// Raises OnPressed when tapped.
/// </summary>
public class Button : MonoBehaviour
{
    public event EventHandler OnPressed;

    public void Tap()
    {
        OnPressed?.Invoke(this, EventArgs.Empty);
    }
}
