/*
 * Removes its game object a set number of seconds after it starts.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour { 

/// <summary>
/// Delay in seconds, counted from Start, before destruction.
/// </summary>
public float destoryTime ;
	
	void Start () {
		// 自动销毁
		 Destroy(gameObject, destoryTime);
	}
}
