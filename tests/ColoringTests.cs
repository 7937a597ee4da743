/*
 * Tests of the coloring game, driven through Host and the PlayerLoop stub. Each test starts or
 * resets the host, sets GameData and the ads state, creates prefabs or dialogs, and advances
 * frames so their Start and Update calls run. It then checks painted voxels, booster counts,
 * button visibility, log lines and saved unlock state. The bomb tests share one loaded "cube"
 * field through the GameField3D singleton. The dialog tests look dialogs up only after a frame has
 * run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Hive;
using PixelArt;
using PixelArt.D3;
using PixelArt.Gameplay;
using PixelArt.Gameplay.D3;
using PixelArt.MainMenu;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ColoringTests
{
	/// <summary>
	/// Shared singleton field; StartBomb reloads "cube" into it for each bomb test.
	/// </summary>
	static GameField3D Field => Singleton<GameField3D>.Instance;

	static GameData Data => GameData.Instance;

	/// <summary>
	/// The game is started before the map loads, and the bomb count is set before the booster
	/// exists. The single frame then runs the booster's Start, so its count label already shows
	/// that number; in the first test this is "0".
	/// </summary>
	static BombBooster StartBomb(int bombs)
	{
		Host.StartGame();
		Field.Load("cube");
		Data.BoosterBombCount = bombs;
		var bomb = Object.Instantiate(Resources.Load<BombBooster>("BombBooster"));
		PlayerLoop.Frame(0.05f);
		return bomb;
	}

	/// <summary>
	/// Scans only the 5x5 cells of one layer, with y in the outer loop. The list is therefore
	/// ordered row by row, (0,0), (1,0), (2,0), (0,1) and so on, which is the order the expected
	/// arrays use.
	/// </summary>
	static List<Vector3Int> Painted(int layer)
	{
		var painted = new List<Vector3Int>();
		for (var y = 0; y < 5; y++)
			for (var x = 0; x < 5; x++)
				if (Field.map.Item.Progress.IsPainted(new Vector3Int(x, y, layer)))
					painted.Add(new Vector3Int(x, y, layer));
		return painted;
	}

	/// <summary>
	/// A dialog's Start runs during the frame, so the dialog is searched for only after one frame
	/// has passed.
	/// </summary>
	static T Dialog<T>() where T : Object
	{
		PlayerLoop.Frame(0.05f);
		return Object.FindObjectOfType<T>();
	}

	[Fact]
	public void BombPaintsTheSphereOnTheCurrentLayerAndUsesOneBomb()
	{
		var bomb = StartBomb(0);
		var count = Host.Field<TextLabel>(bomb, "_count");
		Assert.Equal(("Color Bomb", "0"), (Host.Field<TextLabel>(bomb, "_name").Text, count.Text));
		// Raises the count from 0 to 3, and the label follows at once, without a frame.
		bomb.Add(3, true);
		Assert.Equal((3, "3"), (Data.BoosterBombCount, count.Text));

		// A voxel painted beforehand, so the test can check below that the bomb leaves its colour
		// as it was: blue 0.5, against 1 for voxels the bomb paints.
		Field.map.Item.Progress.Paint(new Vector3Int(1, 0, 0));
		Booster.Selected = bomb;
		bomb.Hit(new Vector3Int(0, 0, 0), Field.map, Field.pen);
		// Every expected cell has x²+y² ≤ 5 from the hit at the origin. (2,2) gives 8 and is left
		// out.
		var expected = new[] { (0, 0), (1, 0), (2, 0), (0, 1), (1, 1), (2, 1), (0, 2), (1, 2) }.Select(p => new Vector3Int(p.Item1, p.Item2, 0));
		Assert.Equal(expected, Painted(0));
		// No cell on layer 1 is painted, although the offsets reach two layers away from the hit.
		Assert.Empty(Painted(1));
		Assert.Equal(1f, Field.voxelModel.GetVoxel(new Vector3Int(0, 2, 0)).Color.b);
		Assert.Equal(0.5f, Field.voxelModel.GetVoxel(new Vector3Int(1, 0, 0)).Color.b);
		Assert.Equal((2, "2"), (Data.BoosterBombCount, count.Text));
		// Using the bomb clears the selected booster.
		Assert.Null(Booster.Selected);
		var log = Host.Log.ToString();
		Assert.Contains("Sound: pixel_art_power_up_bomb_03", log);
		Assert.Contains("Bomb effect at (0, 0, 0)", log);
		Assert.Contains("Analytics: BoosterUsed Bomb", log);
	}

	[Fact]
	public void BombRefusesHitsBelowTheLayerSkipsEmptyVoxelsAndUsesNothingWhenNothingIsLeft()
	{
		// Reads a private static property by reflection, so renaming it breaks this test. 57 is
		// the number of integer points with x²+y²+z² ≤ 5 inside the ±2 cube.
		var offsets = (Vector3Int[])typeof(BombBooster).GetProperty("RadiusDPoints3d", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		Assert.Equal(57, offsets.Distinct().Count());
		Assert.All(offsets, p => Assert.True(Math.Abs(p.x) <= 2 && Math.Abs(p.y) <= 2 && Math.Abs(p.z) <= 2));

		var bomb = StartBomb(2);
		// With the current layer at 1, a hit on layer 0 is refused: nothing is painted and no bomb
		// is used.
		Field.voxelModel.CurrentLayer = 1;
		bomb.Hit(new Vector3Int(2, 2, 0), Field.map, Field.pen);
		Assert.Empty(Painted(0));
		Assert.Equal(2, Data.BoosterBombCount);

		bomb.Hit(new Vector3Int(2, 0, 1), Field.map, Field.pen);
		// Starting from (2,0), the cells with dx²+dy² ≤ 5 number 13: five in row 0, five in row 1
		// and three in row 2. Only the 7 on the border (5+2+0) get painted, because the interior
		// of this layer holds no voxels.
		Assert.Equal(7, Painted(1).Count);
		Assert.DoesNotContain(Painted(1), p => p.x > 0 && p.x < 4 && p.y > 0 && p.y < 4);
		Assert.Empty(Painted(0));
		// The same hit again finds nothing left to paint, so the count stays at 1; the first hit
		// on layer 1 took it from 2 to 1.
		bomb.Hit(new Vector3Int(2, 0, 1), Field.map, Field.pen);
		Assert.Equal(1, Data.BoosterBombCount);
	}

	[Fact]
	public void VoxelScaleFollowsTheScrollFromTheFirstFrameAfterStart()
	{
		Host.Reset();
		var view = new GameObject("Coloring");
		var scroll = view.AddComponent<BaseColoringScroll>();
		scroll.ContentScaleValue = 3;
		view.AddComponent<ColoringVoxelModelControl>();
		// A sentinel value that shows whether the control has written the coefficient yet.
		Voxel.ShaderScaleKoef = -1;
		PlayerLoop.Frame(0.05f);
		// The test expects no write in the frame that runs the control's Start; the value from the
		// scroll appears one frame later.
		Assert.Equal(-1, Voxel.ShaderScaleKoef);
		PlayerLoop.Frame(0.05f);
		Assert.Equal(2 / 3f, Voxel.ShaderScaleKoef, 4);
		scroll.ContentScaleValue = 4;
		// After that first update, a scroll change reaches the coefficient straight away, with no
		// frame in between.
		Assert.Equal(1, Voxel.ShaderScaleKoef);
	}

	[Fact]
	public void DailyBonusDialogSavesTimeWithAVideoOrSubscribesToNotifications()
	{
		Host.StartGame();
		Object.Instantiate(Resources.Load<MainMenuScreen>("MainMenuScreen"));
		Data.DailyBonusTime = DateTime.UtcNow.AddHours(5);
		Ads.LoadRewardedVideo(true);
		TimerDailyBonusDialog.Show();
		var dialog = Dialog<TimerDailyBonusDialog>();
		Assert.Equal("heart", Host.Field<VoxelModelPreview>(dialog, "_modelPreview").Map.Item.Id);
		// With 5 hours left and a video loaded, only the subscribe and save-time buttons show.
		Assert.Equal((false, true, true, false), (dialog._okButton.gameObject.activeSelf, dialog._subscribeButton.gameObject.activeSelf,
			dialog._saveTimeButton.gameObject.activeSelf, dialog._gotItNowButton.gameObject.activeSelf));
		dialog._saveTimeButton.Tap();
		Assert.True(DailyBonus.Boosted);
		// Saving time takes the 5 hours down to at most 4; the lower bound leaves room for time
		// that passes while the test runs.
		Assert.InRange(DailyBonus.TimeLeft.TotalHours, 3.9, 4);
		Assert.False(dialog._saveTimeButton.gameObject.activeSelf || dialog._gotItNowButton.gameObject.activeSelf);
		PlayerLoop.Run(0.5f);
		// A destroyed Unity object tests false, so this checks that the dialog closed within 0.5
		// seconds.
		Assert.False(dialog);
		Assert.Equal("MainMenu", MainMenuScreen.Instance.CurrentScreen);

		TimerDailyBonusDialog.Show();
		Dialog<TimerDailyBonusDialog>()._subscribeButton.Tap();
		PlayerLoop.Run(0.5f);
		Assert.True(Data.DailyLocalNotification);
		TimerDailyBonusDialog.Show();
		dialog = Dialog<TimerDailyBonusDialog>();
		// Once subscribed, the dialog offers only OK.
		Assert.Equal((true, false, false), (dialog._okButton.gameObject.activeSelf, dialog._subscribeButton.gameObject.activeSelf, dialog._saveTimeButton.gameObject.activeSelf));
		dialog._okButton.Tap();
		PlayerLoop.Run(0.5f);
		Assert.False(dialog);
	}

	[Fact]
	public void DailyBonusDialogSwapsItsButtonsAsTheTimeRunsAndClosesAtZero()
	{
		Host.StartGame();
		Data.DailyBonusTime = DateTime.UtcNow.AddHours(2);
		Ads.LoadRewardedVideo(true);
		TimerDailyBonusDialog.Show();
		var dialog = Dialog<TimerDailyBonusDialog>();
		Assert.True(dialog._saveTimeButton.gameObject.activeSelf);
		Data.DailyBonusTime = DateTime.UtcNow.AddMinutes(30);
		PlayerLoop.Frame(0.05f);
		// Going from 2 hours to 30 minutes, one frame is enough to replace save-time with
		// got-it-now.
		Assert.Equal((false, true), (dialog._saveTimeButton.gameObject.activeSelf, dialog._gotItNowButton.gameObject.activeSelf));

		// With no video available, tapping shows a message instead of a video.
		Ads.LoadRewardedVideo(null);
		dialog._gotItNowButton.Tap();
		Assert.Equal("The video is not available now. Try again later.", Object.FindObjectOfType<MessageScreen>().Text);
		Data.DailyBonusTime = DateTime.UtcNow;
		PlayerLoop.Run(0.5f);
		// The dialog closes by itself once the bonus time is reached.
		Assert.False(dialog);
	}

	[Fact]
	public void UnlockDialogUnlocksTheItemForAWatchedVideoForGood()
	{
		Host.StartGame();
		var mark = new GameObject("Lock");
		Ads.LoadRewardedVideo(true);
		string result = null;
		UnlockItemDialog.Show("cube", mark, (sender, r) => result = r);
		var dialog = Dialog<UnlockItemDialog>();
		var preview = Host.Field<VoxelModelPreview>(dialog, "_modelPreview");
		Assert.Equal(("Black", "cube"), (preview.Material.name, preview.Map.Item.Id));
		Host.Field<ButtonHandler>(dialog, "_buttonShowVideo").Tap();
		PlayerLoop.Run(0.5f);
		Assert.Equal("POSITIVE", result);
		Assert.False(mark.activeSelf);
		Assert.True(Singleton<ScreenRenderer>.Instance.CameraAwake);
		// Restart.App followed by this check shows that the unlock survives a restart and that
		// only the item named in the dialog was unlocked.
		Restart.App();
		Assert.True(ListColoring.GetById("cube").Data.Unlocked);
		Assert.False(ListColoring.GetById("heart").Data.Unlocked);
	}

	[Fact]
	public void UnlockDialogWithoutAWatchedVideoKeepsTheItemLocked()
	{
		Host.StartGame();
		var results = new List<string>();
		// A null result is stored as "none".
		UnlockItemDialog.Show("heart", new GameObject("Lock"), (sender, r) => results.Add(r ?? "none"));
		var video = Host.Field<ButtonHandler>(Dialog<UnlockItemDialog>(), "_buttonShowVideo");
		// No video was loaded after StartGame, so the video button is hidden; tapping it anyway
		// still shows the message.
		Assert.False(video.gameObject.activeSelf);
		video.Tap();
		Assert.Equal("The video is not available now. Try again later.", Object.FindObjectOfType<MessageScreen>().Text);

		// After a video loaded with false, and after the premium button, both results are null and
		// the item stays locked.
		Ads.LoadRewardedVideo(false);
		video.Tap();
		PlayerLoop.Run(0.5f);
		UnlockItemDialog.Show("heart", new GameObject("Lock"), (sender, r) => results.Add(r ?? "none"));
		Host.Field<ButtonHandler>(Dialog<UnlockItemDialog>(), "_buttonPremium").Tap();
		PlayerLoop.Run(0.5f);
		Assert.Equal(new[] { "none", "none" }, results);
		Assert.False(ListColoring.GetById("heart").Data.Unlocked);
		Assert.True(Object.FindObjectOfType<PremiumDialog>());
	}
}
