using UnityEngine;

public static class AudioExtension
{
	/// <summary>
	/// Spawns a temporary object at pos that plays clip once and is destroyed after clip.length /
	/// pitch seconds, when it has played. blend_3d runs from 0 (2D) to 1 (full 3D), and volume falls
	/// linearly to zero at max_dist.
	/// </summary>
	public static AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float vol, float blend_3d, float max_dist, float pitch)
	{
		GameObject tempGO = new GameObject("TempAudio"); // create the temp object
		tempGO.transform.position = pos; // set its position
		AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source
		aSource.playOnAwake = false;
		aSource.volume = vol; // set volume
		aSource.spatialBlend = blend_3d; // set 3d blend
		aSource.rolloffMode = AudioRolloffMode.Linear; // set rolloffMode
		aSource.maxDistance = max_dist; //max distance
		aSource.clip = clip; // define the clip
		aSource.pitch = pitch; // set pitch
		aSource.Play(); // start the sound
		Object.Destroy(tempGO, clip.length / pitch); // destroy object after clip duration at this pitch
		return aSource; // return the AudioSource reference
	}
}
