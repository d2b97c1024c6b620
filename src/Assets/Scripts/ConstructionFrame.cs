/*
 * Runs the scaffold that stands around a building while it is built, plus its visibility and
 * sound. Build.SpawnBuilding calls setConstructionFrameInfoSingle right after Instantiate, before
 * Start runs, so the owner and builder position are set when Start orders the columns outward from
 * the column nearest the builder. FixedUpdate then drives status: 1 raises columns two at a time,
 * 2 waits, and setBuildCompleted moves it to 3, which lowers all columns. 4 destroys the object
 * once lowering has had time to finish. Every 25 ticks, renderers and audio follow visibility:
 * always shown for the local team or forceShown, otherwise matching the building's
 * UnitStatusControl.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConstructionFrame : MonoBehaviour {

	public string teamId = string.Empty;

	public string playerId;

	public bool revealed = true;

	public bool forceShown;

	public List<FrameColumn> columns = new List<FrameColumn>();

	public Transform crane;

	public Transform building;

	public AudioClip noise, craneRise, craneTurn, craneDown, frameSound;

	public AudioSource audio, frameAudio, craneAudio;

	public ParticleSystem working;

	int status;

	/// <summary>
	/// Filled in by setupColumns. The start pair is the first two columns to rise.
	/// </summary>
	int startColumnLeftIndex, startColumnRightIndex, endColumnLeftIndex, endColumnRightIndex;

	/// <summary>
	/// FixedUpdate ticks between raising one pair of columns and the next.
	/// </summary>
	int waitFrame = 5;

	/// <summary>
	/// Copied into every column, and also sets the destroy delay in status 4.
	/// </summary>
	float flipTime = 0.25f;

	Animator animator;

	bool isCurrentPlayerUnit;

	MeshRenderer[] meshRendererList;

	SkinnedMeshRenderer[] skinnedMeshRendererList;

	public List<FrameColumn> queuedColumnList = new List<FrameColumn> ();

	UnitStatusControl unit;

	string currentPlayerId = string.Empty;

	PlayerSet playerSet;

	bool isShown = true;

	int count;

	string currentTeamId = string.Empty;

	/// <summary>
	/// frame counts the 25-tick visibility cycle, and frame2 counts the wait between column pairs.
	/// </summary>
	int frame = 1, frame2 = 1;

	int index;

	ConstructionFrameEffect effect;

	Vector3 builderPos = Vector3.zero;

	void Awake () {
		playerSet = GameTool.getPlayerSet ();
		currentPlayerId = playerSet.getCurrentPlayerId ();
		currentTeamId = playerSet.getTeamId (currentPlayerId);

		meshRendererList = GetComponentsInChildren<MeshRenderer>();
		skinnedMeshRendererList = GetComponentsInChildren<SkinnedMeshRenderer>();
	}

	void Start () {
		animator = GetComponent<Animator> ();

		audio = GetComponent<AudioSource> ();
		audio.clip = noise;
		audio.minDistance = Config.UNIT_AUDIO_RANGE_MIN;
		audio.maxDistance = Config.UNIT_AUDIO_RANGE_MAX;
		audio.Play ();

		if (crane) {
			craneAudio = crane.GetComponent<AudioSource> ();
		}

		count = queuedColumnList.Count / 2;
			
		setupColumns (builderPos);

		startRiseFrames ();

		effect = GetComponentInChildren<ConstructionFrameEffect> ();
	}

	void FixedUpdate () {

		// Resolves the team lazily in case no owner was set before the first tick.
		if (teamId == string.Empty) {
			teamId = playerSet.getTeamId (playerId);
			if (teamId == currentTeamId) {
				isCurrentPlayerUnit = true;
			} else {
				isCurrentPlayerUnit = false;
			}
		}
		
		// With 6 columns, pairs (0,1), (2,3) and (4,5) start waitFrame ticks apart. After the
		// third pair index is 6, so status moves to 2.
		if (status == 1) {
			if (frame2 < waitFrame) {
				frame2++;
			} else {

				frame2 = 1;

				if (index < columns.Count) {
					columns [index].beginToRise ();
				}

				if (index + 1 < columns.Count) {
					columns [index+1].beginToRise ();
				}

				index += 2;

				if (index >= columns.Count) {
					status = 2;
					frame2 = -300;
					index = columns.Count - 1;
				}
			}
		} else if (status == 2)  {

		} else if (status == 3) {
			for (int i = 0; i < columns.Count; i++) {
				columns [i].beginToDown ();
			}

			status = 4;

		} else if (status == 4) {

			if (effect) {
				effect.transform.parent = null;
				effect.destroyEffect ();
			}

			// The delay covers one full lowering of column 0. For example, 0.25 × (5 frames + 1) =
			// 1.5 seconds.
			Destroy (gameObject, flipTime * (columns [0].frames.Length + 1));
		}

		// Visibility and audio are rechecked only once every 25 fixed ticks rather than every
		// tick.
		if (frame < 25) {
			frame++;
		} else {
			frame = 1;

			if (isCurrentPlayerUnit) {
				if (!isShown) {
					show (true);
					isShown = true;
				}
			} else {
				if (forceShown) {
					if (!isShown) {
						show (true);
						isShown = true;
					}
				} else {

					// Enemy frames follow the building's own shown state; with no
					// UnitStatusControl they stay hidden and silent.
					if (unit) {
						revealed = unit.getIsShown ();
					} else {
						revealed = false;
					}

					if (revealed) {
						if (!audio.isPlaying) {
							audio.Play ();
						}

						if (craneAudio && !craneAudio.isPlaying) {
							craneAudio.Play ();
						}

						if (!isShown) {
							show (true);
							isShown = true;
						}
					} else {

						if (audio.isPlaying) {
							audio.Pause ();
						}

						if (craneAudio && craneAudio.isPlaying) {
							craneAudio.Pause ();
						}

						if (isShown) {
							show (false);
							isShown = false;
						}
					}
				}
			}



		}


	}

	void startRiseFrames () {
		index = 0;
		status = 1;
	}

	void startDownFrames () {
		frame2 = 1;
		status = 3;
	}


	/// <summary>
	/// Wraps around the ring: with 8 columns, the left of 0 is 7.
	/// </summary>
	int getLeftColumnIndex (int input) {
		input--;
		if (input < 0) {
			input = queuedColumnList.Count - 1;
		}
		return input;
	}

	/// <summary>
	/// Wraps around the ring: with 8 columns, the right of 7 is 0.
	/// </summary>
	int getRightColumnIndex (int input) {
		input++;
		if (input > queuedColumnList.Count - 1) {
			input = 0;
		}
		return input;
	}

	/// <summary>
	/// Needs a non-empty queuedColumnList, since it indexes it directly. Column c is the nearest,
	/// so the first test holds only on a tie. Usually the start pair is (left neighbour, c). Rise
	/// order then steps outward on both sides: with 8 columns and a start of (3,4), it continues
	/// (2,5), (1,6), (0,7).
	/// </summary>
	void setupColumns (Vector3 input) {
		int cIndex = getNearestColumnIndex (input);

		int lIndex = getLeftColumnIndex (cIndex);
		int rIndex = getRightColumnIndex (cIndex);

		int temp = 0;
		int tempR = 0;

		FrameColumn cColumn = queuedColumnList [cIndex];
		FrameColumn lColumn = queuedColumnList [lIndex];
		FrameColumn rColumn = queuedColumnList [rIndex];

		if (Vector3.Distance (input, cColumn.transform.position) >= Vector3.Distance (input, rColumn.transform.position)) {
			startColumnLeftIndex = cIndex;
			startColumnRightIndex = rIndex;
			temp = cIndex - queuedColumnList.Count / 2;
			if (temp < 0) {
				temp += queuedColumnList.Count;
			}
			endColumnLeftIndex = temp;

			tempR = rIndex + queuedColumnList.Count / 2;
			if (tempR > 0) {
				tempR -= queuedColumnList.Count;
			}
			endColumnRightIndex = tempR;
		} else {
			startColumnLeftIndex = lIndex;
			startColumnRightIndex = cIndex;
			temp = lIndex - queuedColumnList.Count / 2;
			if (temp < 0) {
				temp += queuedColumnList.Count;
			}
			endColumnLeftIndex = temp;

			tempR = cIndex + queuedColumnList.Count / 2;
			if (tempR > 0) {
				tempR -= queuedColumnList.Count;
			}
			endColumnRightIndex = tempR;
		}

		columns.Clear ();

		columns.Add (queuedColumnList[startColumnLeftIndex]);
		columns.Add (queuedColumnList[startColumnRightIndex]);

		int left = startColumnLeftIndex;
		int right = startColumnRightIndex;

		for (int i = 0; i < queuedColumnList.Count-2; i+=2) {
			left = getLeftColumnIndex (left);
			columns.Add (queuedColumnList [left]);
			right = getRightColumnIndex (right);
			columns.Add (queuedColumnList [right]);
		}

		for (int i = 0; i < columns.Count; i++) {
			columns [i].flipTime = flipTime;
		}
	}

	/// <summary>
	/// Linear search. The 999999 starting distance means index 0 is returned if every column is
	/// that far or farther.
	/// </summary>
	int getNearestColumnIndex (Vector3 input) {

		float tempDist = 999999;
		float minDist = tempDist;
		int index = 0;

		for (int i = 0; i < queuedColumnList.Count; i++) {
			tempDist = Vector3.Distance (queuedColumnList [i].transform.position, input);	
			if (tempDist < minDist) {
				minDist = tempDist;
				index = i;
			}
		}

		return index;
	}

	/// <summary>
	/// Speed 0 freezes the animator in place, while the working particles are started in either
	/// case.
	/// </summary>
	public void setInBuild (bool input) {
		if (animator) {
			animator.SetBool ("inBuild", input);
			if (input) {
				animator.speed = 1.0f;
			} else {
				animator.speed = 0.0f;
			}
		}
		working.Play ();
	}

	/// <summary>
	/// Starts the lowering phase whatever value is passed.
	/// </summary>
	public void setBuildCompleted (bool input) {
		if (animator) {
			animator.SetBool ("buildCompleted", input);
		}
		if (working) {
			working.Stop ();
		}

		startDownFrames ();
	}

	/// <summary>
	/// Works out at once whether the frame belongs to the local team, so its first visibility is
	/// right before the 25-tick cycle runs.
	/// </summary>
	public void setConstructionFrameInfoSingle (string playerId, Transform building, Transform builder) {
		this.playerId = playerId;
		this.teamId = playerSet.getTeamId (playerId);
		this.building = building;
		this.unit = building.GetComponent<UnitStatusControl> ();

		if (builder) {
			builderPos = builder.position;
		}

		if (teamId == currentTeamId) {
			isCurrentPlayerUnit = true;
			firstShow (true);
		} else {
			firstShow (false);
		}
	}

	void show (bool isShow) {
		if (meshRendererList != null) {
			for (int i = 0; i < meshRendererList.Length; i++) {
				meshRendererList [i].enabled = isShow;
			}
		}
		if (skinnedMeshRendererList != null) {
			for (int i = 0; i < skinnedMeshRendererList.Length; i++) {
				skinnedMeshRendererList [i].enabled = isShow;
			}
		}
		if (effect) {
			effect.showEffect (isShow);
		}
	}

	void firstShow (bool isShow) {
		show (isShow);
		isShown = isShow;
	}

	/// <summary>
	/// True for the local team's frames, or when the last visibility check found the building
	/// shown.
	/// </summary>
	public bool currentShowStatus () {
		if (isCurrentPlayerUnit) {
			return true;
		} else if (revealed) {
			return true;
		}
		return false;
	}

	public void craneRiseSound () {
		if (craneAudio) {
			craneAudio.clip = craneRise;
			craneAudio.Play ();
		}
	}

	public void craneTurnSound () {
		if (craneAudio) {
			craneAudio.clip = craneTurn;
			craneAudio.Play ();
		}
	}

	public void craneDownSound () {
		if (craneAudio) {
			craneAudio.clip = craneDown;
			craneAudio.Play ();
		}
	}

	public void craneSoundStop () {
		if (craneAudio) {
			craneAudio.Stop ();
		}
	}
}
