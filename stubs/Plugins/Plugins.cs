// Stand-ins for third-party Unity plug-ins: 2D Toolkit's sprites (tk2dSprite, tk2dSlicedSprite),
// TouchScript's TransformGesture and SmartLocalization's LanguageManager.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	/// <summary>The sprite shown; the renderer is not stood in for.</summary>
	public string spriteName { get; private set; }

	public void SetSprite(string name) => spriteName = name;

	public void SetNativeSize()
	{
	}
}

public class tk2dSlicedSprite : MonoBehaviour
{
	public Vector2 dimensions;
}

namespace TouchScript.Gestures
{
	public class TransformGesture : MonoBehaviour
	{
		public event EventHandler<EventArgs> Transformed;

		public Vector2 ScreenPosition { get; private set; }

		/// <summary>The host's touch: drags to the screen position.</summary>
		public void Drag(Vector2 screenPosition)
		{
			ScreenPosition = screenPosition;
			Transformed?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace SmartLocalization
{
	/// <summary>Reads the game's string table, Resources/StringTable.json.</summary>
	public class LanguageManager
	{
		static LanguageManager _instance;
		readonly Dictionary<string, string> _texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(Resources.Load<TextAsset>("StringTable").text);

		public static LanguageManager Instance => _instance ?? (_instance = new LanguageManager());

		public string GetTextValue(string key) => _texts.TryGetValue(key, out var text) ? text : null;
	}
}
