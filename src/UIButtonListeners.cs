/*
 * Holds the HUD objects and the handlers that buttons and the player's scripts call to pause time,
 * quit, and show or hide images. Awake stores the component in a static instance, so the last one
 * awoken is the one found. Each damage indicator is shown by its own coroutine for
 * damageDisplayTime seconds.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// On the GUI_Canvas: the on-screen buttons and images the player's scripts switch.
/// </summary>
public class UIButtonListeners : MonoBehaviour {

	public static UIButtonListeners instance;

	// Read by ActionDetector
	public GameObject ButtonActionGO;
	public GameObject ButtonRearActionGO;
	public GameObject ImageActionGO;
	public GameObject ImageActionRearGO;
	public GameObject ButtonForwardGO;
	public GameObject ButtonBackwardGO;
	public GameObject ButtonMonsterGO;
	// Read by End_Credits_Manager
	public GameObject CameraGUIRef;
	// Set by ActionDetector
	public GameObject Camera_PlayerViewRef;
	public GameObject Camera_RotatingVersionRef;

	public GameObject HUDPanelGO;
	public GameObject QuitWarningGO;
	public GameObject KeyImageGO;
	public GameObject DamageAheadGO, DamageRightSideGO, DamageBehindGO, DamageLeftSideGO;
	public float damageDisplayTime = 0.5f;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Toggles between frozen and normal time; any timeScale other than 0, such as 0.5, counts as
	/// running and becomes 0.
	/// </summary>
	public void SwitchPause () {
		if (Time.timeScale == 0) {
			Time.timeScale = 1;
		} else {
			Time.timeScale = 0;
		}
	}

	public void QuitWarning () {
		QuitWarningGO.SetActive (true);
	}

	public void QuitGame () {
		Application.Quit ();
	}

	public void ShowTheKey () {
		KeyImageGO.SetActive (true);
	}

	public void HideTheKey () {
		KeyImageGO.SetActive (false);
	}

	public void HideTheCanvas () {
		HUDPanelGO.SetActive (false);
	}

	public void DisplayDamageAhead () {
		StartCoroutine (ShowForAMoment (DamageAheadGO));
	}

	public void DisplayDamageRightSide () {
		StartCoroutine (ShowForAMoment (DamageRightSideGO));
	}

	public void DisplayDamageBehind () {
		StartCoroutine (ShowForAMoment (DamageBehindGO));
	}

	public void DisplayDamageLeftSide () {
		StartCoroutine (ShowForAMoment (DamageLeftSideGO));
	}

	/// <summary>
	/// Hits overlap: with 0.5 s, hits at 0 s and 0.3 s both start coroutines, and the image hides
	/// at 0.5 s, when the first one ends.
	/// </summary>
	IEnumerator ShowForAMoment (GameObject indicator) {
		indicator.SetActive (true);
		yield return new WaitForSeconds (damageDisplayTime);
		indicator.SetActive (false);
	}
}
