/*
 * Lets the player click one green die to shield it while canBeShielded is set. A mouse ray hitting
 * this die spawns the shield effect as its child, clears canBeShielded on every GreenDice die and
 * retags this one WhiteDice.
 */
using UnityEngine;

public class ShieldGreenDice : MonoBehaviour {
	
	public GameObject shieldSpecialFX;
	private float distance = 100;
	
	public GameObject gameControllerObject;
	public Game_Controller gameControlScript;
	public bool canBeShielded;
	
	// Use this for initialization
	void Start () {
		gameControllerObject = GameObject.Find ("GAME_CONTROLLER");
		gameControlScript = (Game_Controller)gameControllerObject.GetComponent("Game_Controller");
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetMouseButtonDown(0) && canBeShielded == true)
		{
			
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
		
			// The ray stops at distance, 100 units, so dice further from the camera never
			// register.
			if (Physics.Raycast (ray, out hit, distance )) {
				if (hit.collider.gameObject == gameObject )
				{
				ShieldDice();
				}
			
			}
			
		}
	}
	
	void ShieldDice()
	{
		
		gameControlScript.powerUpChoiceText.active = false;
		
		
		GameObject shield = (GameObject)Instantiate(shieldSpecialFX, this.transform.position + new Vector3(0,0,0), this.transform.rotation);
		shield.transform.parent = gameObject.transform;
		
		
		
		GameObject[] allGreenDiceInScene = GameObject.FindGameObjectsWithTag("GreenDice");
		
		foreach(GameObject eachGreenDice in allGreenDiceInScene)
		{
			ShieldGreenDice diceScript = (ShieldGreenDice)eachGreenDice.GetComponent(typeof(ShieldGreenDice));// get each game piece's info
			diceScript.canBeShielded = false;
			
		}
		
				
		// Retagging after the loop means this die was also disabled above, and later GreenDice
		// searches no longer find it.
		gameObject.tag = "WhiteDice";
		
	}
	
	
	
	
	
}
