using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class lilypond_col_floor : MonoBehaviour 
{
	private bool has_collided;
	public Color emit_color;
	private GameObject lilypond_main;
	private List<Material> materials;
	private Material mat;

	/// <summary>
	/// Expects lilypond_floor and lilypond_mesh under the parent, and lilypond_falling on the
	/// grandparent. .material makes per-renderer copies, so the glow affects only this lily.
	/// </summary>
	void Awake () 
	{
		// get parent
		lilypond_main = transform.parent.parent.gameObject;

		// add materials
		materials = new List<Material>
		{
			// lilypond mesh
			transform.parent.FindChild("lilypond_floor").GetComponentInChildren<MeshRenderer>().material,
			
			// lilypond mesh 2nd floor
			transform.parent.FindChild("lilypond_mesh").GetComponentInChildren<MeshRenderer>().material,
		};
		
		// reset_color rebuilds the material list itself, replacing the one just built.
		reset_color(); // reset emission color
	}
	
	void OnTriggerEnter (Collider obj) 
	{
		if(obj.transform.tag == "Player" && !has_collided)
		{
			has_collided = true;
			// lilypond_falling picks this flag up in its own Update and starts its drop.
			lilypond_main.GetComponent<lilypond_falling>().col_floor = true; // fake falling

			foreach (Material mat in materials)
			{
				// Each material fades from its current emission to emit_color over 0.5 s, once until
				// reset_color.
				StartCoroutine(fade_color(mat,mat.GetColor("_EmissionColor"),emit_color,0.5f));
			}
		}
	}

	void Update () 
	{
		
	}

	IEnumerator fade_color(Material mat, Color col1, Color col2, float time) // color fade transition
	{
		float elapsed_time = 0.0f;
		while (elapsed_time < time) 
		{
			// Emission color only shows while the _EMISSION keyword is enabled.
			mat.EnableKeyword("_EMISSION");
		
			mat.SetColor("_EmissionColor", Color.Lerp(col1, col2, (elapsed_time / time)));
			elapsed_time += Time.deltaTime;
			yield return null;
		}		
		mat.SetColor("_EmissionColor", col2);
	}

	public void reset_color()
	{
		has_collided = false;
		// add materials
		materials = new List<Material>
		{
			// lilypond mesh
			transform.parent.FindChild("lilypond_floor").GetComponentInChildren<MeshRenderer>().material,
			
			// lilypond mesh 2nd floor
			transform.parent.FindChild("lilypond_mesh").GetComponentInChildren<MeshRenderer>().material,
		};

		foreach (Material mat in materials) // reset emissive flag
		{
			// Black emission plus the disabled keyword restores the pad's unlit look before the
			// next touch.
			mat.SetColor("_EmissionColor", Color.black);
			mat.DisableKeyword("_EMISSION");
		}
	}
}
