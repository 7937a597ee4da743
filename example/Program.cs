// The host's part: builds the first scene from its prefabs, runs the player loop for a few
// seconds of frames, then quits.
using Hive;
using UnityEngine;

var foundation = HiveFoundation.Instance;
foreach (var name in new[] { "Launch", "Pause", "Quit", "SeanceStart", "SeanceComplete" })
{
	typeof(HiveFoundation).GetEvent(name).AddEventHandler(foundation, new System.Action(() => Debug.Log(name)));
}
Object.Instantiate(Resources.Load<Game>("Game"));
Object.Instantiate(Resources.Load<SplashScreen>("SplashScreen"));
PlayerLoop.Run(3f);
Debug.Log($"Splash screen: logo {Object.FindObjectOfType<tk2dSprite>().spriteName}, title {Object.FindObjectOfType<PixelArt.TextLabel>().Text}");
PlayerLoop.Quit();
