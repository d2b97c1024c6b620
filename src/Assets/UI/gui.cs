/*
 * Draws a custom animated cursor and a mouse drag-selection box through Unity's immediate-mode
 * GUI. Other code picks the cursor look by name through setCursorState on the static instance set
 * in Start. OnGUI then hides the system cursor and draws a texture at the mouse, pulsing or
 * shrinking it by the shared currentHoverSize scale. The move, attack and enter looks lock the
 * state until their shrink animation finishes in OnGUI. Left-button presses and drags are tracked
 * in OnGUI too, and the sorted box corners are handed out through dragLocations.
 */
using UnityEngine;

public class gui : MonoBehaviour {

	public enum CursorState {normal, hover, hoverEnemy, hoverEnter, hoverRepair, hoverTarget, hoverFriendlyTarget, friendlyTarget, move, attack, enter};
	public CursorState cursorState;
	public Texture normalCursor;
	public Texture hoverCursor;
	public Texture hoverEnemyCursor;
	public Texture hoverFriendCursor;
	public Texture[] hoverEnterCursor;
	public Texture moveCursor;
	public Texture attackCursor;
	
	/// <summary>
	/// Scale factors for the 20-pixel cursor: the hover looks cycle between hoverSize and
	/// maxHoverSize, and the click looks settle at hoverSize2.
	/// </summary>
	private float hoverSize = 1.0f;
	private float hoverSize2 = 1.0f;
	private float maxHoverSize = 1.6f;
	private float hoverRate = 1.2f;
	private float attackRate = 0.2f;

	public Material cursorMaterial;

	public bool inOption = false;
	public bool mouseDrag = false;

	/// <summary>
	/// Set in Start; setCursorState writes cursorState through this reference, not through this.
	/// </summary>
	static public gui temp;

	Vector3 selectBoxStart = new Vector3 ();
	Vector3 selectBoxEnd = new Vector3 ();

	/// <summary>
	/// Min and max corners of the last drag box in screen pixels with a bottom-left origin.
	/// dragLocations returns this same array, so holders of it see later updates.
	/// </summary>
	private Vector3[] dLoc = new Vector3[2];

	Vector3 dTemp1;
	Vector3 dTemp2;

	/// <summary>
	/// Cached once in Start; the drag clamp and the box's y flip use these cached values.
	/// </summary>
	int screenHeight, screenWidth;
	float cursorTimer = 0.0f;

	Vector2 dragStart;
	Vector2 dragEnd;

	float mouseX;
	float mouseY;

	bool isCursorHidden = false;

	bool showDragBox = true;

	/// <summary>
	/// While true, setCursorState accepts only "move" and "attack"; OnGUI clears it when a click
	/// animation reaches hoverSize2.
	/// </summary>
	bool locked;

	float currentHoverSize;

	Texture2D dragTexture;

	GUIStyle dragBoxStyle = new GUIStyle ();

	/// <summary>
	/// Set when a press starts at or beyond the cached width, so that press never updates dragEnd
	/// or starts a drag.
	/// </summary>
	bool disableOnScreenMouse = false;

	void Start() {
		temp = this;
		Cursor.visible = true;
		screenHeight = Screen.height;
		screenWidth = Screen.width;
		currentHoverSize = maxHoverSize;

		// With the component disabled, OnGUI stops running, so neither cursor nor drag box is
		// drawn.
		if (Option.runVR) {
			this.enabled = false;
		}
	}

