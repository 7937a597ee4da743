/*
 * Shows the daily bonus model with its countdown and ways to speed it up. Start picks which
 * buttons are visible from the notification flag, the bonus state and rewarded-video availability.
 * OnLoaded loads the model preview and starts Refresh, which swaps buttons once the remaining time
 * drops under the boost amount and closes the dialog when the time reaches zero. Watching a
 * rewarded video unlocks the boost and returns to the main menu behind a white mask.
 */
using Hive;
using Hive.IO.StorageFiles;
using PixelArt.D3;
using UnityEngine;
using PixelArt;
using SmartLocalization;
using System.Collections;
using PixelArt.MainMenu;

namespace PixelArt
{
    public class TimerDailyBonusDialog : Dialog
    {
        [SerializeField]
        VoxelModelPreview _modelPreview;
        [SerializeField]
        public ButtonHandler _okButton;
        [SerializeField]
        public ButtonHandler _subscribeButton;
        [SerializeField]
        public ButtonHandler _saveTimeButton;
        [SerializeField]
        public ButtonHandler _gotItNowButton;

        public static void Show ()
        {
            var intention = new DialogIntention<AnimationInTransition, AnimationOutTransition>(nameof(TimerDailyBonusDialog), null, null, "CANCELED");
            DialogManager.Instance.QueueDialog(intention);
        }

        protected override void Start()
        {
            base.Start();

            bool playerAcknowledgedLocalNotifications = StorageFileSingleton<GameData>.Instance.DailyLocalNotification;

            // OK and Subscribe are mutually exclusive: OK shows once the player has agreed to
            // notifications, Subscribe shows before that.
            _okButton.gameObject.SetActive(playerAcknowledgedLocalNotifications);
            _okButton.OnPressed.AddListener(Close);

            _subscribeButton.gameObject.SetActive(!playerAcknowledgedLocalNotifications);
            _subscribeButton.OnPressed.AddListener(Subscribe);

            // Both video buttons need an unboosted bonus and an available video. TimeLeftLessBoost
            // picks which one shows, and both run the same handler.
            _saveTimeButton.gameObject.SetActive(!DailyBonus.Boosted && Ads.IsRewardedVideoAvailable && !DailyBonus.TimeLeftLessBoost);
            _saveTimeButton.OnPressed.AddListener(OnClickSaveTime);

            _gotItNowButton.gameObject.SetActive(!DailyBonus.Boosted && Ads.IsRewardedVideoAvailable && DailyBonus.TimeLeftLessBoost);
            _gotItNowButton.OnPressed.AddListener(OnClickSaveTime);
        }

        public override void OnLoaded(object data)
        {
            base.OnLoaded(data);

            _modelPreview.LoadModel(DailyBonus.Id);

            StartCoroutine(Refresh());
        }

        IEnumerator Refresh()
        {
            // Polls once per frame, and the coroutine ends with the dialog object.
            while (!DailyBonus.TimeLeftLessBoost)
                yield return null;

            _saveTimeButton.gameObject.SetActive(false);
            _gotItNowButton.gameObject.SetActive(!DailyBonus.Boosted && Ads.IsRewardedVideoAvailable);

            while (DailyBonus.TimeLeft != System.TimeSpan.Zero)
                yield return null;

            Close();
        }

        private void Subscribe()
        {
            LocalNotifications.RequestPermissions();
            // The flag is set right after the request, regardless of the permission outcome.
            StorageFileSingleton<GameData>.Instance.DailyLocalNotification = true;

            Close();
        }

        void OnClickSaveTime()
        {
            if (Ads.TryShowRewardVideo("ForceTimeDaily", OnShownRewardVideo))
                return;

            MessageScreen.Show(LanguageManager.Instance.GetTextValue("Message.VideoNotAvailable"), MessageType.Error);
        }

        public void OnShownRewardVideo(bool watched)
        {
			// An unwatched video leaves the dialog and its buttons as they are.
			if (!watched)
				return;

			DailyBonus.BoostUnlock ();

            _saveTimeButton.gameObject.SetActive(false);
            _gotItNowButton.gameObject.SetActive (false);

            Singleton<WhiteMask>.Instance.Show(0, () =>
            {
                Close();

                if (MainMenuScreen.Instance != null)
                {
                    MainMenuScreen.Instance.SwitchTo(nameof(MainMenu));
                }
            });
        }
    }
}
