/*
 * Plays a short announcement banner that slides in from the left, squashes and settles, holds,
 * then slides out to the right, showing a randomly chosen localized line. Only one instance is
 * kept: Create builds it on first use, and later calls replay it on alternate calls only.
 */
using Help;
using SmartLocalization;
using Tween;
using UnityEngine;

namespace PixelArt
{
    public class Anoncer : MonoBehaviour
    {
        /// <summary>
        /// Off-screen distance: the banner starts at x = -2160 and leaves at x = +2160, while y and
        /// z stay fixed.
        /// </summary>
        static Vector3 _path = new Vector3(2160f, 0, -1f);

        [SerializeField]
        TextLabel _label;

        void Start()
        {
            // Stopping first lets a replay cut into a running sequence instead of stacking a
            // second one.
            transform.StopAllTweens();
            transform.localPosition = new Vector3(-_path.x, _path.y, _path.z);

            // Timing: 0.5 s in, 0.15 s overshoot return with squash, 0.15 s scale back, 1.2 s hold
            // and 0.5 s out, 2.5 s in all.
            transform.RunTween(new Sequence(new EaseSinIn(new PositionTo(new Vector3(10f, _path.y, _path.z), 0.5f, Space.Self, Axes.XY)),
            new EaseSinIn(new Union(
                    new PositionTo(new Vector3(0, _path.y, _path.z), 0.15f, Space.Self, Axes.XY),
                    new ScaleTo(new Vector3(0.95f, 1.05f, 1f), 0.15f, Axes.XY))),
            new EaseSinIn(new Union(
                    new PositionTo(new Vector3(0, _path.y, _path.z), 0.15f, Space.Self, Axes.XY),
                    new ScaleTo(Vector3.one, 0.15f, Axes.XY))),
            new Delay(1.2f),
                new EaseSinOut(new PositionTo(new Vector3(_path.x, _path.y, _path.z), 0.5f, Space.Self, Axes.XY))
            ));

            _label.Text = LanguageManager.Instance.GetTextValue(string.Format("Anoncers.{0}", global::Help.Random.Next(0, 6)));
        }

        static Anoncer _instance;

        public static Anoncer Create(Transform parent)
        {
            if (_instance)
            {
                // Trace: call 1 instantiates and sets the counter to 1. Call 2 sees 1 and skips.
                // Call 3 sees 2 and replays, so replays fall on calls 3, 5, 7 and so on.
                if (_instance._callCounter % 2 == 0)
                {
                    _instance.Start();
                }
            }
            else
            {
                _instance = Instantiate(Resources.Load<Anoncer>("Prefabs/Gameplay/UI/Anoncer"), parent);
            }
            _instance._callCounter++;
            return _instance;
        }

        int _callCounter = 0;
    }
}
