using UnityEngine;

/// <summary>
/// Receives the ReplayTween and ReverseTween messages that MenuManager sends to its panels.
/// </summary>
public class TweenControl : MonoBehaviour {

	void ReplayTween () {
		UITweener tween = GetComponent<UITweener>();
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	void ReverseTween () {
		GetComponent<UITweener>().PlayReverse();
	}
}
