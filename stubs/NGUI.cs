// Stand-in for NGUI, the UI kit of the game's screens: labels, sliders, toggles, buttons, panels,
// textures and tweens. A click on a widget is the message OnClick sent to its object.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	public float value;
	public float sliderValue { get { return value; } set { this.value = value; } }
}

public class UIToggle : MonoBehaviour
{
	public bool value = true;
	void OnClick() { value = !value; }
}

public class UIButton : MonoBehaviour { }

public class UIPanel : MonoBehaviour { }

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

/// <summary>A click sends functionName to target, or to its own object when no target is set.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	void OnClick() { (target ?? gameObject).SendMessage(functionName); }
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
	}

	void OnClick() { if (onClick != null) onClick(gameObject); }
}

/// <summary>Moves its value from `from` to `to` over duration seconds of real time, or back, then stops.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	float factor;
	int direction = 1;

	public void Play() { Play(true); }

	public void Play(bool forward)
	{
		direction = forward ? 1 : -1;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		factor = direction > 0 ? 0 : 1;
		Sample(factor);
	}

	void Update()
	{
		factor = Math.Clamp(factor + direction * Engine.frameLength / duration, 0, 1);
		Sample(factor);
		if (factor == (direction > 0 ? 1 : 0))
			enabled = false;
	}

	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenAlpha : UITweener
{
	public float from = 1, to = 1, value = 1;
	protected override void Sample(float f) { value = from + (to - from) * f; }
}
