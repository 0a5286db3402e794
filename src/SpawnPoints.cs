/*
 * Marks a spawn point that, in Awake, creates one die of the chosen DiceType at its own position
 * and rotation. It parents the die under GAMEOBJECT_CONTAINER, zeroes its velocities and sets its
 * falling push. FallingType picks a constant force of 10 along x to the left or right with an
 * opposing z torque of fallingIntensity, or clears both. DiceType.None spawns nothing.
 * OnDrawGizmos shows the point in the editor as a colored cube.
 */
using UnityEngine;

public class SpawnPoints : MonoBehaviour 
{
	
	GameObject gameControlObject;
	Game_Controller gameControlScript;
	
	GameObject gamePieceContainer;
	
	
	public GameObject whitePrefab;
	public GameObject redPrefab;
	public GameObject greenPrefab;
	public GameObject timedRedPrefab;	
	
	/// <summary>
	/// When true, every rigidbody constraint is lifted, not only one axis; when false the prefab's
	/// constraints stay.
	/// </summary>
	public bool allowMovementOnZ;
	
	public DiceType diceType;
	public FallingType fallType;
	/// <summary>
	/// Size of the z torque. Example: 5 with Left gives force (-10,0,0) and torque (0,0,5); with
	/// Right, (10,0,0) and (0,0,-5).
	/// </summary>
	public float fallingIntensity;
	
	
	
	/// <summary>
	/// The container must be found before checkDiceType, which parents the new die to it.
	/// </summary>
	void Awake()
	{
		gamePieceContainer = GameObject.Find("GAMEOBJECT_CONTAINER");
		gameControlObject = GameObject.Find ("GAME_CONTROLLER");
		gameControlScript = (Game_Controller)gameControlObject.GetComponent("Game_Controller");
		checkDiceType(diceType);		
	}
	
	
	
	
	