	void OnGUI() {

        if (inOption) {
			return;
		}

        // OnGUI runs for several events per frame. Drawing only on Repaint steps the scale by
        // deltaTime once per repaint rather than once per event.
        if (Event.current.type.Equals(EventType.Repaint)) {
			switch (cursorState) {
				case CursorState.normal:
				case CursorState.hoverRepair:
				case CursorState.hoverTarget: {
					hideCursor(false);
					break;
				}

				case CursorState.hover: {
					hideCursor(true);

					// At 1.2 per second the scale climbs from 1.0 to 1.6 in 0.5 s, then snaps back
					// to 1.0. The rect is 20 * scale pixels centred on the mouse, and y is flipped
					// because mousePosition has a bottom-left origin while GUI has a top-left one.
					currentHoverSize += hoverRate * Time.deltaTime;
					if (currentHoverSize >= maxHoverSize) {
						currentHoverSize = hoverSize;
					}
					Graphics.DrawTexture (new Rect (Input.mousePosition.x - 10 * currentHoverSize, Screen.height - Input.mousePosition.y - 10 * currentHoverSize, 20 * currentHoverSize, 20 * currentHoverSize), hoverCursor, cursorMaterial);
					break;
				}

				case CursorState.hoverEnemy: {
					hideCursor(true);

					// Mirror of hover: shrinks from 1.6 to 1.0, then jumps back up to 1.6.
					currentHoverSize -= hoverRate * Time.deltaTime;
					if (currentHoverSize <= hoverSize) {
						currentHoverSize = maxHoverSize;
					}
					Graphics.DrawTexture (new Rect (Input.mousePosition.x - 10 * currentHoverSize, Screen.height - Input.mousePosition.y - 10 * currentHoverSize, 20 * currentHoverSize, 20 * currentHoverSize), hoverEnemyCursor, cursorMaterial);
					break;
				}

				case CursorState.friendlyTarget: {
					hideCursor(true);

					// Fixed scale, so this look is a steady 20x20 pixels.
					currentHoverSize = hoverSize;
					Graphics.DrawTexture (new Rect (Input.mousePosition.x - 10 * currentHoverSize, Screen.height - Input.mousePosition.y - 10 * currentHoverSize, 20 * currentHoverSize, 20 * currentHoverSize), hoverFriendCursor, cursorMaterial);
					break;
				}

				case CursorState.hoverFriendlyTarget: {
					hideCursor(true);

					currentHoverSize += hoverRate * Time.deltaTime;
					if (currentHoverSize >= maxHoverSize) {
						currentHoverSize = hoverSize;
					}
					Graphics.DrawTexture (new Rect (Input.mousePosition.x - 10 * currentHoverSize, Screen.height - Input.mousePosition.y - 10 * currentHoverSize, 20 * currentHoverSize, 20 * currentHoverSize), hoverFriendCursor, cursorMaterial);
					break;
				}

				case CursorState.hoverEnter: {
					hideCursor(true);

					// Steps through four frames as the scale falls by quarters of hoverSize: frame
					// 0 above 0.75, frame 1 above 0.5, frame 2 above 0.25, else frame 3 and a
					// reset to 1.0. At 1.2 per second each quarter lasts about 0.21 s. This needs
					// at least four textures in hoverEnterCursor. Entering from a scale above 1.0,
					// such as 1.6, holds frame 0 longer.
					currentHoverSize -= hoverRate * Time.deltaTime;
					if (currentHoverSize >= hoverSize*0.75f) {
							Graphics.DrawTexture (new Rect (Input.mousePosition.x - 8, Screen.height - Input.mousePosition.y - 16, 16, 32), hoverEnterCursor[0], cursorMaterial);
					} else if (currentHoverSize >= hoverSize*0.50f) {
							Graphics.DrawTexture (new Rect (Input.mousePosition.x - 8, Screen.height - Input.mousePosition.y - 16, 16, 32), hoverEnterCursor[1], cursorMaterial);
					} else if (currentHoverSize >= hoverSize*0.25f) {
							Graphics.DrawTexture (new Rect (Input.mousePosition.x - 8, Screen.height - Input.mousePosition.y - 16, 16, 32), hoverEnterCursor[2], cursorMaterial);
					} else {
							Graphics.DrawTexture (new Rect (Input.mousePosition.x - 8, Screen.height - Input.mousePosition.y - 16, 16, 32), hoverEnterCursor[3], cursorMaterial);
						currentHoverSize = hoverSize;
					}
					break;
				}

				case CursorState.move: {
					hideCursor(true);

					// Shrinks 3.5 times faster, at 4.2 per second. Starting from the 2.0 set by
					// setCursorState, it reaches 1.0 in about 0.24 s, clamps there and releases
					// the lock.
					currentHoverSize -= hoverRate * Time.deltaTime * 3.5f;
					if (currentHoverSize <= hoverSize2) {
						currentHoverSize = hoverSize2;
						locked = false;
					}
					Graphics.DrawTexture (new Rect (Input.mousePosition.x - 10 * currentHoverSize, Screen.height - Input.mousePosition.y - 10 * currentHoverSize, 20 * currentHoverSize, 20 * currentHoverSize), moveCursor, cursorMaterial);
					break;
				}

				case CursorState.attack: {
					hideCursor(true);

					currentHoverSize -= hoverRate * Time.deltaTime * 3.5f;
					if (currentHoverSize <= hoverSize2) {
						currentHoverSize = hoverSize2;
						locked = false;
					}
					Graphics.DrawTexture (new Rect (Input.mousePosition.x - 10 * currentHoverSize, Screen.height - Input.mousePosition.y - 10 * currentHoverSize, 20 * currentHoverSize, 20 * currentHoverSize), attackCursor, cursorMaterial);
					break;
				}

				case CursorState.enter: {
					hideCursor(true);

					// Starts at 1.6, so it settles in about 0.14 s. It is drawn as the last enter
					// frame at 16x32 pixels times the scale.
					currentHoverSize -= hoverRate * Time.deltaTime * 3.5f;
					if (currentHoverSize <= hoverSize2) {
						currentHoverSize = hoverSize2;
						locked = false;
					}
					Graphics.DrawTexture (new Rect (Input.mousePosition.x - 8 * currentHoverSize, Screen.height - Input.mousePosition.y - 16 * currentHoverSize, 16 * currentHoverSize, 32 * currentHoverSize), hoverEnterCursor[3], cursorMaterial);
					break;
				}
			}
		}
		
		// Records the press point both as the drag start and as the origin for the movement
		// threshold.
		if (Input.GetMouseButtonDown (0)) {
			if (Input.mousePosition.x < screenWidth) {
				dragStart = Input.mousePosition;
				mouseX = Input.mousePosition.x;
				mouseY = Input.mousePosition.y;
			} else {
				disableOnScreenMouse = true;
			}
		} else if (Input.GetMouseButton (0) && !disableOnScreenMouse) {
			dragEnd = Input.mousePosition;

			// Clamps the box's right edge to the cached screen width.
			if (dragEnd.x > screenWidth) {
				dragEnd.x = screenWidth;
			}

			// A press only counts as a drag after the mouse moves 4 pixels or more on either axis.
			if (Mathf.Abs (Input.mousePosition.x - mouseX) >= 4 || Mathf.Abs (Input.mousePosition.y - mouseY) >= 4) {
				mouseDrag = true;
			}
		} else if (Input.GetMouseButtonUp (0)) {
			mouseDrag = false;
			disableOnScreenMouse = false;
		}

		if (mouseDrag) {
			// The four cases always put selectBoxStart at the corner with the larger x and smaller
			// screen y, leaving width and height zero or negative. Example: a drag from (100,300)
			// to (200,100) takes the last case, giving a rect at x=200, y=screenHeight-100 with
			// width -100 and height -200.
			if (showDragBox) {
				if (dragStart.y < dragEnd.y && dragStart.x > dragEnd.x) {
					selectBoxStart = dragStart;
					selectBoxEnd = dragEnd;
				} else if (dragStart.y < dragEnd.y) {
					selectBoxStart.y = dragStart.y;	selectBoxEnd.y = dragEnd.y;
					selectBoxStart.x = dragEnd.x; selectBoxEnd.x = dragStart.x;
				} else if (dragStart.x > dragEnd.x) {
					selectBoxStart.y = dragEnd.y;	selectBoxEnd.y = dragStart.y;
					selectBoxStart.x = dragStart.x; selectBoxEnd.x = dragEnd.x;
				} else {
					selectBoxStart = dragEnd; selectBoxEnd = dragStart;
				}

				// Sorted corners for dLoc. For that example they are (100,100) and (200,300).
				dTemp1 = new Vector3 (Mathf.Min (selectBoxStart.x, selectBoxEnd.x), Mathf.Min (selectBoxStart.y, selectBoxEnd.y), 0);
				dTemp2 = new Vector3 (Mathf.Max (selectBoxStart.x, selectBoxEnd.x), Mathf.Max (selectBoxStart.y, selectBoxEnd.y), 0);
				dLoc [0] = dTemp1; dLoc [1] = dTemp2;

				GUI.Box (new Rect (selectBoxStart.x, screenHeight - selectBoxStart.y, selectBoxEnd.x - selectBoxStart.x, selectBoxStart.y - selectBoxEnd.y), string.Empty, dragBoxStyle);
			}
		}
	}

