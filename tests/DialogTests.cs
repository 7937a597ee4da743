/*
 * Tests of dialogs on top of the host: queuing with a fading shade, the premium offers with their
 * analytics and store replies, and the social prompt. Dialogs are shown through static Show calls.
 * Frames are advanced with PlayerLoop so that dialogs open, fade and close, and results reach the
 * callbacks as strings such as POSITIVE, NEGATIVE and CANCELED. Host.Log is searched for the
 * analytics, URL and sound lines the code writes.
 */
using System;
using System.Collections.Generic;
using Hive;
using Hive.IO.StorageFiles;
using Hive.LLSdk;
using InAppProductLib;
using PixelArt;
using PixelArt.Gameplay;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class DialogTests
{
	static GameData Data => StorageFileSingleton<GameData>.Instance;

	[Fact]
	public void QueuedDialogsOpenInTurnOverTheShade()
	{
		Host.StartGame();
		var results = new List<string>();
		// The second Show waits until the first dialog has closed.
		SocialDialog.Show(new[] { "first" }, (sender, result) => results.Add("first " + result));
		SocialDialog.Show(new[] { "second" }, (sender, result) => results.Add("second " + result));
		var graphic = ((SolidColorShade)DialogManager.Instance.Shade).Shade;
		PlayerLoop.Run(0.2f);
		// After 0.2 seconds the shade has only begun to fade in; after 0.5 seconds in total it
		// sits at 0.7.
		Assert.InRange(graphic.Color.a, 0.001f, 0.1f);
		PlayerLoop.Run(0.3f);
		Assert.Equal(0.7f, graphic.Color.a, 3);
		var first = Object.FindObjectOfType<SocialDialog>();
		Assert.Equal("first", ((string[])first.Intention.Data)[0]);

		// The back key cancels the top dialog. The shade stays at 0.7 while the queued one opens,
		// without fading out in between.
		PlayerLoop.PressBack();
		PlayerLoop.Run(0.5f);
		Assert.False(first);
		Assert.Equal(new[] { "first CANCELED" }, results);
		var second = Object.FindObjectOfType<SocialDialog>();
		Assert.Equal("second", ((string[])second.Intention.Data)[0]);
		Assert.Equal(0.7f, graphic.Color.a, 3);

		Host.Field<Button>(second, "_closeButton").Tap();
		PlayerLoop.Run(0.7f);
		Assert.Equal(new[] { "first CANCELED", "second NEGATIVE" }, results);
		// Only once the last dialog has closed does the shade fade to 0 and get deactivated.
		Assert.Equal(0, graphic.Color.a);
		Assert.False(graphic.gameObject.activeSelf);
	}

	[Fact]
	public void PremiumOfferMapsItsResultsToAnalyticsAndHoldsCrossPromoUntilThen()
	{
		Host.StartGame();
		var results = new List<string>();
		// For a premium account, Show opens nothing, does not suppress cross promo and never calls
		// back; the final result list holds only the four entries from the loop.
		Data.PremiumAccount = true;
		PremiumDialog.Show("PremiumDialog", Analytics.SubscriberType.Standart, (sender, result) => results.Add(result));
		Assert.False(Object.FindObjectOfType<PremiumDialog>());
		Assert.False(AdvertisingManager.Instance.CrossPromoSuppressed);

		Data.PremiumAccount = false;
		// Each way of closing, paired with the analytics choice it must log: Free gives Monthly,
		// Small gives Weekly, Big gives Year, and back gives Closed with the result NEGATIVE.
		var closes = new (Action<PremiumDialog>, string)[]
		{
			(dialog => dialog.OnFreeConsumeResult(true), "Monthly"),
			(dialog => dialog.OnSmallConsumeResult(true), "Weekly"),
			(dialog => dialog.OnBigConsumeResult(true), "Year"),
			(dialog => PlayerLoop.PressBack(), "Closed"),
		};
		foreach (var (close, choice) in closes)
		{
			PremiumDialog.Show("PremiumDialog", Analytics.SubscriberType.Standart, (sender, result) => results.Add(result));
			PlayerLoop.Run(0.3f);
			Assert.True(AdvertisingManager.Instance.CrossPromoSuppressed);
			close(Object.FindObjectOfType<PremiumDialog>());
			PlayerLoop.Run(0.3f);
			// Cross promo is held back only while the offer is open.
			Assert.False(AdvertisingManager.Instance.CrossPromoSuppressed);
			// TrimEnd drops the trailing whitespace, so EndsWith checks the last text that was
			// logged.
			Assert.EndsWith("Analytics: VipScreenIsUsed " + choice, Host.Log.ToString().TrimEnd());
		}
		Assert.Equal(new[] { "Free", "Small", "Big", "NEGATIVE" }, results);
	}

	[Fact]
	public void FirstStartupOfferShowsItsCloseButtonLateAndReportsEachStep()
	{
		Host.StartGame();
		// With the free offer used up and no trial available, the free part is hidden and the
		// weekly product shows.
		Data.FreePremiumConsumed = true;
		SubscriptionMan.TrialSubscriptionAvailable = false;
		string closed = null;
		PremiumDialog.Show(nameof(FirstPremiumDialog), Analytics.SubscriberType.Standart, (sender, result) => closed = result);
		var dialog = Object.FindObjectOfType<PremiumDialog>();
		PlayerLoop.Frame(0.05f);
		Assert.False(dialog.FreeRoot.activeSelf);
		Assert.Equal("Pixel Art", dialog.Title.Text);
		Assert.Equal("pb_title_icon", dialog.Icon.spriteName);
		Assert.False(dialog._freeProductItem.gameObject.activeSelf);
		Assert.True(dialog._weekProductItem.gameObject.activeSelf);
		Assert.StartsWith("Payment is charged to your Google account.", Host.Field<MultiplyLocalized>(dialog, "_termsOfUseLocalized").Text);

		Assert.False(dialog.CloseButton.gameObject.activeSelf);
		// The frames before this point add up to about 2.85 seconds with the button still hidden;
		// by about 3.65 seconds it shows at full scale.
		PlayerLoop.Run(2.8f);
		Assert.False(dialog.CloseButton.gameObject.activeSelf);
		PlayerLoop.Run(0.8f);
		Assert.True(dialog.CloseButton.gameObject.activeSelf);
		Assert.Equal(1, dialog.CloseButton.localScale.x);

		// The first purchase does not complete and logs only Purchasing. The second, made after
		// PurchasesComplete is set, logs Purchasing and then Purchased.
		dialog._weekProductItem.OnBuyPressed();
		SubscriptionMan.Instance.PurchasesComplete = true;
		dialog._yearProductItem.OnBuyPressed();
		// With the default restore answer, a message says there is nothing to restore and the
		// dialog stays open. With Completed, the dialog closes with POSITIVE.
		dialog.Restore();
		PlayerLoop.Run(0.3f);
		Assert.Equal("There are no purchases to restore.", Object.FindObjectOfType<MessageScreen>().Text);
		Assert.True(dialog);
		SubscriptionMan.Instance.RestoreAnswer = PurchasesRestoreStatus.Completed;
		dialog.Restore();
		PlayerLoop.Run(0.3f);
		Assert.False(dialog);
		Assert.Equal("POSITIVE", closed);
		// Keeps only the analytics steps of this dialog, in the order they were logged, joined
		// with spaces.
		var steps = string.Join(" ", Array.FindAll(Host.Log.ToString().Split('\n'), line => line.StartsWith("Analytics: StartupSubscriptionDialog ")));
		Assert.Equal("Analytics: StartupSubscriptionDialog Show Analytics: StartupSubscriptionDialog Purchasing Analytics: StartupSubscriptionDialog Purchasing "
			+ "Analytics: StartupSubscriptionDialog Purchased Analytics: StartupSubscriptionDialog RestoringPurchases Analytics: StartupSubscriptionDialog RestoringPurchases "
			+ "Analytics: StartupSubscriptionDialog RestoringComplete", steps);
	}

	[Fact]
	public void PremiumOfferShowsStoreErrorsAndOpensItsLinks()
	{
		Host.StartGame();
		PremiumDialog.Show(nameof(ForcePremiumDialog), Analytics.SubscriberType.Standart);
		var dialog = Object.FindObjectOfType<PremiumDialog>();
		PlayerLoop.Frame(0.05f);
		Assert.True(dialog.CloseButton.gameObject.activeSelf);
		Assert.True(dialog._freeProductItem.gameObject.activeSelf);
		// A failed store reply shows an error message.
		dialog.OnFreeConsumeResult(false);
		var message = Object.FindObjectOfType<MessageScreen>();
		Assert.Equal(("Cannot connect to the store.", MessageType.Error), (message.Text, message.Type));
		dialog.OpenAutoRenewableSubscriptionPage();
		dialog.OpenPrivacyPolicy();
		dialog.OpenTermsOfUse();
		// Splitting on the prefix gives one more piece than there are matches, so 3 means each of
		// the three links opened a URL once.
		Assert.Equal(3, Host.Log.ToString().Split("OpenURL https://").Length - 1);
		dialog.Cancel();
		PlayerLoop.Run(0.3f);
		Assert.False(dialog);
		// Cancelling closes the dialog and logs the Skip step.
		Assert.Contains("Analytics: StartupSubscriptionDialog Skip", Host.Log.ToString());
	}

	[Fact]
	public void SocialPromptOpensItsLinkOrSaysItIsOffline()
	{
		Host.StartGame();
		var results = new List<string>();
		Application.internetReachability = NetworkReachability.NotReachable;
		SocialDialog.Show(new[] { "https://example.org" }, (sender, result) => results.Add(result));
		PlayerLoop.Frame(0.05f);
		Host.Field<Button>(Object.FindObjectOfType<SocialDialog>(), "_socialButton").Tap();
		var message = Object.FindObjectOfType<MessageScreen>();
		Assert.Equal("No internet connection.", message.Text);
		PlayerLoop.Run(0.5f);
		// While offline, the result is held back until the "No internet connection." message is
		// dismissed; then it arrives as NEGATIVE.
		Assert.Empty(results);
		Host.Field<Button>(message, "_button").Tap();
		PlayerLoop.Run(0.5f);
		Assert.Equal(new[] { "NEGATIVE" }, results);

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		SocialDialog.Show(new[] { "https://example.org/page" }, (sender, result) => results.Add(result));
		PlayerLoop.Frame(0.05f);
		Host.Field<Button>(Object.FindObjectOfType<SocialDialog>(), "_socialButton").Tap();
		Assert.Contains("OpenURL https://example.org/page", Host.Log.ToString());
		Assert.DoesNotContain("Promo placement opened", Host.Log.ToString());
		PlayerLoop.Run(1.9f);
		// Once the link is opened, a wait screen is still up after 1.9 seconds and gone after 2.4,
		// and only then does POSITIVE arrive.
		Assert.True(Object.FindObjectOfType<WaitScreen>());
		PlayerLoop.Run(0.5f);
		Assert.False(Object.FindObjectOfType<WaitScreen>());
		Assert.Equal(new[] { "NEGATIVE", "POSITIVE" }, results);
	}
}
