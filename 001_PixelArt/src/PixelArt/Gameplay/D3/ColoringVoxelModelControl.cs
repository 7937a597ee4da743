/*
 * Keeps the static Voxel.ShaderScaleKoef in step with the zoom of the BaseColoringScroll on the
 * same object: after one frame it applies the current scale, then reapplies it on every
 * ScaleChanged event until destroyed.
 */
using System.Collections;
using PixelArt.D3;
using UnityEngine;


namespace PixelArt.Gameplay.D3
{
    /// <summary>
    /// Определяет размер пикселей
    /// </summary>
    public class ColoringVoxelModelControl : MonoBehaviour
    {

        private BaseColoringScroll _scroll;


        public void Start()
        {
            StartCoroutine(InitCoroutine());
        }


        private IEnumerator InitCoroutine()
        {
            yield return null;

            _scroll = GetComponent<BaseColoringScroll>();
            ScaleChanged(_scroll.ContentScaleValue);
            _scroll.ScaleChanged += ScaleChanged;

        }


        private void ScaleChanged(float value)
        {
            var scrollScale = _scroll.ScaleRange;
            // Maps the scale linearly onto its range, e.g. range (1, 5) and value 3 give 0.5.
            var shaderScale = (value - scrollScale.x)/(scrollScale.y - scrollScale.x);

            Voxel.ShaderScaleKoef = shaderScale;
        }


        private void OnDestroy()
        {
            // _scroll is still null if the object is destroyed before the coroutine resumes.
            if (_scroll != null)
            {
                _scroll.ScaleChanged -= ScaleChanged;
            }
        }
    }
}
