/*
 * Grows an object from a tiny scale while fading its tint alpha, then destroys it.
 */
using UnityEngine;

public class fx_explode : MonoBehaviour 
{
	private MeshRenderer mr;
	private Material mat;
	private Color col;
	private float increment = 1;
	public float global_scale = 13;
	public float speed = 0.4f;

	void Start () 
	{
		mr = GetComponent<MeshRenderer>();
		mat = mr.material;
		col = mat.GetColor("_TintColor");
		this.transform.localScale = new Vector3(0.01f,0.01f,0.01f);
	}

	void Update () 
	{
		transform.localScale += new Vector3(increment,increment,increment) * Time.deltaTime*global_scale;
		col = new Color(col.r,col.g,col.b, increment);
		mat.SetColor("_TintColor",col);
		// increment is both the growth rate and the alpha. At speed 0.4 it reaches 0 after 2.5 s,
		// which triggers destruction.
		increment += (-Time.deltaTime)*speed;
		increment = Mathf.Clamp(increment,0,100);

		// The clamp above is what lets this exact equality test hit.
		if(increment == 0)
		{
			Destroy(gameObject);
		}
	}
}
