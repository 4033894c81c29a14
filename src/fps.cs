/*
 * Shows the frame time and frame rate in the top-left corner when fps_enable is set, computed from
 * a smoothed delta time.
 */
using UnityEngine;

public class fps : MonoBehaviour 
{
	public bool fps_enable;
	float deltaTime = 0.0f;

	void Update () 
	{
		// Each frame this closes 10% of the gap to the latest delta, which damps spikes.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI()
	{
		if(fps_enable)
		{
			int w = Screen.width, h = Screen.height;
			GUIStyle style = new GUIStyle();
			Rect rect = new Rect(0, 0, w, h * 2 / 100);
			style.alignment = TextAnchor.UpperLeft;
			style.fontSize = h * 4 / 100;
			style.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f);
			float msec = deltaTime * 1000.0f;
			float fps = 1.0f / deltaTime;
			string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
			GUI.Label(rect, text, style);
		}
	}

	void toggleFPS()
	{
		fps_enable = !fps_enable;
	}
}
