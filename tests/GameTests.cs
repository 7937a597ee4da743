/*
 * Tests of the first scene, the announcement banner, the slider and the tween library. Each test
 * resets the host, creates its objects, and checks positions, scales, texts and values at set
 * points on the clock of PlayerLoop frames. The timing checks depend on the frame length used:
 * 0.05 seconds by default, or 0.25 seconds in the tween test.
 */
using System.Collections.Generic;
using Hive;
using PixelArt;
using TouchScript.Gestures;
using Tween;
using UnityEngine;
using Xunit;

public class GameTests
{
	[Fact]
	public void FirstSceneStartsTheHostAndShowsTheSplashScreen()
	{
		Host.Reset();
		Object.Instantiate(Resources.Load<Game>("Game"));
		Object.Instantiate(Resources.Load<SplashScreen>("SplashScreen"));
		// One frame starts the foundation and the splash screen.
		PlayerLoop.Frame(0.05f);
		Assert.True(HiveFoundation.Instance.Started && HiveFoundation.Instance.NativeStarted);
		Assert.Equal("pb_title_icon", Object.FindObjectOfType<tk2dSprite>().spriteName);
		Assert.Equal("Pixel Art", Object.FindObjectOfType<TextLabel>().Text);
	}

	[Fact]
	public void AnnouncementSlidesInSquashesWaitsAndSlidesOutEveryOtherCall()
	{
		Host.Reset();
		var banner = Anoncer.Create(new GameObject("Gameplay").transform);
		// A frame of zero length runs Start without moving time, so the banner is still at its
		// starting point off to the left.
		PlayerLoop.Frame(0);
		Assert.Equal(-2160, banner.transform.localPosition.x);
		Assert.Matches("^(Great job|Awesome|Well done|Amazing|Brilliant|Perfect)!$", Object.FindObjectOfType<TextLabel>().Text);
		PlayerLoop.Run(0.5f);
		// At 0.5 seconds the banner has overshot to 10. At 0.65 it is back at 0 and squashed to a
		// height of 1.05. It rests until about 1.95 and then leaves to 2160.
		Assert.Equal(10, banner.transform.localPosition.x, 2);
		PlayerLoop.Run(0.15f);
		Assert.Equal(0, banner.transform.localPosition.x, 2);
		Assert.Equal(1.05f, banner.transform.localScale.y, 2);
		PlayerLoop.Run(1.3f);
		Assert.Equal(0, banner.transform.localPosition.x, 2);
		Assert.Equal(1, banner.transform.localScale.y, 2);
		PlayerLoop.Run(0.55f);
		Assert.Equal(2160, banner.transform.localPosition.x, 2);

		// The banner is reused. The first call leaves it at 2160, and the next one puts it back at
		// -2160.
		Assert.Same(banner, Anoncer.Create(null));
		Assert.Equal(2160, banner.transform.localPosition.x, 2);
		Assert.Same(banner, Anoncer.Create(null));
		Assert.Equal(-2160, banner.transform.localPosition.x);
	}

	[Fact]
	public void SliderHandleFollowsTheDragWithinTheTrack()
	{
		Host.Reset();
		var slider = Object.Instantiate(Resources.Load<UISlider>("UISlider"));
		var values = new List<float>();
		slider.OnValueChanged.AddListener(values.Add);
		PlayerLoop.Frame(0.05f);
		var gesture = Object.FindObjectOfType<TransformGesture>();

		gesture.Drag(new Vector2(50, 300));
		gesture.Drag(new Vector2(500, 0));
		gesture.Drag(new Vector2(-30, 0));
		// Values follow x / 200 clamped to 0..1: 50 gives 0.25, 500 gives 1 and -30 gives 0, and y
		// plays no part. Setting 0.5 puts the handle at x 100.
		Assert.Equal(new[] { 0.25f, 1f, 0f }, values);
		slider.value = 0.5f;
		Assert.Equal(100, gesture.transform.localPosition.x);
		slider.active = false;
		gesture.Drag(new Vector2(20, 0));
		// An inactive slider ignores drags and raises no event.
		Assert.Equal(0.5f, slider.value);
		Assert.Equal(3, values.Count);
	}
}

public class TweenTests
{
	[Fact]
	public void SequenceRunsItsPartsInTurnAndUnionTogether()
	{
		Host.Reset();
		var target = new GameObject("target").transform;
		var log = new List<string>();
		target.RunTween(new Sequence(
			new PositionTo(new Vector3(10, 10), 1, Space.Self, Axes.X),
			new InvokeAction(() => log.Add("between")),
			new Union(new PositionTo(new Vector3(0, 20), 1, Space.Self, Axes.XY), new EaseExponentialIn(new ScaleTo(3, 2, Axes.XY)))));
		// The zero-length frame starts the tween without advancing it.
		PlayerLoop.Frame(0);
		PlayerLoop.Run(0.5f, 0.25f);
		// Halfway through the one-second move, x is 10 * 0.5 = 5, and y is untouched because only
		// X is animated.
		Assert.Equal(new Vector3(5, 0, 0), target.localPosition);
		Assert.Empty(log);
		PlayerLoop.Run(1.5f, 0.25f);
		Assert.Equal(new[] { "between" }, log);
		Assert.Equal(new Vector3(0, 20, 0), target.localPosition);
		// At 1 second into the 2-second scale, the exponential ease-in has not yet reached 2.
		Assert.True(target.localScale.x < 2);
		PlayerLoop.Run(1f, 0.25f);
		// Only X and Y scale, so z stays at 1.
		Assert.Equal(new Vector3(3, 3, 1), target.localScale);

		target.RunTween(new EaseSinOut(new PositionTo(new Vector3(7, 7), 1, Space.Self, Axes.XY)));
		target.RunTween(new EaseSinIn(new ScaleTo(1, 1, Axes.XY)));
		PlayerLoop.Run(0.25f, 0.25f);
		target.StopAllTweens();
		PlayerLoop.Run(1f, 0.25f);
		// Stopping after 0.25 seconds leaves x short of 7.
		Assert.NotEqual(7, target.localPosition.x);
	}
}
