/*
 * Gives other objects or events a parameterless public method that destroys the game object this
 * component is attached to.
 */
using UnityEngine;

public class AnimationDestroy : MonoBehaviour
{
	//Unity functions
	//****************************************************

	public void DestroyMe(){
		Destroy (gameObject);
	}

	//Unity functions
	//****************************************************
	
}
