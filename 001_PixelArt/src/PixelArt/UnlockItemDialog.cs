/*
 * Offers to unlock a locked coloring item, shown as a model preview with a material loaded from
 * Materials/Black. The item id and its lock mark arrive together as InData. Watching a rewarded
 * video marks the item unlocked, hides the mark and closes POSITIVE. The premium button opens the
 * premium dialog, and the close button closes with the default result.
 */
using Hive;
using PixelArt.Engine2D;
using PixelArt.D3;
using UnityEngine;
using PixelArt;

namespace PixelArt
{
    public class UnlockItemDialog : Dialog
    {
        [SerializeField]
        ButtonHandler _buttonClose;
        [SerializeField]
        ButtonHandler _buttonShowVideo;
        [SerializeField]
        ButtonHandler _buttonPremium;
        [SerializeField]
        VoxelModelPreview _modelPreview;

        private InData _data;

        /// <summary>
        /// Carries both values through the dialog's single data object. OnLoaded unboxes it
        /// directly, so any other data throws.
        /// </summary>
        struct InData
        {
            public string Id;
            public GameObject Mark;
        }

        public static void Show(string id, GameObject mark, DialogHandler result = null)
        {
            DialogIntention<AnimationInTransition, AnimationOutTransition> intention =
            new DialogIntention<AnimationInTransition, AnimationOutTransition>(nameof(UnlockItemDialog), new InData { Id = id, Mark = mark }, result, "CANCELED");
            DialogManager.Instance.QueueDialog(intention);
        }

        public override void OnLoaded(object data)
        {
            base.OnLoaded(data);

            _data = (InData)data;

            _modelPreview.Material           = Resources.Load<Material>("Materials/Black");
            _modelPreview.LoadModel(_data.Id);

            // Listeners are added in OnLoaded. The video button stays hidden if no video is
            // available at load time.
            _buttonShowVideo.OnPressed.AddListener(OnClickVideo);   
            _buttonShowVideo.gameObject.SetActive(Ads.IsRewardedVideoAvailable);
            _buttonPremium.OnPressed.AddListener(OnClickPremium);   
            _buttonClose.OnPressed.AddListener(Close);
        }

        void OnClickVideo()
        {
            if (Ads.TryShowRewardVideo("UnlockByVideo", OnShownRewardVideo))
                return;

            MessageScreen.Show(SmartLocalization.LanguageManager.Instance.GetTextValue("Message.VideoNotAvailable"), MessageType.Error);
        }

        public void OnShownRewardVideo(bool watched)
        {
            if (!watched)
            {
                // A skipped video closes the dialog without unlocking.
                Close();
                return;
            }

            ListColoring.GetById(_data.Id).Data.Unlocked = true;
            _data.Mark.SetActive(false);
            //disable mark
            Singleton<ScreenRenderer>.Instance.AwakeCamera();
            Close("POSITIVE");
        }

        void OnClickPremium()
		{
			UIHelper.ShowPremiumDialog (Analytics.SubscriberType.Standart);
			Close ();
		}
    }
}
