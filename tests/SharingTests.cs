/*
 * Tests of Android sharing through the foundation. They check that support needs a started host
 * and that each share call reaches the log and its callback. They also check that album images and
 * videos are written to one folder under external storage, that the gallery permission follows the
 * device's answers, and that the Java callback proxy forwards onComplete.
 */
using System;
using System.IO;
using Hive;
using Hive.Android;
using UnityEngine;
using Xunit;

public class SharingTests
{
	[Fact]
	public void SharingSendsTextImagesAndFilesAndMakesAlbumFiles()
	{
		Host.Reset();
		// Asking whether sharing is supported throws until the foundation has started.
		Assert.Throws<InvalidOperationException>(() => Sharing.Supported);
		HiveFoundation.CreateHost().Start();
		Assert.True(Sharing.Supported);

		var completed = 0;
		Sharing.ShowDialog("Look at my art", callback: () => completed++);
		Sharing.ShowDialog(null, new Texture2D(4, 4), callback: () => completed++);
		Sharing.ShowDialog("", (Texture2D)null, callback: () => completed++);
		Sharing.ShowDialog("A file", "/tmp/art.png", callback: () => completed++);
		Sharing.ShowDialog(null, (string)null, callback: () => completed++);
		// The two calls with neither text nor image or file get no callback, so only three of the
		// five complete.
		Assert.Equal(3, completed);
		var log = Host.Log.ToString();
		Assert.Contains("Shared \"Look at my art\" with no image", log);
		Assert.Contains("bytes of image", log);
		Assert.Contains("Shared \"A file\" with the file /tmp/art.png", log);

		var image = Sharing.CreateSharingImage(new Texture2D(2, 2), "Pixel Art");
		// The saved image starts with the same first four bytes that the Texture2D stub writes.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(image.Path)[..4]);
		var videoFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mp4");
		File.WriteAllText(videoFile, "video");
		var video = Sharing.CreateSharingVideo(videoFile, "Pixel Art");
		// The video is copied next to the image under external storage, with its content
		// unchanged.
		Assert.Equal(Path.GetDirectoryName(image.Path), Path.GetDirectoryName(video.Path));
		Assert.StartsWith(Path.GetFullPath(org.hive.foundation.Foundation.ExternalStorage), video.Path);
		Assert.Equal("video", File.ReadAllText(video.Path));
	}

	[Fact]
	public void GalleryPermissionFollowsTheDevice()
	{
		Host.Start();
		Assert.True(Sharing.HasPermissionToGallery());
		// An answer of 2 removes gallery access, and a request then reports false.
		org.hive.foundation.Foundation.Permissions["android.permission.WRITE_EXTERNAL_STORAGE"] = 2;
		Assert.False(Sharing.HasPermissionToGallery());
		bool? granted = null;
		Sharing.RequestPermissionToGallery(g => granted = g);
		Assert.False(granted);
	}

	[Fact]
	public void CallbackProxyCallsItsCallbackWhenJavaCompletes()
	{
		var calls = 0;
		AndroidJavaProxy proxy = new AndroidCallbackProxy(args => calls++);
		// Invoking onComplete calls the callback exactly once.
		proxy.Invoke("onComplete", new object[0]);
		Assert.Equal(1, calls);
	}
}