	/// <summary>
	/// Public, so each further call spawns another die. The parameter shadows the diceType field,
	/// so callers choose the type without changing the gizmo color.
	/// </summary>
	public void checkDiceType(DiceType diceType)
	{
		
		
		switch (diceType)
		{

			
			case DiceType.Red:
			GameObject redDice = (GameObject)Instantiate(redPrefab, this.transform.position - new Vector3(0,0,0), this.transform.rotation);
			// Starts the die at rest, so only forces applied after this move it.
			redDice.rigidbody.velocity = Vector3.zero;
			redDice.rigidbody.angularVelocity = Vector3.zero;
			
			if(allowMovementOnZ == true)
			{
			redDice.rigidbody.constraints = RigidbodyConstraints.None;
			}
			
			redDice.transform.parent = gamePieceContainer.transform;
			
			
			if(fallType == FallingType.Left)
			{
			// Writes through the rigidbody's ConstantForce without a check, so each dice prefab
			// needs that component.
			redDice.rigidbody.constantForce.force = Vector3.right * -10;
            redDice.rigidbody.constantForce.relativeTorque = new Vector3(0, 0, fallingIntensity);
			}
			else if(fallType == FallingType.Right)
			{
			redDice.rigidbody.constantForce.force = Vector3.right * 10;
            redDice.rigidbody.constantForce.relativeTorque = new Vector3(0, 0,-fallingIntensity);
			}
			else if(fallType == FallingType.None)
			{
			// None cancels any force and torque the prefab's ConstantForce started with.
			redDice.rigidbody.constantForce.force = new Vector3(0,0,0);
            redDice.rigidbody.constantForce.relativeTorque = new Vector3(0, 0,0);
			}
			
			break;

			
			// Green, White and RedTimed repeat the Red steps with their own prefabs; only the
			// order of parenting and zeroing differs.
			case DiceType.Green:
			
			GameObject greenDice = (GameObject)Instantiate(greenPrefab, this.transform.position - new Vector3(0,0,0), this.transform.rotation);
			greenDice.transform.parent = gamePieceContainer.transform;
			greenDice.rigidbody.velocity = Vector3.zero;
			greenDice.rigidbody.angularVelocity = Vector3.zero;
			
			
			
			if(allowMovementOnZ == true)
			{
			greenDice.rigidbody.constraints = RigidbodyConstraints.None;
			}
			
			
			if(fallType == FallingType.Left)
			{
			greenDice.rigidbody.constantForce.force = Vector3.right * -10;
            greenDice.rigidbody.constantForce.relativeTorque = new Vector3(0, 0, fallingIntensity);
			}
			else if(fallType == FallingType.Right)
			{
			greenDice.rigidbody.constantForce.force = Vector3.right * 10;
            greenDice.rigidbody.constantForce.relativeTorque = new Vector3(0, 0,-fallingIntensity);
			}
			else if(fallType == FallingType.None)
			{
			greenDice.rigidbody.constantForce.force = new Vector3(0,0,0);
            greenDice.rigidbody.constantForce.relativeTorque = new Vector3(0, 0,0);
			}
			
			break;
			
			
			case DiceType.White:
			GameObject whiteDice = (GameObject)Instantiate(whitePrefab, this.transform.position - new Vector3(0,0,0), this.transform.rotation);
			whiteDice.transform.parent = gamePieceContainer.transform;
			
			whiteDice.rigidbody.velocity = Vector3.zero;
			whiteDice.rigidbody.angularVelocity = Vector3.zero;
			
			if(allowMovementOnZ == true)
			{
			whiteDice.rigidbody.constraints = RigidbodyConstraints.None;
			}
			
			
			if(fallType == FallingType.Left)
			{
			whiteDice.rigidbody.constantForce.force = Vector3.right * -10;
            whiteDice.rigidbody.constantForce.relativeTorque = new Vector3(0, 0, fallingIntensity);
			}
			else if(fallType == FallingType.Right)
			{
			whiteDice.rigidbody.constantForce.force = Vector3.right * 10;
            whiteDice.rigidbody.constantForce.relativeTorque = new Vector3(0, 0,-fallingIntensity);
			}
			else if(fallType == FallingType.None)
			{
			whiteDice.rigidbody.constantForce.force = new Vector3(0,0,0);
            whiteDice.rigidbody.constantForce.relativeTorque = new Vector3(0, 0,0);
			}
			
			break;
			
			
			
			
			
			case DiceType.RedTimed:
			GameObject redTimedDice = (GameObject)Instantiate(timedRedPrefab, this.transform.position - new Vector3(0,0,0), this.transform.rotation);
			redTimedDice.transform.parent = gamePieceContainer.transform;
			
			redTimedDice.rigidbody.velocity = Vector3.zero;
			redTimedDice.rigidbody.angularVelocity = Vector3.zero;
			
			
			
			if(allowMovementOnZ == true)
			{
			redTimedDice.rigidbody.constraints = RigidbodyConstraints.None;
			}
			
			if(fallType == FallingType.Left)
			{
			redTimedDice.rigidbody.constantForce.force = Vector3.right * -10;
            redTimedDice.rigidbody.constantForce.relativeTorque = new Vector3(0, 0, fallingIntensity);
			}
			else if(fallType == FallingType.Right)
			{
			redTimedDice.rigidbody.constantForce.force = Vector3.right * 10;
            redTimedDice.rigidbody.constantForce.relativeTorque = new Vector3(0, 0,-fallingIntensity);
			}
			else if(fallType == FallingType.None)
			{
			redTimedDice.rigidbody.constantForce.force = new Vector3(0,0,0);
            redTimedDice.rigidbody.constantForce.relativeTorque = new Vector3(0, 0,0);
			}
			break;
			
			
			
			// None leaves the point empty; OnDrawGizmos then shows only its grey cube.
			case DiceType.None:
			break;
		}
		
	}
	/// <summary>
	/// A translucent grey cube is always drawn. A 0.7-alpha cube tinted by diceType goes over it:
	/// red, magenta for RedTimed, green or white.
	/// </summary>
	void OnDrawGizmos()
	{
	
		Gizmos.color = new Color(0.5f,0.5f,0.5f,0.2f);
		Gizmos.DrawCube (transform.position, new Vector3(1f,1f,1f));
		
		switch (diceType)
		{
			
			
			case DiceType.Red:
			Gizmos.color = new Color(1f,0f,0f,0.7f);
			Gizmos.DrawCube (transform.position, new Vector3(1f,1f,1f));
			break;
			
			case DiceType.RedTimed:
			Gizmos.color = new Color(1f,0f,1f,0.7f);
			Gizmos.DrawCube (transform.position, new Vector3(1f,1f,1f));
			break;
			
			case DiceType.Green:
			Gizmos.color = new Color(0f,1f,0f,0.7f);
			Gizmos.DrawCube (transform.position, new Vector3(1f,1f,1f));
			break;
			
			case DiceType.White:
			Gizmos.color = new Color(1f,1f,1f,0.7f);
			Gizmos.DrawCube (transform.position, new Vector3(1f,1f,1f));
			break;
			
			case DiceType.None:
			break;
		}
	
	}
	
	
}
