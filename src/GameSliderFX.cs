/*
 * Toggles an effects flag saved in PlayerPrefs under "fxEnabled" (default 1) on each touch release
 * and snaps the knob to the bar's right end when on, left when off. Start measures the bar's two
 * ends before the first refresh, and each refresh also pushes the setting to the weather
 * controller (outside the main menu) and to any MirrorRT listener.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameSliderFX : Multitouchable
{
	public GameObject sliderBar;
	public GameObject sliderButton;
	float xMin;
	float xMax;
	
	// Use this for initialization
	void Start ()
	{
		xMin = sliderBar.transform.position.x - sliderBar.GetComponent<Renderer>().bounds.size.x/2;
		xMax = sliderBar.transform.position.x + sliderBar.GetComponent<Renderer>().bounds.size.x/2;
		
		RefreshFX ();
	}

	public override void OnTouchUp (bool moved = false)
	{
		int fxState = PlayerPrefs.GetInt ("fxEnabled", 1);
		// Abs(x - 1) flips 1 to 0 and 0 to 1.
		fxState = Mathf.Abs (fxState - 1);
		PlayerPrefs.SetInt ("fxEnabled", fxState);

		RefreshFX ();
	}

	void RefreshFX ()
	{
		int fxState = PlayerPrefs.GetInt ("fxEnabled", 1);
		sliderButton.transform.position = new Vector3 ( fxState == 1 ? xMax : xMin, sliderButton.transform.position.y, sliderButton.transform.position.z);

		if (WeatherController.I) {
			if (SceneManager.GetActiveScene ().name != "MainMenu") {
				WeatherController.I.UpdateFxSettings ();
			}
		}

		if (MirrorRT.RefreshFX != null) {
			MirrorRT.RefreshFX (fxState);
		}
	}
}
