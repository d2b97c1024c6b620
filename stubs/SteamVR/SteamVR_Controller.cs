// Stands in for the SteamVR plugin (Valve.VR, SteamVR_Controller): one hand controller whose buttons and
// touchpad the host feeds (SetButton, SetAxis); EndFrame clears the pressed-down/released flags after each frame.
using UnityEngine;
using Valve.VR;

namespace Valve.VR
{
	public enum EVRButtonId { k_EButton_System = 0, k_EButton_ApplicationMenu = 1, k_EButton_Grip = 2, k_EButton_Axis0 = 32, k_EButton_Axis1 = 33 }
}

public class SteamVR_Controller
{
	public class ButtonMask
	{
		public const ulong ApplicationMenu = 1ul << (int)EVRButtonId.k_EButton_ApplicationMenu;
		public const ulong Grip = 1ul << (int)EVRButtonId.k_EButton_Grip;
		public const ulong Touchpad = 1ul << (int)EVRButtonId.k_EButton_Axis0;
		public const ulong Trigger = 1ul << (int)EVRButtonId.k_EButton_Axis1;
	}

	public class Device
	{
		public uint index;
		public Device(uint i) { index = i; }
		public bool GetPress(ulong buttonMask) { return (held & buttonMask) != 0; }
		public bool GetPressDown(ulong buttonMask) { return (down & buttonMask) != 0; }
		public bool GetPressUp(ulong buttonMask) { return (up & buttonMask) != 0; }
		public Vector2 GetAxis(EVRButtonId buttonId = EVRButtonId.k_EButton_Axis0) { return buttonId == EVRButtonId.k_EButton_Axis0 ? axis : Vector2.zero; }
	}

	static ulong held, down, up;
	static Vector2 axis;

	public static Device Input(int deviceIndex) { return new Device((uint)deviceIndex); }

	// host feeding: press (down true) or release a button (a ButtonMask value), move the touchpad, end a frame
	public static void SetButton(ulong buttonMask, bool isDown)
	{
		if (isDown) { down |= buttonMask & ~held; held |= buttonMask; }
		else { up |= buttonMask & held; held &= ~buttonMask; }
	}
	public static void SetAxis(Vector2 touchpad) { axis = touchpad; }
	public static void EndFrame() { down = 0; up = 0; }
}
