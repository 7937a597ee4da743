using UnityEngine;

namespace Hive.RectGraphics
{
	/// <summary>
	/// A rectangle of one colour.
	/// </summary>
	public class RectGraphic : MonoBehaviour
	{
		public Color Color;
	}
}
