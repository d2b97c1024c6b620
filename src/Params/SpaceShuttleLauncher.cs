/*
 * Runs a timed launch sequence for a building that carries a SpaceShuttle. After startPrepare, a
 * countdown is written through timeWriter. When it ends, startLaunch runs three consecutive steps:
 * the turn parts rotate to their end rotations, the straight part slides to its end position and
 * launches the shuttle, and a final wait stops the sparks. Everything pauses while the unit is
 * missing, dead or not completed. The shuttle later calls launcherLightFire to start the fire
 * particles and sound.
 */
using UnityEngine;

public class SpaceShuttleLauncher : MonoBehaviour {

	public Transform spaceshuttle;
	public Transform turnPart1;
	public Transform turnPart2;
	public Transform straitPart1;
	public TimeWriter timeWriter;
	public Vector3 turnPart1Angle;
	public Vector3 turnPart2Angle;
	public Vector3 straitPart1StartPos;
	public Vector3 straitPart1EndPos;
	public ParticleSystem[] sparks;
	public ParticleSystem[] fires;
	public AudioSource audioSource;
	Quaternion turnPart1StartRotation;
	Quaternion turnPart1EndRotation;
	Quaternion turnPart2StartRotation;
	Quaternion turnPart2EndRotation;
	float prepareTimer;
	public float step1Time = 3.0f;
	public float step2Time = 3.0f;
	public float step3Time = 3.0f;
	float step1Timer;
	float step2Timer;
	float step3Timer;
	float prepareTime = 1.0f;
	float factor;
	bool isLaunching;
	bool inPrepare;
	UnitStatusControl unit;

	void Start () {
		turnPart1StartRotation = turnPart1.localRotation;
		// End rotations are computed once from the starting local rotations, so the parts must be
		// in their start pose when Start runs.
		turnPart1EndRotation = GameTool.getEndRotation(turnPart1StartRotation, turnPart1Angle);
		turnPart2StartRotation = turnPart2.localRotation;
		turnPart2EndRotation = GameTool.getEndRotation(turnPart2StartRotation, turnPart2Angle);
		unit = GetComponent<UnitStatusControl>();
		// Replaces the field's default with the configured prepare time.
		prepareTime = Config.SPACE_SHUTTLE_PREPARE_TIME;
		// Registers this launcher with the shuttle so the shuttle can call launcherLightFire and
		// reach this unit's UnitStatusControl.
		spaceshuttle.GetComponent<SpaceShuttle>().setLauncher(this);
		endSpark();
		endFire();
		if(audioSource){
			GameTool.changeAudio(audioSource, "Missile");
		}
	}

	void FixedUpdate () {
		if(unit==null || unit.isDead || !unit.isCompleted){
			return;
		}
		// The return keeps the launch steps from running during preparation.
		if(inPrepare && prepareTimer>0){
			prepareTimer -= Time.fixedDeltaTime;
			timeWriter.loadTimer(prepareTimer);
			// Launching starts only after the timer drops below zero, and the countdown display is
			// destroyed first.
			if(prepareTimer<0){
				Destroy(timeWriter.gameObject);
				startLaunch();
			}
			return;
		}
		if(isLaunching){
			if(step1Timer>0){
				// With step1Time 3 and 1.5 seconds left, factor is 0.5, so both parts sit halfway
				// between their start and end rotations.
				factor = (step1Time-step1Timer)/step1Time;
				turnPart1.localRotation = Quaternion.Lerp(turnPart1StartRotation, turnPart1EndRotation, factor);
				turnPart2.localRotation = Quaternion.Lerp(turnPart2StartRotation, turnPart2EndRotation, factor);
				step1Timer -= Time.fixedDeltaTime;
			}
			else if(step2Timer>0){
				factor = (step2Time-step2Timer)/step2Time;
				straitPart1.localPosition = Vector3.Lerp(straitPart1StartPos, straitPart1EndPos, factor);
				step2Timer -= Time.fixedDeltaTime;
				// The shuttle is launched in the same step in which the slide ends.
				if(step2Timer<=0){
					spaceshuttle.GetComponent<SpaceShuttle>().launch();
				}
			}
			else if(step3Timer>0){
				step3Timer -= Time.fixedDeltaTime;
				if(step3Timer<=0){
					endSpark();
				}
			}
		}
	}

	/// <summary>
	/// Resets all three step timers; each step starts only after the previous timer has reached
	/// zero.
	/// </summary>
	public void startLaunch () {
		step1Timer = step1Time;
		step2Timer = step2Time;
		step3Timer = step3Time;
		isLaunching = true;
		lightSpark();
	}

	public void startPrepare () {
		prepareTimer = prepareTime;
		inPrepare = true;
	}

	void lightSpark () {
		for(int i=0;i<sparks.Length;i++){
			sparks[i].Play();
		}
	}

	void endSpark () {
		for(int i=0;i<sparks.Length;i++){
			sparks[i].Stop();
		}
	}

	void lightFire () {
		for(int i=0;i<fires.Length;i++){
			fires[i].Play();
		}
		if(audioSource){
			audioSource.Play();
		}
	}

	void endFire () {
		for(int i=0;i<fires.Length;i++){
			fires[i].Stop();
		}
	}

	/// <summary>
	/// Entry point the shuttle calls when its waiting phase ends.
	/// </summary>
	public void launcherLightFire () {
		lightFire();
	}
}
