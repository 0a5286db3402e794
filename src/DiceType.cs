/// <summary>
/// Set as SpawnPoints.diceType; Scenes uses White, Red and Green, one spawn point each.
/// </summary>
public enum DiceType
{
	Red,
	Green,
	White,
	RedTimed,
	None
}
