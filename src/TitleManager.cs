/*
 * Loads mainScene after countDown seconds, but only if ReadyStart has already run 0.5 seconds
 * after Start.
 */
using UnityEngine;

public class TitleManager : MonoBehaviour {

	private bool readyStart;

	public float countDown = 3f;

	public string mainScene=string.Empty;

	void Start () {
		Invoke("GotoMainScene", countDown);
		Invoke("ReadyStart", 0.5f);
	}

	public void GotoMainScene()
	{
		// Calls made in the first 0.5 seconds do nothing, and a countDown under 0.5 means the
		// scene never loads.
		if(readyStart)
		{
			Application.LoadLevel(mainScene);
		}
	}

	private void ReadyStart()
	{
		readyStart = true;
	}

}
