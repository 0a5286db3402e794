using UnityEngine;

public class DiceDestruction : MonoBehaviour
{
	private GameObject sceneCamera;
	public GameObject ParticleFX;
	private GameObject sfxManager;
	private float distance = 100.0f;
	public float radius = 5.0f;
	public float power = 10.0f;	
	
	
	private GameObject gameControllerObject;
	private Game_Controller gameControlScript;
	
	public bool canBeFrozen;
	private bool wasFrozen;
	
	// Use this for initialization
	void Start () {
		if(GameObject.Find("SOUND_MANAGER") != null) sfxManager = GameObject.Find("SOUND_MANAGER");
		else sfxManager = GameObject.Find("GAME_CONTROLLER");
		sceneCamera = GameObject.Find("3D_Camera");
		gameControllerObject = GameObject.Find("GAME_CONTROLLER");
		gameControlScript = (Game_Controller)gameControllerObject.GetComponent("Game_Controller");
	}

	// A function to send to the Game_Controller script a message to destroy all dice or freeze a white die
	void DestroyDie () {
		// A die that has already been frozen ignores further taps, so it is never popped
		// afterwards.
		if (wasFrozen == true)
			return;
		// With no moves left a tap does nothing; this keeps currentMoves from dropping below zero.
		if(gameControlScript.currentMoves <= 0) return;
		if (gameControlScript.guiShown == true)
			return;
		// A freezable die is frozen instead of popped and costs no move.
		if (canBeFrozen == true) {
			gameObject.SendMessage("FreezeDice");
			wasFrozen = true;
		}else if(canBeFrozen == false){
			sfxManager.SendMessage("PlaySound", "popsound");
			sceneCamera.SendMessage("Shake");
			Instantiate(ParticleFX, transform.position + new Vector3 (0,0,-1), transform.rotation);
			gameControlScript.SendMessage("RemoveWhiteDice");
			// Each pop costs one move; the removal above adds its 50 points.
			gameControlScript.currentMoves--; 
			
			
			// The die is deactivated last, after the effect has been spawned at its position.
			gameObject.SetActiveRecursively(false);
			// Records when the last move happened, for use by Game_Controller.
			gameControlScript.lastMoveTime = Time.time;
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
}
