/*
 * Moves a lily pad with SmoothDamp, either once toward goto_target or back and forth between
 * init_pos and goto_target. It can also move antitoon children back under the loaders object.
 */
using UnityEngine;

public class lilypond : MonoBehaviour 
{
	public bool goto_enable;
	public bool cyclic;
	private bool gotoA;
	/// <summary>
	/// In cyclic mode the pad heads for init_pos first.
	/// </summary>
	private bool gotoB = true;
	public float speed = 1;
	private float timer_delay;
	public Transform goto_target;
	public Transform init_pos;
	public Transform[] add_children;
	private Vector3 vel = Vector3.zero;

	void Awake()
	{
	
	}

	void Start ()
	{
	
	}

	void Update () 
	{
		timer_delay = timer_delay + Time.deltaTime;

		if(!cyclic)
		{
			if(goto_enable == true)
			{
				// speed is the SmoothDamp smoothing time, so larger values move slower; vel
				// carries velocity between frames.
				transform.position = Vector3.SmoothDamp(transform.position,goto_target.position,ref vel,speed);	
			}
		}
		else // ping pong
		{
			if(goto_enable == true)
			{
				// A leg ends when the squared distance falls to 0.5, about 0.71 units. The next
				// leg then waits 0.5 s.
				if(gotoA == true && timer_delay > 0.5f)
				{
					if(Vector3.SqrMagnitude(transform.position - goto_target.position) > 0.5f)
					{
						transform.position = Vector3.SmoothDamp(transform.position,goto_target.position,ref vel,speed);
					}
					else
					{
						gotoA = false;
						gotoB = true;
						timer_delay = 0;
					}
				}
				
				// This is not an else: the branch above zeroes timer_delay when it switches, so
				// this leg cannot start in the same frame.
				if(gotoB == true && timer_delay > 0.5f)
				{
					if(Vector3.SqrMagnitude(transform.position - init_pos.position) > 0.5f)
					{
						transform.position = Vector3.SmoothDamp(transform.position,init_pos.position,ref vel,speed);
					}
					else
					{
						gotoA = true;
						gotoB = false;
						timer_delay = 0;
					}
				}
			}
		}
	}

	public void restore_children_parent()
	{
		if(add_children.Length > 0)
		{
			foreach (Transform add_child in add_children) // move antitoons back under the loaders object
			{
				// Children whose names lack antitoon, or any child when the loaders object is
				// absent, stay where they are.
				if(add_child.name.Contains ("antitoon") && GameObject.Find("antitoons_loaders"))
				{
					add_child.SetParent(GameObject.Find("antitoons_loaders").gameObject.transform, true);
				}
			}
		}
	}
}
