using UnityEngine;

public class FadeInOut : MonoBehaviour
{
	public Texture2D fadeOutTexture;
	
	public float drawDepth = -1000.0f;
	
	private float alpha = 1.0f;
	/// <summary>
	/// fadeDir and fadeSpeed are static, so every FadeInOut shares them and the last fadeIn or
	/// fadeOut call wins.
	/// </summary>
	[System.NonSerialized]
	public static int fadeDir;
	
	[System.NonSerialized]
	public static float fadeSpeed = 0.3f;	
	
	public float fadeInSpeed;
	public float fadeOutSpeed;
	
	// Use this for initialization
	void Start(){
		Color startColor = GUI.color;
		startColor.a = 0;
		GUI.color = startColor;
		fadeIn();
	}
	
	void OnGUI()
	{
		// Alpha rises when fading out and falls when fading in, clamped to the range 0 to 1; it steps
		// once a frame, on the repaint event, though OnGUI runs for every GUI event.
		if (Event.current.type == EventType.Repaint)
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		
		alpha = Mathf.Clamp01(alpha);
		
		Color guiColor = GUI.color;
		guiColor.a = alpha;
		GUI.color = guiColor;
		
		GUI.depth = (int)drawDepth;
		
		// Two extra pixels make sure the overlay covers the screen edges.
		GUI.DrawTexture(new Rect(0,0, Screen.width + 2, Screen.height + 2), fadeOutTexture);
	}
	
	public void fadeIn(){
		fadeSpeed = fadeInSpeed; //The size of the steps to get to the destination colour.
		fadeDir = -1;// -1 = "Fade In", 1 = "Fade Out"
	}
		
	
	public void fadeOut(){
		fadeSpeed = fadeOutSpeed; //The size of the steps to get to the destination colour.
		fadeDir = 1;// -1 = "Fade In", 1 = "Fade Out"
	}
}
