/*
 * Holds a serializable jump force setting; the component itself does nothing.
 */
using UnityEngine;

[System.Serializable]
public class jumper_params 
{	
	public float force = 1.0f;
}

public class jumper : MonoBehaviour 
{
	public jumper_params _jumper_params;

	void Awake()
	{
	
	}

	void Update () 
	{
	
	}
}
