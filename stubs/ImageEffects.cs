// Stand-in for Unity Standard Assets image effects (UnityStandardAssets.ImageEffects): settings only, there is no renderer so they draw nothing.
using UnityEngine;

namespace UnityStandardAssets
{
	internal static class StandardAssetsMarker { }
}

namespace UnityStandardAssets.ImageEffects
{
	/// <summary>
	/// Empty here, whereas Unity's PostEffectsBase checks hardware support and creates the effect
	/// materials before rendering.
	/// </summary>
	public class PostEffectsBase : MonoBehaviour { }
	public class ImageEffectBase : MonoBehaviour { }

	public class Bloom : PostEffectsBase
	{
		public float intensity = 0.5f;
		public float threshold = 0.5f;
	}

	public class SunShafts : PostEffectsBase
	{
		public float sunShaftIntensity = 1.15f;
		public float sunShaftBlurRadius = 2.5f;
		public Transform sunTransform;
		public Color sunColor = Color.white;
	}

	public class MotionBlur : ImageEffectBase
	{
		public float blurAmount = 0.8f;
		public bool extraBlur = false;
	}

	public class Twirl : ImageEffectBase
	{
		public Vector2 radius = new Vector2(0.3f, 0.3f);
		public float angle = 50;
		public Vector2 center = new Vector2(0.5f, 0.5f);
	}
}
