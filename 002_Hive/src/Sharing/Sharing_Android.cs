/*
 * Carries out sharing on Android by calling the static methods of a Java class through Unity's
 * Java bridge. Images are passed as byte arrays and files by path; the Java side's completion
 * reaches the C# callback through a proxy whose arguments are ignored. Gallery permission is asked
 * through the foundation and becomes true only for Granted. Assets are made from the path the Java
 * side returns, and there is no asset when it returns null.
 */
using Hive.Android;
using UnityEngine;

namespace Hive
{
	public enum ShareDialogOptions
	{
		None
	}

	public delegate void SharingResultDelegate();

	public delegate void GalleryPermissionDelegate(bool granted);

	/// <summary>
	/// A file made for sharing.
	/// </summary>
	public interface ISharingAsset
	{
		string Path { get; }
	}

	internal class Sharing_Android : Sharing
	{
		private readonly AndroidJavaClass _sharingClass = new AndroidJavaClass("org.hive.foundation.Sharing");

		protected override bool SupportedImpl => _sharingClass.CallStatic<bool>("isSupported");

		protected override void ShowDialogImpl(string text, byte[] imageData, ShareDialogOptions options, SharingResultDelegate callback)
		{
			// The options enum goes over as its integer value.
			_sharingClass.CallStatic("shareImage", text, imageData, (int)options, CreateCallback(callback));
		}

		protected override void ShowDialogImpl(string text, string filePath, ShareDialogOptions options, SharingResultDelegate callback)
		{
			_sharingClass.CallStatic("shareFile", text, filePath, (int)options, CreateCallback(callback));
		}

		protected override bool HasPermissionToGalleryImpl()
		{
			return _sharingClass.CallStatic<bool>("hasPermissionToGallery");
		}

		protected override void RequestPermissionToGalleryImpl(GalleryPermissionDelegate callback)
		{
			HiveFoundation.Instance.RequestPermission(NativePermission.Gallery, status => callback?.Invoke(status == NativePermissionStatus.Granted));
		}

		protected override ISharingAsset CreateSharingImageImpl(byte[] imageData, string album)
		{
			return CreateAsset(_sharingClass.CallStatic<string>("createSharingImage", imageData, album));
		}

		protected override ISharingAsset CreateSharingVideoImpl(string path, string album)
		{
			return CreateAsset(_sharingClass.CallStatic<string>("createSharingVideo", path, album));
		}

		private static AndroidCallbackProxy CreateCallback(SharingResultDelegate callback)
		{
			// The proxy is made even when callback is null; then the delegate given to it does
			// nothing.
			return new AndroidCallbackProxy(args => callback?.Invoke());
		}

		private static ISharingAsset CreateAsset(string path)
		{
			return path == null ? null : new SharingAsset { Path = path };
		}

		private class SharingAsset : ISharingAsset
		{
			public string Path { get; set; }
		}
	}
}
