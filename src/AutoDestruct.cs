/*
 * Destroys its own GameObject lifeCycle seconds after Start, using a coroutine that waits in
 * scaled time.
 */
using UnityEngine;
using System.Collections;

public class AutoDestruct : MonoBehaviour 
{
	public float lifeCycle = 3.0f;

	void Start () 
	{
		StartCoroutine("SelfDestroy");

	}
	
	private IEnumerator SelfDestroy()
	{
		yield return new WaitForSeconds(lifeCycle);
		Destroy(gameObject);
	}
}
