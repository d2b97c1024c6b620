/*
 * Flips a stack of frame pieces 180° around X one by one to build a column, then flips them back
 * in reverse order. status 1 rises, 2 holds, 3 lowers and 0 is idle. ConstructionFrame starts the
 * phases through beginToRise and beginToDown.
 */
using UnityEngine;

public class FrameColumn : MonoBehaviour {

	public Transform[] frames;

	public Transform[] points;

	int frameCount;

	public float flipTime = 0.25f;

	public float flipTimer;

	public int maxFloor = 5;

	public int currentFrameNum;

	float factor;

	Quaternion startRotation, endRotation;

	Vector3 tempAngle, startPos;

	public int status = 0;

	void Start () {
		frameCount = frames.Length;
		startRotation = frames [0].localRotation;

		tempAngle = frames [0].localRotation.eulerAngles;
		tempAngle.x += 180;
		endRotation = Quaternion.Euler (tempAngle);

		startPos = frames [0].localPosition;
	}

	void FixedUpdate () {

		if (status == 1) {
			if (currentFrameNum < frameCount) {
				if (flipTimer > 0) {
					flipTimer -= Time.fixedDeltaTime;
					// factor rises from 0 to 1 as flipTimer runs down from flipTime to 0.
					factor = (flipTime - flipTimer) / flipTime;
					frames [currentFrameNum].localRotation = Quaternion.Lerp (startRotation, endRotation, factor);
				} else {
					frames [currentFrameNum].localRotation = endRotation;

					currentFrameNum++;
					// Stops at whichever is smaller, frames.Length or maxFloor. With 8 frames and
					// maxFloor 5, frames 0 to 4 flip and currentFrameNum ends at 4.
					if (currentFrameNum <= frames.Length-1 && currentFrameNum <= maxFloor-1) {
						flipTimer = flipTime;
						// Moves the next piece to the anchor point of the piece just flipped, so
						// the stack climbs.
						frames [currentFrameNum].position = points [currentFrameNum - 1].position;
					} else {
						status = 2;
						currentFrameNum--;
					}
				}
			}
		} else if (status == 2) {
			
		} else if (status == 3) {
			if (currentFrameNum >= 0) {
				if (flipTimer > 0) {
					flipTimer -= Time.fixedDeltaTime;
					factor = (flipTime - flipTimer) / flipTime;
					frames [currentFrameNum].localRotation = Quaternion.Lerp (endRotation, startRotation, factor);
				} else {
					frames [currentFrameNum].localRotation = startRotation;

					currentFrameNum--;

					if (currentFrameNum >= 0) {
						flipTimer = flipTime;
						// The piece just lowered returns to the first piece's starting position.
						frames [currentFrameNum+1].position = startPos;
					} else {
						status = 0;
					}
				}
			}
		}

	}

	public void beginToRise () {
		currentFrameNum = 0;
		status = 1;
		flipTimer = flipTime;
	}

	public void beginToDown () {
		status = 3;

		flipTimer = flipTime;
	}
}
