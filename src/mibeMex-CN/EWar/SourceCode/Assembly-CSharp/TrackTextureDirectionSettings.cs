/*
 * Serializable track texture settings that hold an axis choice, an inversion flag and a stored
 * axis index.
 */
using UnityEngine;

[System.Serializable]
public class TrackTextureDirectionSettings{
	public bool inverseTextureDirection = false;
	public TexAxis trackTextureDirection = TexAxis.Y;
	int trackTextureAxisPointer = 2;

	public int TTAxisPointer{
		get {return trackTextureAxisPointer;}
		set { trackTextureAxisPointer = value;}
	}

	public static int SwitchAxis(TexAxis axis){
		
		int output = 0;
		
		// X maps to 0 and Y to 1, and any other axis falls through to the default 0.
		switch(axis){
		case TexAxis.X:
			
			output = 0;
			
			break;
			
		case TexAxis.Y:
			
			output = 1;
			
			break;
		}
		
		return output;
	}

}
