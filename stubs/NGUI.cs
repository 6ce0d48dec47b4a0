// Stand-in for NGUI, a Unity UI package no registry serves: UIRoot, UIWidget, UILabel and UITweener,
// written from the game's calls. This is not NGUI's code.
using UnityEngine;

public class UIRoot : MonoBehaviour { }

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
	public Font trueTypeFont;
}

// Plays while enabled; PlayForward starts it, ResetToBeginning puts it back at the start.
public class UITweener : MonoBehaviour
{
	public float tweenFactor;
	public float duration = 1f;

	public void PlayForward() => enabled = true;
	public void ResetToBeginning() => tweenFactor = 0f;

	void Update() => tweenFactor = Mathf.Min(1f, tweenFactor + Time.deltaTime / duration);
}
