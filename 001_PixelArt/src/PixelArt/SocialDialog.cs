/*
 * Shows a dialog that sends the player to an external social page and then closes itself. The URL
 * list arrives as dialog data. The social button opens the first URL, or a promo placement when
 * there is none, and closes POSITIVE after a short wait; the close button closes NEGATIVE.
 */
using Hive;
using System.Collections;
using UnityEngine;
using PixelArt;
using SmartLocalization;
using Help;

namespace PixelArt
{
    public class SocialDialog : Dialog
    {
        [SerializeField]
        global::Button _closeButton;
        [SerializeField]
        global::Button _socialButton;

        string[] _urls;

        public static void Show(string[] urls, DialogHandler result = null)
        {
            DialogIntention<AnimationInTransition, AnimationOutTransition> intention =
            new DialogIntention<AnimationInTransition, AnimationOutTransition>(nameof(SocialDialog), urls, result, "CANCELED");
            DialogManager.Instance.QueueDialog(intention);
        }

        protected override void Start()
        {
            base.Start();

            _closeButton.OnPressed += (sender, args) => Close("NEGATIVE");
            _socialButton.OnPressed += (sender, args) => OpenURLAndClose();
        }

        public override void OnLoaded(object data)
        {
            base.OnLoaded(data);
            // A value that is not a string array leaves _urls null, which falls back to the promo
            // placement.
            _urls = data as string[];
        }

        private void OpenURLAndClose()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // Without a connection nothing is opened, and the dialog closes NEGATIVE from the
                // message's callback.
                MessageScreen.Show(LanguageManager.Instance.GetTextValue("Common.NoInternetConnection"), MessageType.Error, () => Close("NEGATIVE"));
                return;
            }

            if (_urls != null && _urls.Length > 0)
                Application.OpenURL(_urls[0]);
            else
                LLPromoFetchManager.OpenUrlForPlacement("periodical_show");
            // Closes POSITIVE after 2 s behind a wait screen, whatever happened outside the app.
            StartCoroutine(FakeConfirm());
        }

        IEnumerator FakeConfirm()
        {
            WaitScreen.Show();
            yield return new WaitForSeconds(2.0f);
            WaitScreen.Hide();
            Close("POSITIVE");
        }
    }
}
