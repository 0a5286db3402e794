/*
 * Shows a die's mood by shifting its face texture according to how far the die has moved from
 * where it started, with an occasional timed blink. Start records the start position and schedules
 * blinks, Update picks the face each frame, and checkFaceType applies that face as a texture
 * offset.
 */
using UnityEngine;

public class Die_Control : MonoBehaviour {
	public GameObject materialObject;
	private Material faceMaterial;
	
	public float centerOfMassY;
	public float centerOfMassX;
	
	private Vector3 initialDiePosition;
	private Vector3 currentDiePosition;
	
	public FaceType faceType;
	public float panicThreshold = 0.75f;
	
	private float randomBlinkTime = 2;
	private float lastBlink = 0.01f;
	
	// Use this for initialization
	void Start () {
		faceMaterial = materialObject.renderer.material;
		faceMaterial.SetTextureOffset("_MainTex", new Vector2(0,0));
		rigidbody.centerOfMass = new Vector3 (0, centerOfMassY, 0);
		rigidbody.centerOfMass = new Vector3 (centerOfMassX, centerOfMassY, 0);
		initialDiePosition = transform.position;
		
		// The integer range 200 to 1199 divided by 100 gives a first blink delay of 2.00 to 11.99
		// seconds; for example, 537 becomes 5.37.
		randomBlinkTime = Random.Range(200, 1200);
		randomBlinkTime = randomBlinkTime / 100;
		
		// Later blinks repeat every 10 seconds but only take effect while the face is still Happy.
		if(faceType == FaceType.Happy) InvokeRepeating("Blink", randomBlinkTime, 10);
	}
	
	void Blink()
	{
		if(faceType == FaceType.Happy) 
		{
			faceType = FaceType.HappyBlink;
			lastBlink = Time.time;
		}
	}
	
	// Update is called once per frame
	void Update () {
		checkFaceType(faceType);
		
		currentDiePosition = transform.position;
		
		Vector3 dist = initialDiePosition - currentDiePosition;
		
		// This is the squared length, so the threshold is in squared units: moving 1 unit gives 1
		// > 0.75 and Panic, while 1.5 units gives 2.25 > 1.75 and Panic2.
		float dif = dist.sqrMagnitude;
		
		// Nothing sets a panicked face back, since only HappyBlink returns to Happy.
		if (dif > panicThreshold )
			if(this.gameObject.name == "Red_Game_Piece(Clone)")
				faceType = FaceType.Bloodshot;
			else
				faceType = FaceType.Panic;
		
		if(dif > (panicThreshold +1 ))
			if(this.gameObject.name == "Red_Game_Piece(Clone)")
				faceType = FaceType.Bloodshot;			
			else
				faceType = FaceType.Panic2; 
	
		// A blink shows for 0.2 seconds, then the face returns to Happy.
		if(faceType == FaceType.HappyBlink) {
			if (Time.time - lastBlink <= 0.2){}
			else faceType = FaceType.Happy;
		}		
	}
	
	public void checkFaceType(FaceType faceType)
	{
		switch(faceType)
		{
			case FaceType.Mischievous:
				faceMaterial.SetTextureOffset("_MainTex", new Vector2(0, 0));
				break;
			case FaceType.Bloodshot:
				faceMaterial.SetTextureOffset("_MainTex", new Vector2(0.2f, 0));
				break;
			case FaceType.Panic:
				faceMaterial.SetTextureOffset("_MainTex", new Vector2(0.4f, 0));
				break;
			case FaceType.Happy:
				faceMaterial.SetTextureOffset("_MainTex", new Vector2(0.6f, 0));
				break;
			case FaceType.HappyBlink:
				faceMaterial.SetTextureOffset("_MainTex", new Vector2(0.8f, 0));
				break;
			case FaceType.Panic2:
				faceMaterial.SetTextureOffset("_MainTex", new Vector2(0.2f, -0.2f));
				break;
			case FaceType.TongueOut:
				faceMaterial.SetTextureOffset("_MainTex", new Vector2(0, -0.2f));
				break;
			case FaceType.None:
				print ("No Face Assignment");
				break;
			default:
				break;
		}
	}
}
