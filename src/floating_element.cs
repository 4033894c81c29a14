/*
 * Bobs an object on a sine wave along local y or z. While the player is inside its trigger, it
 * also sinks up to 2 units, and it rises back once they leave.
 */
using UnityEngine;

public class floating_element : MonoBehaviour 
{
	private float initPos;
	public string height_axis = "y";
	public float speed = 1;
	public float collidePos;
	public float col_timer = 1;
	private float random_value;
	public float height_factor;
	public float height_offset;
	public bool is_colliding;

	void Start () 
	{
		// Taken from the axis the platform bobs on.
		initPos = transform.localPosition.y;
		if(height_axis == "z") {initPos = transform.localPosition.z;}
		// A random phase offset between 0 and 3 keeps neighbouring platforms from bobbing in step.
		random_value = Random.value * 3;
	}

	void OnTriggerEnter (Collider obj) 
	{
		if(obj.transform.tag == "Player")
		{
			is_colliding = true;
		}
	}

	void OnTriggerExit (Collider obj) 
	{
		if(obj.transform.tag == "Player")
		{
			is_colliding = false;
			col_timer = 1;
		}
	}

	void Update () 
	{
		if(is_colliding)
		{
			col_timer += Time.deltaTime;	
			// Sinks at 2 units per second down to -2, so after 0.5 s of standing collidePos is -1.
			collidePos -= Time.deltaTime*2;
			collidePos = Mathf.Clamp(collidePos, -2, 0);
		}

		if(!is_colliding)
		{
			collidePos += Time.deltaTime*2;
			collidePos = Mathf.Clamp(collidePos, -10, 0);
		}

		// vertical move
		if(height_axis == "y")
		{
			// The height is the rest height plus the sink offset, height_offset and the sine term.
			// Any height_axis other than y or z leaves the position untouched.
			transform.localPosition = new Vector3(transform.localPosition.x, collidePos + initPos + height_offset + (Mathf.Sin((Time.time+random_value)*speed))*height_factor, transform.localPosition.z);
		}
		
		if(height_axis == "z")
		{
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, collidePos + initPos + height_offset + (Mathf.Sin((Time.time+random_value)*speed))*height_factor);
		}
	}
}
