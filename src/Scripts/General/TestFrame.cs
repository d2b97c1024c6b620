using UnityEngine;

//The testing helper: with Option.isTesting (or isMakingMovie) a map scene starts a game at once with these settings
public class TestFrame : MonoBehaviour {

	public static TestFrame tf;

	public int playerCount = 2;						//Player1 is the human player, the others are computers
	public int[] playerFaction = { 1, 2, 3, 1 };	//0 random, 1..3
	public int[] playerColor = { 0, 1, 2, 3 };
	public int aiDifficulty = 1;					//0 easy .. 3 brutal
	public int[] startUnitTypes = { };				//units given to each player beside its start units
	public float startUnitSpacing = 8f;
	public Vector3 lightAngle = new Vector3(50f, -30f, 0f);

	void Awake() {
		tf = this;
	}

	//write the players into PlayerPrefs as AdvancedUI does for a skirmish
	public void prepareStartGame() {
		for (int i = 1; i <= 4; i++) {
			string player = "Player" + i.ToString();
			Saving.setString(player + "Name", player);
			Saving.setString(player + "Id", i.ToString());
			Saving.setString(player + "NetworkId", i.ToString());
			if (i > playerCount) {
				Saving.setString(player + "IsActive", "No");
				continue;
			}
			Saving.setString(player + "IsActive", "Yes");
			Saving.setString(player + "Type", i == 1 ? "Player" : "Computer");
			Saving.setString(player + "Difficulty", i == 1 ? "0" : aiDifficulty.ToString());
			Saving.setString(player + "Color", playerColor[i - 1].ToString());
			Saving.setInt(player + "Faction", playerFaction[i - 1]);
		}
	}

	//each player's start units (worker and command center) and the test units
	public void createStartUnit() {
		PlayerSet playerSet = GameTool.getPlayerSet();
		for (int i = 0; i < playerSet.activePlayerList.Count; i++) {
			PlayerManager playerManager = playerSet.activePlayerList[i];
			playerSet.createStartUnit(playerManager);
			Transform point = playerManager.airSupportSummonPoint;
			for (int j = 0; j < startUnitTypes.Length; j++) {
				GameTool.createUnitForPlayer(startUnitTypes[j], playerManager.playerId, point.position + point.right * startUnitSpacing * (j + 1), point.rotation);
			}
		}
	}

	public void changeLight(GameObject light) {
		light.transform.localRotation = Quaternion.Euler(lightAngle);
	}
}