	/// <summary>
	/// Builds a 1x1 ARGB32 texture without mipmaps holding one colour; Apply uploads the pixel. It
	/// also overwrites the dragTexture field.
	/// </summary>
	Texture2D makeColor(float R, float G, float B, float A) {
		dragTexture = new Texture2D(1,1, TextureFormat.ARGB32, false);
		dragTexture.SetPixel(0,0, new Color(R,G,B,A));
		dragTexture.Apply();
		return dragTexture;
	}

	public Vector3[] dragLocations() {
		return dLoc;
	}

	/// <summary>
	/// Unknown strings match no case and leave the state as it was.
	/// </summary>
	public void setCursorState(string state) {
		// While locked, a new "move" or "attack" restarts the shrink from 2.0 (1.6 * 1.25), and
		// every other name is ignored until OnGUI unlocks.
		if (locked) {
			if (state == "move") {
				temp.cursorState = CursorState.move;
				currentHoverSize = maxHoverSize * 1.25f;
				locked = true;
			} else if (state == "attack") {
				temp.cursorState = CursorState.attack;
				currentHoverSize = maxHoverSize * 1.25f;
				locked = true;
			}
		} else {
			switch (state) {
				case ("normal"): {
					temp.cursorState = CursorState.normal;
					break;
				}
				case ("hover"): {
					temp.cursorState = CursorState.hover;
					break;
				}
				case ("hoverEnter"): {
					temp.cursorState = CursorState.hoverEnter;
					break;
				}
				case ("hoverRepair"): {
					temp.cursorState = CursorState.hoverRepair;
					break;
				}
				case ("hoverEnemy"): {
					temp.cursorState = CursorState.hoverEnemy;
					break;
				}
				case ("hoverTarget"): {
					temp.cursorState = CursorState.hoverTarget;
					break;
				}
				case ("hoverFriendlyTarget"): {
					temp.cursorState = CursorState.hoverFriendlyTarget;
					break;
				}
				case ("friendlyTarget"): {
					temp.cursorState = CursorState.friendlyTarget;
					break;
				}
				case ("move"): {
					temp.cursorState = CursorState.move;
					currentHoverSize = maxHoverSize * 1.25f;
					locked = true;
					break;
				}
				case ("attack"): {
					temp.cursorState = CursorState.attack;
					currentHoverSize = maxHoverSize * 1.25f;
					locked = true;
					break;
				}
				case ("enter"): {
					temp.cursorState = CursorState.enter;
					currentHoverSize = maxHoverSize;
					locked = true;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Touches Cursor.visible only when the requested state differs from the tracked one.
	/// </summary>
	void hideCursor(bool input) {
		if (input) {
			if (!isCursorHidden) {
				Cursor.visible = false;
				isCursorHidden = true;
			}
		} else {
			if (isCursorHidden) {
				Cursor.visible = true;
				isCursorHidden = false;
			}
		}
	}

	public void setShowDragBox(bool input) {
		showDragBox = input;
	}

	/// <summary>
	/// Gives the drag box a grey fill at 25% alpha with a 2-pixel border. Until this runs,
	/// dragBoxStyle is a freshly constructed GUIStyle without these settings.
	/// </summary>
	public void setBackGround() {

		dragTexture = new Texture2D (1, 1, TextureFormat.ARGB32, false);

		dragBoxStyle.normal.background = makeColor(0.62f, 0.62f, 0.62f, 0.25f);

		dragBoxStyle.border.bottom = 2;
		dragBoxStyle.border.top = 2;
		dragBoxStyle.border.left = 2;
		dragBoxStyle.border.right = 2;
	}
}
