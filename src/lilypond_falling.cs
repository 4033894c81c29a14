/*
 * Drops a lily pad once col_floor is set: after a 0.5 s wait it falls ever faster. reset_init_pos
 * moves it back and resets its floor colour.
 */
using UnityEngine;

public class lilypond_falling : MonoBehaviour 
{
	public float gravity;
	public float timer;
	public bool falling;
	public bool col_floor;
	public float speed = 1;	// falling speed
	public Vector3 init_pos = Vector3.zero;

	void Start () 
	{
	
	}

	void Update () 
	{
		if(col_floor && !falling)
		{
			falling = true;
			init_pos = transform.position;
		}
		if(falling && timer < 0.5f)
		{
			timer += Time.deltaTime;
		}
		
		if(timer > 0.5f)
		{
			gravity += Time.deltaTime*speed;
			// With speed 1, after 1 s of falling the pad moves about 400 units per second.
			transform.position += new Vector3(0, -gravity*Time.deltaTime*400, 0);
		}
	}

	public void reset_init_pos() // restore lily position
	{
		// Zero means no fall has recorded a start point, so the position is left alone.
		if(init_pos != Vector3.zero)
		{
			transform.position = init_pos;
		}

		falling = false;
		col_floor = false;
		gravity = 0;
		transform.GetComponentInChildren<lilypond_col_floor>().reset_color();
		timer = 0;
	}
}
