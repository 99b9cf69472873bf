/*
 * Each frame while Escape is held, status 0 closes help and opens the exit popup, and status 2
 * closes the menu.
 */
using UnityEngine;

public class ForEsc : MonoBehaviour {

		public GameObject messageReceiver;
	//This for Button ESC
	void Update () {
		if (Input.GetKey(KeyCode.Escape))
		{
			if (ProjectData.currentStatus == 0) {
						messageReceiver.SendMessage ("CloseHelp");
						messageReceiver.SendMessage ("OpenPopupExit");
				}
			else if(ProjectData.currentStatus == 2 ){
						messageReceiver.SendMessage ("CloseMenu");
				}
		}

	}//===============
}
