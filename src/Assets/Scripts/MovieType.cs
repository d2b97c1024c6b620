//how a MovieTask moves the camera
public enum MovieType
{
	Static,
	MoveAlongLine,
	RotateAroundPoint,
	MoveBetweenPoints,
	MoveAroundUnit,
	TrackUnitAndMove,
	TrackUnitAndNotMove,
	FadeOut
}
