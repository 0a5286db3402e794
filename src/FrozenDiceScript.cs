using UnityEngine;

public class FrozenDiceScript : MonoBehaviour {
	public GameObject frozenParticleFX;
	private float distance = 100.0f;
	
	public GameObject gameControllerObject;
	public Game_Controller gameControlScript;
	
	public bool alreadyFrozen;
	
	// Use this for initialization
	void Start () {
		gameControllerObject = GameObject.Find("GAME_CONTROLLER");
		gameControlScript = (Game_Controller)gameControllerObject.GetComponent("Game_Controller");		
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	// Function to "freeze" a white dice when it is hit for the first time
	void FreezeDice () {
		//Hide the power-up choice text and start a coroutine to remove the white dice
		gameControlScript.powerUpChoiceText.active = false;
		// The white-dice removal starts from here as a coroutine on this die.
		StartCoroutine(gameControlScript.RemoveWhiteDice());
		
		//create the frozen particle FX where the dice is
		alreadyFrozen = true;
		Instantiate(frozenParticleFX, transform.position + new Vector3(0,0,0), transform.rotation);
		
		//stop it from moving anywhere
		rigidbody.angularVelocity = Vector3.zero;
		// Kinematic with no gravity keeps the frozen die fixed in place.
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
		
		//Since we have found the dice marked "hit me," that means that other explosion dice can no longer be frozen
		
		GameObject[] dice = GameObject.FindGameObjectsWithTag("WhiteDice");
		DiceDestruction diceScript = null;
		foreach (GameObject die in dice)
		{
			// Every object tagged WhiteDice must carry a DiceDestruction component.
			diceScript = (DiceDestruction)die.GetComponent(typeof(DiceDestruction));
			diceScript.canBeFrozen = false;
		}
			
	}
}
