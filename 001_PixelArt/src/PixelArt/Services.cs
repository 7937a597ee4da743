using System;
using Hive;
using PixelArt.Gameplay;
using Tween;
using UnityEngine;
using UnityEngine.Events;

namespace PixelArt
{
    public class SoundManager : Singleton<SoundManager>
    {
        [SerializeField]
        AudioSource _source;

        public void PlaySfx(string path)
        {
            _source.PlayOneShot(Resources.Load<AudioClip>(path));
        }
    }

    public class ScreenRenderer : Singleton<ScreenRenderer>
    {
        public bool CameraAwake { get; private set; }

        /// <summary>
        /// Wakes the camera that renders the screen, so that it draws the change.
        /// </summary>
        public void AwakeCamera()
        {
            CameraAwake = true;
        }
    }

    public class WhiteMask : Singleton<WhiteMask>
    {
        /// <summary>
        /// Covers the screen in white after the delay, then calls onShown.
        /// </summary>
        public void Show(float delay, Action onShown)
        {
            transform.RunTween(new Sequence(new Delay(delay), new InvokeAction(onShown)));
        }
    }

    /// <summary>
    /// Raises OnPressed when tapped.
    /// </summary>
    public class ButtonHandler : MonoBehaviour
    {
        public UnityEvent OnPressed = new UnityEvent();

        public void Tap()
        {
            OnPressed.Invoke();
        }
    }

    public static class UIHelper
    {
        public static void ShowPremiumDialog(Analytics.SubscriberType type)
        {
            PremiumDialog.Show(nameof(PremiumDialog), type);
        }
    }

    public static class LocalNotifications
    {
        public static void RequestPermissions()
        {
            HiveFoundation.Instance.RequestPermission(NativePermission.LocalNotifications, null);
        }
    }
}
