using UnityEngine;

/// <summary> 
/// Swaps the mesh between LOD0, LOD1 and LOD2 by the horizontal distance to the camera,
/// and optionally hides the renderer beyond the culling distance.
/// </summary>

[AddComponentMenu("Scripts/Misc/LevelOfDetail")]
[RequireComponent(typeof(MeshFilter))]
public class lod : MonoBehaviour 
{
	public bool enable_LOD_meshes = true;
	public bool animate_far;
	public bool enable_culling_distance;
	public Mesh LOD0;
	public Mesh LOD1;
	public Mesh LOD2;
	public float culling_distance = 250;
	public float UpdateInterval = 2;
	public float DistanceLOD1;
	public float DistanceLOD2;
	private int type;
	private float currentTimeToInterval = 0;
	private int lod_level = 0;
	private bool has_anim;
	private Transform cam;
	private Animator anim;
	private MeshRenderer mr;
	private SkinnedMeshRenderer smr;

	void Start () 
	{
		// Needs a scene object named "camera".
		cam = GameObject.Find("camera").transform;

		if(this.transform.GetComponent<SkinnedMeshRenderer>()) // get character lod
		{
			// For skinned meshes, LOD0 comes from the renderer and overrides the inspector value.
			LOD0 = this.transform.GetComponent<SkinnedMeshRenderer>().sharedMesh;
		}
		
		// get if has animation
		if(gameObject.transform.parent.GetComponent<Animator>())
		{
			// Needs a parent. An Animator on the grandparent, checked next, takes precedence; that
			// check needs a grandparent to exist.
			anim = gameObject.transform.parent.GetComponent<Animator>();
			has_anim = true;
		}
		if(gameObject.transform.parent.parent.GetComponent<Animator>()) // for characters
		{
			anim = gameObject.transform.parent.parent.GetComponent<Animator>();
			has_anim = true;
		}

		// get mesh
		if(GetComponent<MeshRenderer>()) // regular
		{
			mr = GetComponent<MeshRenderer>();
			type = 0;
		}
		if(GetComponent<SkinnedMeshRenderer>()) // characters
		{
			// If both renderer kinds exist, type 1 wins.
			smr = GetComponent<SkinnedMeshRenderer>();
			type = 1;
		}
	}

	void Update()
	{
		// Runs on the first frame, then every UpdateInterval seconds, so changes can take that
		// long to show.
		if (currentTimeToInterval <= 0f) // interval has passed
		{
			// Distance is measured on the XZ plane only; height is ignored.
			float distance = Vector2.Distance(new Vector2(cam.position.x, cam.position.z), new Vector2(gameObject.transform.position.x, gameObject.transform.position.z)); // get distance

			// DistanceLOD1 must be below DistanceLOD2. With both at 0, every distance selects
			// LOD2. lod_level starts at 0, so LOD0 is not assigned until the object has moved to
			// another level and back.
			if(enable_LOD_meshes == true) 
			{
				// high
				if (distance < DistanceLOD1 && lod_level != 0)
				{
					lod_level = 0;
					
					// MeshFilter.mesh gives this object its own mesh instance.
					if(GetComponent(typeof(MeshFilter))) // apply LOD mesh
					{
						((MeshFilter)GetComponent(typeof(MeshFilter))).mesh = LOD0;
					}
					if(GetComponent<SkinnedMeshRenderer>()) // for characters
					{
						GetComponent<SkinnedMeshRenderer>().sharedMesh = LOD0; 
					}
					
					if(has_anim == true)
					{
						anim.enabled = true;
					}
				}
				
				// mid
				if (distance >= DistanceLOD1 && distance < DistanceLOD2 && lod_level != 1) 
				{
					lod_level = 1;
					
					if(GetComponent(typeof(MeshFilter)))
					{
						((MeshFilter)GetComponent(typeof(MeshFilter))).mesh = LOD1;
					}
					if(GetComponent<SkinnedMeshRenderer>()) // for characters
					{
						GetComponent<SkinnedMeshRenderer>().sharedMesh = LOD1; 
					}
					
					if(has_anim == true)
					{
						anim.enabled = true;
					}
				} 
				
				// low distance 
				if (distance >= DistanceLOD2 && lod_level != 2) 
				{
					lod_level = 2;

					if(GetComponent(typeof(MeshFilter)))
					{
						((MeshFilter)GetComponent(typeof(MeshFilter))).mesh = LOD2;
					}
					if(GetComponent<SkinnedMeshRenderer>()) // for characters
					{
						GetComponent<SkinnedMeshRenderer>().sharedMesh = LOD2; 
					}
					
					// The animator is turned off only at LOD2, and only when animate_far is false.
					// Returning to LOD0 or LOD1 turns it back on.
					if(has_anim == true && animate_far == false)
					{
						anim.enabled = false;
					}
				} 
			} // end LOD_meshes
			
			// culling distance
			if(enable_culling_distance == true)
			{
				// Culling is checked separately from LOD swapping and toggles whichever renderer
				// type Start chose.
				if(distance >= culling_distance)
				{
					if(type == 0)
					{
						mr.enabled = false;
					}
					if(type == 1)
					{
						smr.enabled = false;
					}
				}
				else // reenabled culling
				{
					if(type == 0)
					{
						mr.enabled = true;
					}
					if(type == 1)
					{
						smr.enabled = true;
					}
				}
			}
			
			
			// only perform evaluation every few seconds in time with the check for total distance
			currentTimeToInterval = UpdateInterval;

		}
		else
		{
			currentTimeToInterval -= Time.deltaTime;
		}
	}

	private void updateLOD() 
	{
		// -1 makes the next Update evaluate immediately.
		currentTimeToInterval = -1; // force Update to updateLOD!
	}
}
