/*
 * Reads the build's profile from the AppProfile text resource once, on first access, and keeps it;
 * Instance and GooglePlay return the same object.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Hive
{
	/// <summary>
	/// The profile of this Android build, read from Resources/AppProfile.json.
	/// </summary>
	public class AppProfile
	{
		private static AppProfile _googlePlay = null;

		public static AppProfile GooglePlay => _googlePlay ?? (_googlePlay = JsonConvert.DeserializeObject<AppProfile>(Resources.Load<TextAsset>("AppProfile").text));

		public static AppProfile Instance => GooglePlay;

		public string ProductName;

		public string[] SharedFilesProviderAuthorities;

		public string EncodedApplicationPublicKey;

		public string ApplicationPublicKey;

		public string[] GetSharedFilesProviderAuthorities()
		{
			// Returns the array itself, so a caller's changes show in the profile.
			return SharedFilesProviderAuthorities;
		}
	}
}
