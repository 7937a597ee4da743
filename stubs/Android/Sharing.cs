// Stand-in for the Android Java side of Hive's sharing (org.hive.foundation.Sharing): a share is
// written to the log and reported back through the proxy; images and videos go into the album's
// folder under the external storage path.
using System;
using System.IO;
using UnityEngine;

namespace org.hive.foundation
{
	public static class Sharing
	{
		public static bool isSupported() => true;

		public static void shareImage(string text, byte[] image, int options, AndroidJavaProxy callback)
		{
			Debug.Log($"Shared \"{text}\" with {(image == null ? "no image" : image.Length + " bytes of image")}");
			callback.Invoke("onComplete", new object[0]);
		}

		public static void shareFile(string text, string path, int options, AndroidJavaProxy callback)
		{
			Debug.Log($"Shared \"{text}\" with the file {path}");
			callback.Invoke("onComplete", new object[0]);
		}

		public static bool hasPermissionToGallery() => Foundation.Status("android.permission.WRITE_EXTERNAL_STORAGE") == 1;

		public static string createSharingImage(byte[] image, string album)
		{
			if (image == null)
			{
				return null;
			}
			var path = AlbumFile(album, $"IMG_{DateTime.Now:yyyyMMdd_HHmmss_fff}.png");
			File.WriteAllBytes(path, image);
			return path;
		}

		public static string createSharingVideo(string path, string album)
		{
			var target = AlbumFile(album, Path.GetFileName(path));
			File.Copy(path, target, true);
			return target;
		}

		static string AlbumFile(string album, string name) => Path.Combine(Directory.CreateDirectory(Path.Combine(Foundation.getExternalStoragePath(), "Pictures", album ?? "")).FullName, name);
	}
}
