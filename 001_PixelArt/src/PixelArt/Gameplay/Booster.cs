using Hive;
using PixelArt.D3;
using SmartLocalization;
using Tween;
using UnityEngine;

namespace PixelArt.Gameplay
{
    public abstract class Booster : MonoBehaviour
    {
        [SerializeField]
        TextLabel _name;
        [SerializeField]
        TextLabel _count;

        /// <summary>
        /// The booster that the next hit uses, if any.
        /// </summary>
        public static Booster Selected { get; set; }

        public abstract string NameKey { get; }

        protected virtual void Start()
        {
            _name.Text = LanguageManager.Instance.GetTextValue(NameKey);
        }

        public virtual void Add(int count, bool animate)
        {
            if (animate)
                transform.RunTween(new Sequence(new ScaleTo(1.2f, 0.1f, Axes.XY), new ScaleTo(1f, 0.1f, Axes.XY)));
        }

        public abstract void Hit(Vector3Int point, ColoringMap map, IPen pen);

        /// <summary>
        /// A hit that does not take: the booster is deselected and nothing is used.
        /// </summary>
        protected void BrakeHit()
        {
            Selected = null;
        }

        protected void Rebuild(int count)
        {
            _count.Text = count.ToString();
        }
    }

    /// <summary>
    /// The particles are the renderer's; the effect is written to the log.
    /// </summary>
    public class PaintEffect : Singleton<PaintEffect>
    {
        public void Bomb(Vector3 position, Color color)
        {
            Debug.Log("Bomb effect at " + position);
        }
    }

    public class GameplayScreen : Singleton<GameplayScreen>
    {
        public void BoosterIsUsed(Analytics.BoosterType type)
        {
            Analytics.BoosterUsed(type);
        }
    }
}
