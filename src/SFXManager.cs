/*
 * Plays the game's sound effects by name: PlaySound compares the string against fixed keys and
 * plays the matching clip once on the object's own audio source. Most win and lose keys also
 * schedule a voiceover through Invoke, after a delay of 1.25 to 2.5 seconds, and those voiceover
 * methods play on the separate voiceoversSource. Start keeps the object alive across scene loads
 * unless it is named GAME_CONTROLLER. All clips and the voiceover source are public fields, so
 * their values come from outside this code.
 */
using UnityEngine;

public class SFXManager : MonoBehaviour {

	
	public AudioClip popsound;
	public AudioClip fallsound;
	public AudioClip explodesound;
	
	public AudioClip winsound1;
	public AudioClip winsound2;
	public AudioClip winsound3;
	public AudioClip winsound4;
	
	public AudioClip winVoiceover1;
	public AudioClip winVoiceover2;
	public AudioClip winVoiceover3;
	public AudioClip winVoiceover4;
	
	public AudioClip losesound1;
	public AudioClip losesound2;
	public AudioClip losesound3;
	public AudioClip losesound4;
	
	public AudioClip loseVoiceover1;
	public AudioClip loseVoiceover2;
	public AudioClip loseVoiceover3;
	public AudioClip loseVoiceover4;
	public AudioClip loseVoiceover5;
	public AudioClip loseVoiceover6;
	public AudioClip loseVoiceover7;

	public AudioClip pts1;
	public AudioClip pts2;
	public AudioClip pts3;
	public AudioClip reddieexplode;

	/// <summary>
	/// Used by every Play*Voiceover method; the outoftime4 key also plays its clip here rather than
	/// on the object's own source.
	/// </summary>
	public AudioSource voiceoversSource;

	

	// Use this for initialization
	void Start () {

		// The controller-named instance stays tied to its scene, while any other copy persists
		// through DontDestroyOnLoad.
		if (gameObject.name == "GAME_CONTROLLER") {
			
		} else {
			DontDestroyOnLoad (gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// These are targets of the string-based Invoke calls in PlaySound, which find the method by
	/// name, so renaming one stops its delayed voiceover.
	/// </summary>
	void PlayVoiceover1 (){
		voiceoversSource.PlayOneShot(winVoiceover1, 1F);
	}

	void PlayVoiceover2 (){
		voiceoversSource.PlayOneShot(winVoiceover2, 1F);
	}

	void PlayVoiceover3 (){
		voiceoversSource.PlayOneShot(winVoiceover3, 1F);
	}

	void PlayVoiceover4 (){
		voiceoversSource.PlayOneShot(winVoiceover4, 1F);
	}

	void PlayLoseVoiceover1 (){
		voiceoversSource.PlayOneShot(loseVoiceover1, 1F);
	}

	void PlayLoseVoiceover2 (){
		voiceoversSource.PlayOneShot(loseVoiceover2, 1F);
	}
	void PlayLoseVoiceover3 (){
		voiceoversSource.PlayOneShot(loseVoiceover3, 1F);
	}
	void PlayLoseVoiceover4 (){
		voiceoversSource.PlayOneShot(loseVoiceover4, 1F);
	}
	void PlayLoseVoiceover5 (){
		voiceoversSource.PlayOneShot(loseVoiceover5, 1F);
	}
	void PlayLoseVoiceover6 (){
		voiceoversSource.PlayOneShot(loseVoiceover6, 1F);
	}
	void PlayLoseVoiceover7 (){
		voiceoversSource.PlayOneShot(loseVoiceover7, 1F);
	}

	/// <summary>
	/// Each key has its own if with no else, and the keys are distinct, so a call matches at most
	/// one branch. Matching is exact and case-sensitive, and an unknown name plays nothing.
	/// </summary>
	public void PlaySound(string name){
		if(name =="points1") {
			// gameObject.audio is the AudioSource component attached to this object.
			gameObject.audio.PlayOneShot(pts1, 1F);
		}
		if(name =="points2") {
			gameObject.audio.PlayOneShot(pts2, 1F);
		}
		if(name =="points3") {
			gameObject.audio.PlayOneShot(pts3, 1F);
		}
		if(name =="reddieexplode") {
			gameObject.audio.PlayOneShot(reddieexplode, 1F);
		}
		if(name =="popsound") {
			gameObject.audio.PlayOneShot(popsound, 1F);
		}
		if(name =="fallsound") {
			gameObject.audio.PlayOneShot(fallsound, 1F);
		}
		if(name =="explodesound") {
			gameObject.audio.PlayOneShot(explodesound, 1F);
		}
		// Example: "winsound2" plays winsound2 at once and winVoiceover2 two seconds later on
		// voiceoversSource.
		if(name =="winsound1") {
			gameObject.audio.PlayOneShot(winsound1, 1F);
			Invoke ("PlayVoiceover1", 1.5F);
		}
		if(name =="winsound2") {
			gameObject.audio.PlayOneShot(winsound2, 1F);
			Invoke ("PlayVoiceover2", 2F);
		}
		if(name =="winsound3") {
			gameObject.audio.PlayOneShot(winsound3, 1F);
			Invoke ("PlayVoiceover3", 1.5F);
		}
		if(name =="winsound4") {
			gameObject.audio.PlayOneShot(winsound4, 1F);
			Invoke ("PlayVoiceover4", 2.5F);
		}
		// Out-of-time keys 1 to 3 pair each lose sound with the same-numbered lose voiceover,
		// using delays of 2, 1.5 and 1.25 seconds.
		if(name =="outoftime1") {
			gameObject.audio.PlayOneShot(losesound1, 1F);
			Invoke ("PlayLoseVoiceover1", 2F);
		}
		if(name =="outoftime2") {
			gameObject.audio.PlayOneShot(losesound2, 1F);
			Invoke ("PlayLoseVoiceover2", 1.5F);
		}
		if(name =="outoftime3") {
			gameObject.audio.PlayOneShot(losesound3, 1F);
			Invoke ("PlayLoseVoiceover3", 1.25F);
		}
		// This lose key schedules no voiceover and plays on voiceoversSource instead.
		if(name =="outoftime4") {
			voiceoversSource.PlayOneShot(losesound4, 1F);
		}
		// Out-of-moves keys reuse lose sounds 1 to 3 but follow them with voiceovers 4, 6 and 7.
		if(name =="outofmoves1") {
			gameObject.audio.PlayOneShot(losesound1, 1F);
			Invoke ("PlayLoseVoiceover4", 1.5F);
		}
		if(name =="outofmoves2") {
			gameObject.audio.PlayOneShot(losesound2, 1F);
			Invoke ("PlayLoseVoiceover6", 2F);
		}
		if(name =="outofmoves3") {
			gameObject.audio.PlayOneShot(losesound3, 1F);
			Invoke ("PlayLoseVoiceover7", 1.5F);
		}
		// These keys produce the same sound and voiceover pairs as the out-of-moves keys, but
		// every delay is 1.5 seconds.
		if(name =="losesound1") {
			gameObject.audio.PlayOneShot(losesound1, 1F);
			Invoke ("PlayLoseVoiceover4", 1.5F);
		}
		if(name =="losesound2") {
			gameObject.audio.PlayOneShot(losesound2, 1F);
			Invoke ("PlayLoseVoiceover6", 1.5F);
		}
		if(name =="losesound3") {
			gameObject.audio.PlayOneShot(losesound3, 1F);
			Invoke ("PlayLoseVoiceover7", 1.5F);
		}
	}
}
