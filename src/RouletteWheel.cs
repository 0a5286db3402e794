/*
 * Parents each object touching this wheel to the wheel so it moves with it, and unparents the
 * object once contact ends.
 */
using UnityEngine;

[System.Serializable]
public class RouletteWheel : MonoBehaviour{

	void  Start (){
	}


	void  Update (){
	}


	
	void  OnCollisionEnter ( Collision collision  ){
		foreach (var contact in collision.contacts)
        {
            contact.otherCollider.transform.parent = transform; // a Transform (from a gameObject)
        }
	}
	
	
	void  OnCollisionExit ( Collision collisionInfo  ){
		
			collisionInfo .transform.parent = null;
		
	}
}
