/// <summary>
/// Set as Die_Control.faceType; Scenes gives the green die Happy.
/// </summary>
public enum FaceType
{
	Mischievous,
	Bloodshot,
	Panic,
	Happy,
	HappyBlink,
	Panic2,
	TongueOut,
	None
}
