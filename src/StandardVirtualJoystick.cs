/// <summary>
/// Serializable enums naming touch-control states and the three constraint axes.
/// </summary>
[System.Serializable]
public enum ControlState {
	WaitingForFirstTouch,
	WaitingForSecondTouch,
	MovingCharacter,
	WaitingForMovement,
	ZoomingCamera,
	RotatingCamera,
	WaitingForNoFingers
}


[System.Serializable]
public enum ConstraintAxis {X,Y,Z}
