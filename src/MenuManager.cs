/*
 * Handles menu buttons: each public method shows or hides panels, starts their tweens through
 * SendMessage and reads or writes ProjectData.currentStatus and Time.timeScale. With status 0 the
 * menu offers exit and help returns to the ready menu. With any other status, opening the menu
 * sets status 2 and freezes time, and closing the menu or help sets status 1 and resumes time.
 * Most handlers first call SetupMenu to fold the setup sub-menu away.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {
	public GameObject popupMenu;
	public GameObject menuReady;
	public GameObject menuInGame;
	public GameObject subMenuConfirm;
	public GameObject menuHelp;
	public GameObject buttonExit;
	public GameObject buttonReplay;
	public GameObject buttonNoAds;
	public GameObject buttonReview;
	public GameObject popupExit;
	public GameObject setupSubMenu;
	public GameObject forEsc;
	public string reviewAddress = "www";
	/// <summary>
	/// True means the next SetupMenu call opens the setup sub-menu; handlers set it false so their
	/// own SetupMenu call closes it, which leaves it true again.
	/// </summary>
	private bool toggleSetup = true;
						
	void Start () {
		popupMenu.SendMessage("ReplayTween");
		menuInGame.SetActive(false);
		subMenuConfirm.SetActive(false);
		menuHelp.SetActive(false);
		buttonExit.SetActive(true);
		buttonReplay.SetActive(false);
		popupExit.SetActive(false);
		setupSubMenu.SendMessage("ReverseTween");
		forEsc.SetActive(true);
		
		// Shows the no-ads button while ProjectData.noAds is 0 and the review button otherwise.
		if (ProjectData.noAds == 0) {
			buttonNoAds.SetActive(true);
			buttonReview.SetActive(false);
		} else {
			buttonNoAds.SetActive(false);
			buttonReview.SetActive(true);
		}
	}
		
	public void OpenMenu () {
		toggleSetup = false;
		SetupMenu ();
		popupMenu.SetActive(true);
		popupMenu.SendMessage("ReplayTween");
		menuInGame.SetActive(true);
		if(ProjectData.currentStatus == 0){
			buttonExit.SetActive(true);
			buttonReplay.SetActive(false);
		} else {
			ProjectData.currentStatus = 2;
			buttonExit.SetActive(false);
			buttonReplay.SetActive(true);
			// A time scale of 0 halts time-based updates until CloseMenu or CloseHelp sets it back
			// to 1.
			Time.timeScale = 0;
		}
		forEsc.SetActive(true);
	}
	
	public void CloseMenu () {
		toggleSetup = false;
		SetupMenu ();
		if(ProjectData.currentStatus == 2){
			ProjectData.currentStatus = 1;
		}
		Time.timeScale = 1;
		popupMenu.SendMessage("ReverseTween");
		menuInGame.SetActive(false);
		if(subMenuConfirm.activeSelf){
			subMenuConfirm.SendMessage("ReverseTween");
		}
		menuHelp.SetActive(false);
		forEsc.SetActive(false);
	}
	
	public void ReplayConfirm () {
		toggleSetup = false;
		SetupMenu ();
		subMenuConfirm.SetActive(true);
		subMenuConfirm.SendMessage("ReplayTween");
	}
	
	public void ShowHelp () {
		toggleSetup = false;
		SetupMenu ();
		if(ProjectData.currentStatus == 0){
			// From status 0, help runs with time flowing and hides the ready menu; from any other
			// status it keeps time frozen until CloseHelp.
			Time.timeScale = 1;
			popupMenu.SendMessage("ReverseTween");
			menuInGame.SetActive(false);
			if(subMenuConfirm.activeSelf){
				subMenuConfirm.SendMessage("ReverseTween");
			}
			menuHelp.SetActive(true);
			menuReady.SetActive(false);
		} else {
			Time.timeScale = 0;
			popupMenu.SendMessage("ReverseTween");
			menuInGame.SetActive(false);
			if(subMenuConfirm.activeSelf){
				subMenuConfirm.SendMessage("ReverseTween");
			}
			menuHelp.SetActive(true);
		}
	}
	
	public void CloseHelp () {
		menuInGame.SetActive(false);
		if(subMenuConfirm.activeSelf){
			subMenuConfirm.SendMessage("ReverseTween");
		}
		menuHelp.SetActive(false);
		if(ProjectData.currentStatus == 0){
			popupMenu.SendMessage("ReplayTween");
			menuReady.SetActive(true);
		} else {
			ProjectData.currentStatus = 1;
			Time.timeScale = 1;
		}
	}
	
	public void OpenPopupExit () {
		toggleSetup = false;
		SetupMenu ();
		popupExit.SetActive(true);
		popupExit.SendMessage("ReplayTween");
		menuReady.SetActive(false);
	}
	
	public void ClosePopupExit () {
		popupExit.SendMessage("ReverseTween");
		menuReady.SetActive(true);
	}
	
	/// <summary>
	/// Trace: with toggleSetup true the sub-menu is activated, tweens in and the flag becomes
	/// false; the next call reverses the tween and sets it true. Closing only reverses the tween
	/// and does not deactivate the sub-menu.
	/// </summary>
	public void SetupMenu (){
		if(toggleSetup){
			toggleSetup = !toggleSetup;
			setupSubMenu.SetActive(true);
			setupSubMenu.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
		} else {
			toggleSetup = !toggleSetup;
			setupSubMenu.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
		}
		
	}
	
	public void GotoReview () {
		Application.OpenURL (reviewAddress);
	}
	
}
