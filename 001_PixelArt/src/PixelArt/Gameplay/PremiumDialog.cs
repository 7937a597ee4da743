/*
 * Shows the subscription offer dialog and reports what the player chose. For premium accounts,
 * Show returns at once. Otherwise it suppresses cross-promotion while the dialog is open and
 * queues the dialog with a callback that releases the suppression, maps the close result to an
 * analytics choice and forwards it. OnLoaded reads the subscriber type and whether the dialog was
 * opened as a startup dialog, which turns on extra startup analytics hooks, and Start lays out
 * buttons and products. Purchase results close the dialog through ConsumeResult, a completed
 * restore closes it as POSITIVE, and cancel closes it as NEGATIVE.
 */
using InAppProductLib;
using PixelArt;
using Tween;
using UnityEngine;
using Hive;
using Hive.LLSdk;
using Hive.IO.StorageFiles;
using Hive.Market.UI;
using PixelArt.Engine2D;
using System;
using SmartLocalization;
using Help;
using Hive.RectGraphics;
using PixelArt.MainMenu;

namespace PixelArt.Gameplay
{
    public class PremiumDialog : Dialog
    {
        public GameObject FreeRoot;

        public TextLabel Title;

        public TkSprite Icon;

        public Transform CloseButton;

        public Transform RestoreMessage;

        [SerializeField]
        MultiplyLocalized _termsOfUseLocalized;

        public bool FixButtonPositions;
        private Analytics.SubscriberType _subscriberType;
        /// <summary>
        /// True when the dialog was opened under the FirstPremiumDialog or ForcePremiumDialog name.
        /// It gates every startup analytics call.
        /// </summary>
        private bool _startupSubscription = false;

        /// <summary>
        /// Close results that Show's callback maps to analytics. Any other result, such as NEGATIVE
        /// or POSITIVE, is logged as Closed.
        /// </summary>
        public const string FREE_RESULT = "Free";
        public const string SMALL_RESULT = "Small";
        public const string BIG_RESULT = "Big";

        private static string ChangeTermsOfUseText(string text)
        {
            // Fills the {0} placeholder of the localized terms text with a fixed store name. A
            // text without placeholders comes back unchanged.
            return string.Format(text, "Google");
        }

        public static void Show(string scene, Analytics.SubscriberType type, DialogHandler result = null)
        {
            if (StorageFileSingleton<GameData>.Instance.PremiumAccount)
            {
                return;
            }

            // Suppression is held from queueing until the dialog's callback runs, and the callback
            // releases it whatever the result.
            var cps = new Hive.LLSdk.ManualCrossPromoSuppressionStrategy(suppress: true);
            AdvertisingManager.Instance.SuppressCrossPromo(cps);

            var intention = new DialogIntention<AnimationInTransition, AnimationOutTransition>(scene, type, (s, res) =>
            {
                cps.Release();

                switch (res)
                {
                    // The mapping is: FREE_RESULT logs Monthly, SMALL_RESULT logs Weekly and
                    // BIG_RESULT logs Year.
                    case FREE_RESULT:
                        Analytics.VipScreenIsUsed(Analytics.SubscriptionSelect.Monthly);
                        break;
                    case SMALL_RESULT:
                        Analytics.VipScreenIsUsed(Analytics.SubscriptionSelect.Weekly);
                        break;
                    case BIG_RESULT:
                        Analytics.VipScreenIsUsed(Analytics.SubscriptionSelect.Year);
                        break;
                    default:
                        Analytics.VipScreenIsUsed(Analytics.SubscriptionSelect.Closed);
                        break;

                }
                if (result != null)
                    result(s, res);

            }, "CANCELED");

            DialogManager.Instance.QueueDialog(intention);
        }

        protected override void Start()
        {
            base.Start();

            // Hides the free block once the free premium has been used.
            if (StorageFileSingleton<GameData>.Instance.FreePremiumConsumed)
            {
                FreeRoot.SetActive(false);
            }

            Title.Text = AppProfile.Instance.ProductName;
            Icon.SetSprite("pb_title_icon");
            Icon.SetNativeSize();

            // The close button and restore message move down only when FixButtonPositions is set
            // and a banner is showing: by 250 when iPhone.IsIPhoneX, otherwise by 160. For
            // example, with a banner and IsIPhoneX false, both move 160 units down.
            float adjustment = FixButtonPositions && AdvertisingManager.Instance.IsBannerShowing ? iPhone.IsIPhoneX ? 250f : 160f : 0;

            if (adjustment != 0f)
            {
                CloseButton.localPosition += Vector3.down * adjustment;
                RestoreMessage.localPosition += Vector3.down * adjustment;
            }

            // Exactly one of the trial and weekly products is shown, depending on trial
            // availability. Month and year are left as set in the scene.
            _freeProductItem.gameObject.SetActive(SubscriptionMan.TrialSubscriptionAvailable);

            _weekProductItem.gameObject.SetActive(!SubscriptionMan.TrialSubscriptionAvailable);

            // PrepareText is set before UpdateText so the refreshed text already has its
            // placeholder filled.
            _termsOfUseLocalized.PrepareText = ChangeTermsOfUseText;
            _termsOfUseLocalized.UpdateText();
        }

        public ProductItem _freeProductItem;

        public ProductItem _weekProductItem;

        public ProductItem _monthProductItem;

        public ProductItem _yearProductItem;

