/*
 * Draws a smoothed frame time and FPS in red at the top left.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	float deltaTime = 0.0f;

	void Update()
	{
		// Moves the estimate 10% toward the latest unscaled frame time, e.g. 0.02 toward 0.03
		// gives 0.021, which damps jitter.
		deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
	}

	void OnGUI()
	{        	
		int w = Screen.width, h = Screen.height;
		GUIStyle style = new GUIStyle();

		Rect rect = new Rect(0f, 0f, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 2 / 50;
		style.normal.textColor = new Color (1.0f, 0f, 0f, 1.0f);
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);
	}
}
