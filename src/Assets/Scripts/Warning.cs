/*
 * Each public notice checks whether it concerns the local player, by player id or by team for
 * control points. If it does, it calls show, which picks Chinese or English text, starts a timer
 * that Update counts down to clear the text, and plays the clip. The overloads with a target also
 * send the main camera there. The static temp holds the last instance that ran Awake, so other
 * code can reach it.
 */
using UnityEngine;
using UnityEngine.UI;

// Tells the current player what happened: the message on screen, its voice, and the place for the camera (Space jumps there)
public class Warning : MonoBehaviour {
	public static Warning temp;

	public string playerId = "-1";

	public Text warningText;
	public float showTime = 3f;

	public AudioClip notEnoughFundsSound;
	public AudioClip canNotBuildHereSound;
	public AudioClip structureCompleteSound;
	public AudioClip controlPointCapturedSound;
	public AudioClip controlPointLostSound;
	public AudioClip missionCompletedSound;
	public AudioClip missionFailedSound;

	private AudioSource audio;
	private float showTimer;

	void Awake () {
		temp = this;
	}

	void Start () {
		// The source is looked up by object name in Start, so show works only after Start has run
		// and only if that object exists.
		audio = GameObject.Find ("mainCameraWarningSound").GetComponent<AudioSource> ();
	}

	void Update () {
		// The timer counts only while it is positive, so the text is cleared once per notice. A
		// new notice restarts the timer at showTime.
		if (showTimer > 0f) {
			showTimer -= Time.deltaTime;
			if (showTimer <= 0f) {
				warningText.text = string.Empty;
			}
		}
	}

	public void NotEnoughFunds (string playerId) {
		if (playerId == this.playerId) {
			show ("Not enough funds.", Language.CN_WARNING_NOT_ENOUGH_FUNDS, notEnoughFundsSound);
		}
	}

	public void canNotBuildHere (string playerId, Transform target) {
		if (playerId == this.playerId) {
			show ("Can not build here.", Language.CN_WARNING_CAN_NOT_BUILD_HERE, canNotBuildHereSound, target);
		}
	}

	public void structureComplete (string playerId, Transform target) {
		if (playerId == this.playerId) {
			show ("Construction complete.", Language.CN_WARNING_STRUCTURE_COMPLETE, structureCompleteSound, target);
		}
	}

	// teamId: the team that took the point
	public void ControlPointCaptured (string teamId, Transform target) {
		if (teamId == GameTool.getTeamId (playerId)) {
			show ("Control point captured.", Language.CN_WARNING_CONTROL_POINT_CAPTURED, controlPointCapturedSound, target);
		}
	}

	// teamId: the team that lost the point
	public void ControlPointLost (string teamId, Transform target) {
		if (teamId == GameTool.getTeamId (playerId)) {
			show ("Control point lost.", Language.CN_WARNING_CONTROL_POINT_LOST, controlPointLostSound, target);
		}
	}

	public void MissionCompleted (string playerId, Transform target) {
		if (playerId == this.playerId) {
			show ("Mission Accomplished", Language.CN_MISSION_ACCOMPLISHED, missionCompletedSound, target);
		}
	}

	public void MissionFailed (string playerId) {
		if (playerId == this.playerId) {
			show ("Mission Failed", Language.CN_MISSION_FAILED, missionFailedSound);
		}
	}

	private void show (string text, string textCN, AudioClip clip) {
		if (Option.languageCN) {
			warningText.text = textCN;
		} else {
			warningText.text = text;
		}
		showTimer = showTime;
		// All notices share one source, and Play restarts it with the new clip, so only the latest
		// notice is heard.
		audio.clip = clip;
		audio.Play ();
	}

	private void show (string text, string textCN, AudioClip clip, Transform target) {
		show (text, textCN, clip);
		GameTool.getMainCamera ().warning (target.position);
	}
}
