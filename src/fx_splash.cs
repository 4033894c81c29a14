/*
 * Fades a splash mesh's alpha to zero and keeps the splash 0.2 units above any water_splash
 * surface within 5 units above or below.
 */
using UnityEngine;

public class fx_splash : MonoBehaviour 
{
	private SkinnedMeshRenderer smr;
	private Material mat1;
	private Color m1_Color;
	public LayerMask rayLayerMask;	// for raycasting
	private float alpha = 1.0f;
	private float fadeSpeed = 0.65f;

	void Start () 
	{
		// Needs a child at this path that has a SkinnedMeshRenderer.
		smr = transform.Find("splash_offset/splash_mesh").GetComponent<SkinnedMeshRenderer>();
		mat1 = smr.material;
		m1_Color = mat1.color;
	}

	void Update () 
	{
		// fade out
		if(alpha > 0)
		{
			// At 0.65 per second, alpha reaches zero in about 1.5 s.
			alpha -= fadeSpeed * Time.deltaTime;
			mat1.color = new Color(m1_Color.r,m1_Color.g,m1_Color.b,alpha);
		}

		RaycastHit hit;
		hit = new RaycastHit();
		// The upward cast finds a surface the splash has sunk under, and the downward cast finds
		// one it floats over. Both match on name, not tag.
		if (Physics.Raycast (transform.position,transform.up, out hit,5,rayLayerMask))
		{
			if(hit.transform.name.Contains ("water_splash"))
			{
				transform.position = new Vector3(transform.position.x, hit.point.y + 0.2f, transform.position.z);
			}
		}

		if (Physics.Raycast (transform.position,-transform.up, out hit,5,rayLayerMask))
		{
			if(hit.transform.name.Contains ("water_splash"))
			{
				transform.position = new Vector3(transform.position.x, hit.point.y + 0.2f, transform.position.z);
			}
		}
	}
}
