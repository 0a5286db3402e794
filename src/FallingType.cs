/// <summary>
/// Set as SpawnPoints.fallType; Scenes uses None for white, Left for red and Right for green.
/// </summary>
public enum FallingType
{
	Left,
	Right,
	None
}
