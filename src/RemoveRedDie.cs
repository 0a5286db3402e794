using UnityEngine;

/// <summary>
/// Lets the player tap one red die to take it off the table while the Remove Red power-up is active.
/// </summary>
public class RemoveRedDie : MonoBehaviour {
	
	public GameObject gameControllerObject;
	public Game_Controller gameControlScript;
	public bool canBeRemoved;
	
	// Use this for initialization
	void Start () {
		gameControllerObject = GameObject.Find ("GAME_CONTROLLER");
		gameControlScript = (Game_Controller)gameControllerObject.GetComponent("Game_Controller");
	}
	
	// Sent by the Game_Controller when this die is tapped
	void DestroyDie () {
		if (canBeRemoved == false)
			return;
		
		gameControlScript.powerUpChoiceText.active = false;
		
		// After one die is removed, every red die is locked so the power-up applies once.
		GameObject[] allRedDiceInScene = GameObject.FindGameObjectsWithTag("RedDice");
		
		foreach(GameObject eachRedDice in allRedDiceInScene)
		{
			RemoveRedDie diceScript = (RemoveRedDie)eachRedDice.GetComponent(typeof(RemoveRedDie));
			diceScript.canBeRemoved = false;
		}
		
		// The removal runs as a coroutine on the Game_Controller, as it does for a die that falls off.
		gameControlScript.SendMessage("RemoveRedDice");
		Destroy(gameObject);
	}
}
