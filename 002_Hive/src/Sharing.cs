/*
 * A static facade over the platform sharing implementation, created lazily and only after the
 * foundation has started. Public methods turn textures into PNG bytes and drop empty dialog
 * requests. They then forward to the protected abstract implementation methods.
 */
using System;
using UnityEngine;

namespace Hive
{
	public abstract class Sharing
	{
		internal static Sharing Instance
		{
			get
			{
				// Before the foundation starts this throws InvalidOperationException and caches
				// nothing, so a later access tries again.
				if (_instance == null)
				{
					HiveFoundation.AssertStarted();
					_instance = new Sharing_Android();
				}
				return _instance;
			}
		}

		/// <summary>
		/// A null texture and a failed encode both give null, so a failed encode looks the same as
		/// no image.
		/// </summary>
		protected static byte[] TextureToPng(Texture2D tex)
		{
			if (tex == null)
			{
				return null;
			}
			byte[] bytes = null;
			try
			{
				bytes = tex.EncodeToPNG();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return bytes;
		}

		protected abstract bool SupportedImpl { get; }
		public static bool Supported { get => Instance.SupportedImpl; }

		protected abstract void ShowDialogImpl(string text, byte[] imageData, ShareDialogOptions options, SharingResultDelegate callback);
		public static void ShowDialog(string text, Texture2D texture = null, ShareDialogOptions options = ShareDialogOptions.None, SharingResultDelegate callback = null)
		{
			byte[] imageData = TextureToPng(texture);
			// Also reached when a texture is given but encoding fails and the text is empty; the
			// callback is never invoked then.
			if (string.IsNullOrEmpty(text) && imageData == null)
			{
				// should send options and callback to native to ensure
				// that native implementation can complete this dialog
				// but we have not done this for feature simplicity
				return;
			}

			Instance.ShowDialogImpl(text, imageData, options, callback);
		}

		protected abstract void ShowDialogImpl(string text, string filePath, ShareDialogOptions options, SharingResultDelegate callback);
		public static void ShowDialog(string text, string filePath, ShareDialogOptions options = ShareDialogOptions.None, SharingResultDelegate callback = null)
		{
			if (string.IsNullOrEmpty(text) && string.IsNullOrEmpty(filePath))
			{
				// should send options and callback to native to ensure
				// that native implementation can complete this dialog
				// but we have not done this for feature simplicity
				return;
			}

			Instance.ShowDialogImpl(text, filePath, options, callback);
		}

		protected abstract bool HasPermissionToGalleryImpl();
		public static bool HasPermissionToGallery()
		{
			return Instance.HasPermissionToGalleryImpl();
		}

		protected abstract void RequestPermissionToGalleryImpl(GalleryPermissionDelegate callback);
		public static void RequestPermissionToGallery(GalleryPermissionDelegate callback = null)
		{
			Instance.RequestPermissionToGalleryImpl(callback);
		}

		protected abstract ISharingAsset CreateSharingImageImpl(byte[] imageData, string album);
		public static ISharingAsset CreateSharingImage(Texture2D texture, string album = null)
		{
			byte[] imageData = TextureToPng(texture);
			// Unlike ShowDialog, null image data from a missing or failed texture is forwarded as
			// is.
			return Instance.CreateSharingImageImpl(imageData, album);
		}

		protected abstract ISharingAsset CreateSharingVideoImpl(string path, string album);
		public static ISharingAsset CreateSharingVideo(string path, string album)
		{
			return Instance.CreateSharingVideoImpl(path, album);
		}

		/// <summary>
		/// Backing field for Instance. It is set once and never reset, so the platform choice holds
		/// for the process.
		/// </summary>
		private static Sharing _instance = null; 
	}
}
