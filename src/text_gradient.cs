using UnityEngine;
using UnityEngine.UI;

// Two-colour gradient on a UI Text: color1 at the start of the angle (top, left, or top-left corner), color2 at its
// end, blended with the Text's own colour. Callers change color1/color2 every frame (fades, blinks), so the corner
// colours are worked out again each LateUpdate, after the scripts and coroutines of the frame.
public class text_gradient : MonoBehaviour {
	public GradientAngle angle = GradientAngle.Vertical;
	public GradientBlend blend = GradientBlend.Mix;
	public Color color1 = Color.white;
	public Color color2 = Color.black;

	// vertex colours of the text's corners: top-left, top-right, bottom-right, bottom-left
	[HideInInspector]
	public Color[] corner_colors = new Color[4];

	private Text text;

	private void Awake(){
		text = GetComponent<Text>();
		LateUpdate();
	}

	private void LateUpdate(){
		Color mid = Color.Lerp(color1, color2, 0.5f);
		if(angle == GradientAngle.Vertical){
			set_corners(color1, color1, color2, color2);
		}
		if(angle == GradientAngle.Horizontal){
			set_corners(color1, color2, color2, color1);
		}
		if(angle == GradientAngle.Diagonal){
			set_corners(color1, mid, color2, mid);
		}
	}

	private void set_corners(Color tl, Color tr, Color br, Color bl){
		corner_colors[0] = blend_color(tl);
		corner_colors[1] = blend_color(tr);
		corner_colors[2] = blend_color(br);
		corner_colors[3] = blend_color(bl);
	}

	// Mix puts the gradient colour in place of the text's colour; Add and Multiply combine the two.
	private Color blend_color(Color grad){
		if(blend == GradientBlend.Add){
			return text.color + grad;
		}
		if(blend == GradientBlend.Multiply){
			return text.color * grad;
		}
		return grad;
	}
}
