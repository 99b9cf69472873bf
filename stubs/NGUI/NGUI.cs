// Stand-in for the NGUI interface widgets the scripts use: a label's text, a joystick's position
// (which the start program sets for the touch) and the position tween with its base UITweener.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UIJoystick : MonoBehaviour {
	public Vector2 position;
}

// Runs on real time, so menus move while the game is paused.
public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	float factor;
	float direction;

	public void ResetToBeginning () {
		factor = 0;
		Sample(factor);
	}

	public void PlayForward () { direction = 1; }
	public void PlayReverse () { direction = -1; }

	void Update () {
		if (direction == 0) return;
		factor = System.Math.Clamp(factor + direction * Time.unscaledDeltaTime / duration, 0f, 1f);
		Sample(factor);
	}

	protected abstract void Sample (float f);
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;
	protected override void Sample (float f) { transform.localPosition = from + (to - from) * f; }
}
