using UnityEngine;

namespace PixelArt
{
    public class TextLabel : MonoBehaviour
    {
        /// <summary>
        /// An auto-property: setting it has no other effect.
        /// </summary>
        public string Text { get; set; }
    }
}
