using UnityEngine;

/// <summary>
/// The trigger below the table: a red or green die that falls into it is counted by the
/// Game_Controller, and every die that falls is taken out of the scene.
/// </summary>
public class DiceKillZone : MonoBehaviour {
	
	void OnTriggerEnter (Collider other) {
		GameObject gameControllerObject = GameObject.Find("GAME_CONTROLLER");
		
		if (other.gameObject.tag == "RedDice")
			gameControllerObject.SendMessage("RemoveRedDice");
		
		if (other.gameObject.tag == "GreenDice")
			((Game_Controller)gameControllerObject.GetComponent("Game_Controller")).RemoveGreenDice();
		
		// A die that is still falling would keep allSleeping false, and the win waits on it.
		Destroy(other.gameObject);
	}
}
