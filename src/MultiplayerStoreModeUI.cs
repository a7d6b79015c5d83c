/*
 * Shows an ON/OFF multiplayer label and hides a set of objects when multiplayer is switched off.
 * Each enabled instance subscribes Refresh to the static RefrashUI event, so RefresUIAction
 * refreshes all of them at once. A touch also refreshes it.
 */
using UnityEngine;
using System;

public class MultiplayerStoreModeUI : Touchable
{
	[SerializeField]
	private TextMesh text;

	public static event Action RefrashUI;

	[SerializeField]
	private TextMesh textshadow;

	public Color red;

	public Color green;

	[SerializeField]
	private GameObject[] HideObjectMultiplayer;

	#region Enable/Disable

	private void OnEnable ()
	{
		// Refreshes once before subscribing, so the label is correct as soon as the object
		// appears.
		Refresh();

		RefrashUI += Refresh;
	}

	private void OnDisable ()
	{
		RefrashUI -= Refresh;
	}

	public override void OnTouchUp ()
	{
		Refresh();
	}

	#endregion

	/// <summary>
	/// When the kill switch is off, the objects are hidden and the text is left unchanged.
	/// Otherwise the label reads ON in green only with an internet connection and a GPS login, and
	/// OFF in red in all other cases.
	/// </summary>
	public void Refresh()
	{
		if (!KIllSwitch.multiplayerAvailable())
		{
			foreach(var item in HideObjectMultiplayer)
			{
				item.SetActive(false);
			}
		}
		else
		{
			foreach(var item in HideObjectMultiplayer)
			{
				item.SetActive(true);
			}
			if (!Connectivity.IsInternetConnected() || !GPSManager.instance.IsLoggedIn())
			{
				// The shadow gets the same text, but only the main text is recoloured.
				textshadow.text = text.text = LocalizationManager.GetText("off_new");
				text.color = red;
			}
			else
			{
				textshadow.text = text.text = LocalizationManager.GetText("on_new");
				text.color = green;
			}
		}
	}

	public static void RefresUIAction()
	{
		// The null check covers the case where no instance is enabled.
		if (RefrashUI != null)
		{
			RefrashUI();
		}
	}

}