        public override void OnLoaded(object data)
        {
            base.OnLoaded(data);

            bool isStartupDialogPremium = Intention.Name == nameof(FirstPremiumDialog);
            // Intention names are compared with dialog class names, so opening this dialog under
            // either startup name switches on startup mode.
            _startupSubscription = isStartupDialogPremium || Intention.Name == nameof(ForcePremiumDialog);

            // Unboxes the data directly, so any value other than a boxed SubscriberType, null
            // included, throws.
            _subscriberType = (Analytics.SubscriberType)data;

            if (_startupSubscription)
            {
                // Handlers are added only in startup mode, and only to product items that are
                // assigned. The handlers still check the flag themselves.
                if (_freeProductItem != null)
                {
                    _freeProductItem.OnStartGet += OnBeforePurchasing;
                    _freeProductItem.OnSucceeded += OnPurchaseSucceeded;
                }

                if (_weekProductItem != null)
                {
                    _weekProductItem.OnStartGet += OnBeforePurchasing;
                    _weekProductItem.OnSucceeded += OnPurchaseSucceeded;
                }

                if (_monthProductItem != null)
                {
                    _monthProductItem.OnStartGet += OnBeforePurchasing;
                    _monthProductItem.OnSucceeded += OnPurchaseSucceeded;
                }

                if (_yearProductItem != null)
                {
                    _yearProductItem.OnStartGet += OnBeforePurchasing;
                    _yearProductItem.OnSucceeded += OnPurchaseSucceeded;
                }

                Hive.LLSdk.AnalyticsHelper.StartupSubscriptionDialog.OnShow();
            }

            if (isStartupDialogPremium)
            {
                // For the first startup dialog, the close button stays hidden for 3 s and then
                // grows from zero width to full size over 0.5 s.
                CloseButton.gameObject.SetActive(false);
                CloseButton.transform.localScale = new Vector3(0f, 1f, 1f);

                CloseButton.RunTween(new Tween.Sequence(new Delay(3f), new InvokeAction(() => 
                {
                    CloseButton.gameObject.SetActive(true);
                    // Width is reset to zero on activation so the ScaleTo always grows it from
                    // nothing.
                    CloseButton.transform.localScale = new Vector3(0f, 1f, 1f);
                }), new EaseExponentialOut(new ScaleTo(1, 0.5f, Axes.XY))));
            }
        }

        private void OnBeforePurchasing()
        {
            if (_startupSubscription)
                Hive.LLSdk.AnalyticsHelper.StartupSubscriptionDialog.OnPurchasing();
        }

        private void OnPurchaseSucceeded()
        {
            if (_startupSubscription)
                Hive.LLSdk.AnalyticsHelper.StartupSubscriptionDialog.OnPurchased();
        }

        public void OnFreeConsumeResult(bool succeeded)
        {
            ConsumeResult(succeeded, FREE_RESULT);
        }

        public void OnSmallConsumeResult(bool succeeded)
        {
            ConsumeResult(succeeded, SMALL_RESULT);
        }

        public void OnBigConsumeResult(bool succeeded)
        {
            ConsumeResult(succeeded, BIG_RESULT);
        }

        private void ConsumeResult (bool succeeded, string result)
        {
            // On success, the dialog closes with the result name, which Show maps to analytics. On
            // failure, an error message shows and the dialog stays open.
            if (succeeded)
            {
                Analytics.PurchaseHasCome(_subscriberType);

                Close(result);
            }
            else
            {
                MessageScreen.Show(Messages.CannotConectToStrore, MessageType.Error);
            }
        }

        public void Restore()
        {
            if (_startupSubscription)
            {
                Hive.LLSdk.AnalyticsHelper.StartupSubscriptionDialog.OnRestoringPurchases();
            }

            // Only a completed restore closes the dialog, as POSITIVE. Other outcomes leave it
            // open after the message.
            Restore((bool res) => 
            {
                if (res)
                {
                    if (_startupSubscription)
                    {
                        Hive.LLSdk.AnalyticsHelper.StartupSubscriptionDialog.OnRestoringComplete();
                    }

                    Close("POSITIVE");
                }
            });
        }

        public static void Restore(Action<bool> cb)
        {
            SubscriptionMan.Instance.Restore((PurchasesRestoreStatus res) =>
            {
                // Each status gets its own message. The callback receives true only for Completed,
                // and it may be null.
                if (res == PurchasesRestoreStatus.Completed)
                {
                    MessageScreen.Show(LanguageManager.Instance.GetTextValue("Store.PurchasesRestored"), MessageType.Info);
                }
                else if (res == PurchasesRestoreStatus.NothingToRestore)
                {
                    MessageScreen.Show(LanguageManager.Instance.GetTextValue("Store.NothingToRestore"), MessageType.Info);
                }
                else
                {
                    MessageScreen.Show(LanguageManager.Instance.GetTextValue("Store.PurchasesNotRestored"), MessageType.Error);
                }

                cb?.Invoke(res == PurchasesRestoreStatus.Completed);
            });
        }

        public override void OnBackButtonPressed()
        {
            Cancel();
        }

        public void Cancel()
        {
            if (_startupSubscription)
            {
                Hive.LLSdk.AnalyticsHelper.StartupSubscriptionDialog.OnSkip();
            }

            // NEGATIVE falls into Show's default branch and is logged as Closed.
            Close("NEGATIVE");
        }

        public void OpenAutoRenewableSubscriptionPage()
        {
            // Opens a fixed external page through Application.OpenURL. The two methods below do
            // the same for other pages.
            Application.OpenURL("https://www.veltano.com/auto-renewable-subscription-pixel-builder-android/");
        }

        public void OpenPrivacyPolicy()
        {
            Application.OpenURL("https://www.veltano.com/privacy-policy/");
        }

        public void OpenTermsOfUse()
        {
            Application.OpenURL("https://www.veltano.com/terms-of-use/");
        }
    }
}
