/*
 * Writes an army slot's vehicle, the current player id and the hotkeys through Saving into a fresh
 * prefs file, then checks each value reads back.
 */
using System.IO;
using UnityEngine;
using Xunit;

// job 23: what the game saves comes back, also after the prefs file is read again
public class SavingTests
{
	[Fact]
	public void SavedValuesComeBackFromTheFile()
	{
		// The GUID gives each run its own prefs file.
		string file = Path.Combine(Path.GetTempPath(), "ac3-saving-" + System.Guid.NewGuid() + ".json");
		PlayerPrefs.FilePath = file;
		Saving.setArmySetInt(2, "tank_v_id", 3);
		Saving.setCurrentPlayerId("2");
		Saving.saveHotkey(KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.Q, KeyCode.E, KeyCode.F, KeyCode.R, KeyCode.C, KeyCode.G, KeyCode.Z, KeyCode.X);
		PlayerPrefs.FilePath = file;
		Assert.Equal(34, Saving.getUnitVehicleId(2, 3));
		// A slot never set reads back as 0.
		Assert.Equal(0, Saving.getUnitVehicleId(2, 9));
		Assert.Equal("2", Saving.getCurrentPlayerId());
		Assert.Equal("Q", Saving.getHotkeyString("Q"));
		File.Delete(file);
	}
}
