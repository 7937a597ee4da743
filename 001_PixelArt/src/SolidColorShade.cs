/*
 * Fades a colored shade in and out for dialogs, with a 0.4 s exponential ease each way.
 */
using UnityEngine;
using Tween;
using Hive;
using Hive.RectGraphics;

[AddComponentMenu("Belvania/Dialogs/Solid Color Shade")]
public class SolidColorShade : DialogShade
{
    const float TRANSITION_TIME = 0.4f;

    public RectGraphic Shade;

    public Color ActiveColor;

    private Color _activeColor;
    private Color _hidedColor;

    private BaseTween _transition = null;

    void Awake()
    {
        // The hidden color is ActiveColor with alpha 0, so the fades change only opacity.
        _hidedColor = _activeColor = ActiveColor;
        _hidedColor.a = 0;
        Shade.Color = _hidedColor;
    }

    public override bool Show()
    {
        if (!base.Show()) return false;

        // A running fade is stopped first so show and hide never tween against each other. Each
        // fade then starts from the opposite end color.
        if (_transition != null)
            Shade.StopTween(_transition);

        Shade.Color = _hidedColor;
        Shade.gameObject.SetActive(true);

        _transition = new EaseExponentialIn(new ColorTo(_activeColor, TRANSITION_TIME, ColorChannels.All));
        Shade.RunTween(_transition);

        return true;
    }

    public override bool Hide()
    {
        if (!base.Hide()) return false;

        if (_transition != null)
            Shade.StopTween(_transition);

        Shade.Color = _activeColor;
        // The object is deactivated only after the fade-out finishes.
        _transition = new Sequence(
            new EaseExponentialIn(new ColorTo(_hidedColor, TRANSITION_TIME, ColorChannels.All)),
            new InvokeAction(() =>
            {
                Shade.gameObject.SetActive(false);
            }));

        Shade.RunTween(_transition);

        return true;
    }
}
