/*
 * Unity component whose Start and Update callbacks are empty, adding no behavior.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public class AudioManager : MonoBehaviour 
{
	void Start () 
	{
		
	}
	

	void Update () 
	{
		
	}
}
