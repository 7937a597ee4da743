// The host's part: starts the Hive host, runs the player loop, pauses, resumes and quits.
using Hive;
using UnityEngine;

var foundation = HiveFoundation.Instance;
foreach (var name in new[] { "Launch", "EarlyResume", "Resume", "Pause", "LatePause", "Quit", "SeanceStart", "SeancePause", "SeanceResume", "SeanceComplete" })
{
	typeof(HiveFoundation).GetEvent(name).AddEventHandler(foundation, new System.Action(() => Debug.Log(name)));
}
HiveFoundation.CreateHost().Start();
foundation.Scheduler.AddActionDelayedTask(() => Debug.Log("A scheduled task ran after 1 second"), 1f);
PlayerLoop.Run(2f);
Hive.Sharing.ShowDialog("I coloured a voxel model", callback: () => Debug.Log("Sharing completed"));
PlayerLoop.Pause(true);
PlayerLoop.Pause(false);
PlayerLoop.Quit();
