/*
 * Tests that host data segments are saved to the "hive_data" file, reload as their own types, and
 * reset in place. Each test starts the host, changes or overwrites the saved data, forces a
 * reload, then checks what comes back.
 */
using System.IO;
using Hive;
using Hive.IO.StorageFiles;
using Xunit;

class Volume : HiveHostDataSegmentSingleton<Volume>
{
	public int Level;

	public override void ResetToDefault() => Level = 7;
}

class Nickname : HiveHostDataSegment
{
	public string Text;

	public override void ResetToDefault() => Text = "none";
}

class NicknameWrapper : HiveHostDataSegmentWrapper<Nickname>
{
	public override void ResetToDefault() => Data.ResetToDefault();
}

public class StorageTests
{
	static string HiveDataFile => Path.Combine(HiveFoundation.Instance.InternalStoragePath, "hive_data");

	/// <summary>
	/// Forgets the cached storage-file and Volume singletons, so the next Instance access builds
	/// them again from what was saved.
	/// </summary>
	static void FreshLoad()
	{
		Host.Forget(typeof(StorageFileSingleton<HiveHostData>));
		Host.Forget(typeof(HiveHostDataSegmentSingleton<Volume>));
	}

	[Fact]
	public void SegmentsComeBackAsTheirOwnTypesAfterAPauseAndAFreshLoad()
	{
		Host.Start();
		Assert.Equal(7, Volume.Instance.Level);
		Volume.Instance.Level = 3;
		new NicknameWrapper().Data.Text = "kept";
		// The reload below expects this pause to have saved Level 3 and "kept".
		UnityEngine.PlayerLoop.Pause(true);

		FreshLoad();
		Assert.Equal(3, Volume.Instance.Level);
		var wrapper = new NicknameWrapper();
		Assert.Equal("kept", wrapper.Data.Text);

		var volume = Volume.Instance;
		HiveHostData.Instance.ResetToDefault();
		// Resetting keeps the same Volume object and only restores its defaults.
		Assert.Same(volume, Volume.Instance);
		Assert.Equal(7, volume.Level);
		Assert.Equal("none", wrapper.Data.Text);
	}

	[Fact]
	public void UnknownSegmentTypesAndNonObjectsAreDropped()
	{
		Host.Start();
		// Of three entries (an unresolvable type, the number 5, a Volume), only the Volume with
		// Level 4 should survive.
		File.WriteAllText(HiveDataFile, "{\"$dataSegments\":[{\"$type\":\"Missing.Segment, Nowhere\",\"Level\":1},5,{\"$type\":\"Volume, Tests\",\"Level\":4}]}");
		FreshLoad();
		var segments = HiveHostData.Instance.GetDataSegments();
		Assert.Equal(4, Assert.IsType<Volume>(Assert.Single(segments)).Level);
	}

	[Fact]
	public void ALoadFallsBackOnThePreviousCopyWhenTheFileIsDamagedOrMissing()
	{
		Host.Start();
		Volume.Instance.Level = 1;
		UnityEngine.PlayerLoop.Pause(true);
		UnityEngine.PlayerLoop.Pause(false);
		Volume.Instance.Level = 2;
		Restart.App();
		Assert.Equal(2, Volume.Instance.Level);

		// Truncated JSON cannot parse, so the load should return Level 1 from the earlier pause
		// save, not the later 2.
		File.WriteAllText(HiveDataFile, "{\"$dataSegments\":[");
		FreshLoad();
		Assert.Equal(1, Volume.Instance.Level);

		File.Delete(HiveDataFile);
		FreshLoad();
		Assert.Equal(1, Volume.Instance.Level);
	}
}
