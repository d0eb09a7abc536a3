/*
 * Lowers the required Light's intensity by LightMult units per second, every frame.
 */
using UnityEngine;

[RequireComponent (typeof(Light))]
public class FlashLight : MonoBehaviour 
{
	public float LightMult = 2.0f;
	
	void Update () 
	{
		if(!light)
		{
			return ;
		}
		
		light.intensity -= LightMult*Time.deltaTime;
	}
}
