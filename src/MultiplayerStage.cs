/*
 * Drives a menu's multiplayer panel by switching which child objects are active for one of several
 * states: no login, offline, refresh, locked, hidden, or a matched opponent. It also fills in the
 * power and position texts. While enabled it registers with Multiplayer and subscribes EnableMulti
 * and DisableMulti to two static events, which the state methods raise to flip the static
 * EnableMultiplayer flag. Most state methods also tell MultiplayerStoreModeUI to refresh and set
 * Multiplayer.endSearch.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MultiplayerStage : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it stays null until the first Start, and the static RefreshUI does
	/// nothing before then.
	/// </summary>
	public static MultiplayerStage Instance = null;
	[Header ("Local Player")]
	public GameObject LocalPlayer;

	public Image AvatarLocalPlayer;

	public Text NameLocalPlayer;

	public Text PositionLocalPlayer;

	public Text PowerLocalPlayer;

	[Header ("Player Online")]
	public GameObject OnlinePlayer;

	public Image AvatarOnlinePlayer;

	public Text NameOnlinePlayer;

	public Text PositionOnlinePlayer;

	public Text PowerOnlinePlayer;

	[Header ("Comparison")]
	public GameObject ComparisonUp;

	public GameObject ComparisonDown;

	public Text ComparisonText;

	[Header ("Other object")]
	public GameObject Refresh;

	public GameObject Offline;

	public GameObject NoLogin;

	public GameObject Vs;

	public GameObject Lock;

	/// <summary>
	/// Written only by EnableMulti and DisableMulti. Because the events are static, every enabled
	/// stage's handlers set the same flag.
	/// </summary>
	public static bool EnableMultiplayer;

	public static int? SelectedTier = null;
	public Sprite DefaultAvatar;

	public static event Action EnableObjectMultiplayer;

	public static event Action DisableObjectMultiplayer;

	void Start ()
	{
		Instance = this;

	}

	private void OnEnable ()
	{
		// Subscribing here and removing in OnDisable keeps the handlers from piling up over
		// repeated enable cycles.
		EnableObjectMultiplayer += EnableMulti;
		DisableObjectMultiplayer += DisableMulti;

		Multiplayer.RegisterMultiplayerStage(this);

		// Hides the panel outside story mode, during the tutorial or when the kill switch is off.
		if (!Multiplayer.isStoryMode || TutorialController.tutorialOn || !KIllSwitch.multiplayerAvailable())
		{
			Hide();
		}

		RefreshLocalAvatar();
	}

	private void OnDisable ()
	{
		// Instance is not cleared here, so the static RefreshUI below redraws whatever Instance
		// points to, possibly this disabled panel.
		Multiplayer.UnregisterMultiplayerStage();

		EnableObjectMultiplayer -= EnableMulti;
		DisableObjectMultiplayer -= DisableMulti;

		RefreshUI();
	}

	/// <summary>
	/// Makes SignedInEvent act only after the user pressed the login button; a sign-in from
	/// elsewhere triggers no retry. The flag is reset after one retry.
	/// </summary>
	bool ClickLoginButton = false;
	public void SignedInEvent()
	{
		if (!ClickLoginButton)
			return;
		
		Multiplayer.RetrySearchPlayer();
		ClickLoginButton = false;
	}

	public void LoginButton()
	{
		// Set before the connectivity check, so it stays true on the offline path and when the
		// user is already authenticated.
		ClickLoginButton = true;

		if (!Connectivity.IsInternetConnected())
		{
			var message = "PLEASE CHECK YOUR CONNECTION \nAND SIGN IN TO GAME SERVICES";

			if (MenuController.instance != null) {
				MenuController.instance.ShowOneButtonPopup (message, "BACK", () => {
					MenuController.instance.CloseOneButtonPopup ();
					LeaderboardUI.instance.ShowReconnect ();
				});
			}

			return;
		}
		if (!Social.localUser.authenticated)
		{
			// On a failed sign-in the callback returns with ClickLoginButton still true.
			Social.localUser.Authenticate((bool success) => {
				if (!success) return;
				SignedInEvent();
				});
		}
	}

	public void EnableMulti()
	{
		EnableMultiplayer = true;
	}

	public void DisableMulti()
	{
		EnableMultiplayer = false;
	}

	public static void RefreshUI()
	{
		if (Instance != null)
		{
			// Picks the offline or refresh state from internet connectivity alone; sign-in status
			// is not checked here.
			bool connect = CheckConnectivity();
			Instance.RefreshUI(connect);
		}
	}

	public void RefreshUI(bool connect)
	{
		if (!connect)
		{
			OfflineGame();
		}
		else
		{
			RefreshGame();
		}

		// The local power comes from the selected car's speed, looked up through the TSV manager.
		PowerLocalPlayer.text = LocalizationManager.GetText("power_new2") + " " + InGameTSVManager.instance.GetCarPower(GarageController.selectedCarIndex, GarageController.CurrentCarInfo.speed).ToString();
		PositionLocalPlayer.text = "- " + LocalizationManager.GetText("position_mult_new");
	}

	static bool CheckConnectivity()
	{
		return Connectivity.IsInternetConnected();
	}

	public void NoAuthorization()
	{
		// Every state method except Hide and ShowPlayer returns early when the kill switch is off,
		// leaving the objects as they were.
		if (!KIllSwitch.multiplayerAvailable())
			return;

		Vs.SetActive(true);
		LocalPlayer.SetActive(true);
		OnlinePlayer.SetActive(false);
		Refresh.SetActive(false);
		Offline.SetActive(false);
		Lock.SetActive(false);
		// The states differ mainly in which one of NoLogin, Offline, Refresh and Lock is active.
		NoLogin.SetActive(true);

		PositionLocalPlayer.text = "- " + LocalizationManager.GetText("position_mult_new");

		// The null check covers the case where no stage is enabled and the static event has no
		// subscribers.
		if (EnableObjectMultiplayer != null)
		{
			EnableObjectMultiplayer();
		}

		MultiplayerStoreModeUI.RefresUIAction();

		// NoAuthorization, OfflineGame, Hide and ShowPlayer set endSearch true; RefreshGame and
		// LockStage set it false.
		Multiplayer.endSearch = true;
	}

	public void OfflineGame()
	{
		if (!KIllSwitch.multiplayerAvailable())
			return;

		Vs.SetActive(true);
		LocalPlayer.SetActive(true);
		OnlinePlayer.SetActive(false);
		Refresh.SetActive(false);
		NoLogin.SetActive(false);
		Lock.SetActive(false);
		Offline.SetActive(true);

		// Only the offline state resets the local avatar to the default sprite.
		AvatarLocalPlayer.sprite = DefaultAvatar;

		PositionLocalPlayer.text = "- " + LocalizationManager.GetText("position_mult_new");
		if (EnableObjectMultiplayer != null)
		{
			EnableObjectMultiplayer();
		}

		MultiplayerStoreModeUI.RefresUIAction();

		Multiplayer.endSearch = true;
	}

	public void RefreshGame()
	{
		if (!KIllSwitch.multiplayerAvailable())
			return;

		PositionLocalPlayer.text = "- " + LocalizationManager.GetText("position_mult_new");
		Vs.SetActive(true);
		LocalPlayer.SetActive(true);
		OnlinePlayer.SetActive(false);
		Refresh.SetActive(true);
		Offline.SetActive(false);
		Lock.SetActive(false);
		NoLogin.SetActive(false);

		// Unlike the other states, this raises the disable event, so EnableMultiplayer becomes
		// false.
		if (DisableObjectMultiplayer != null)
		{
			DisableObjectMultiplayer();
		}

		MultiplayerStoreModeUI.RefresUIAction();
		Multiplayer.endSearch = false;
	}

	/// <summary>
	/// Raises neither event, so EnableMultiplayer keeps whatever value it had.
	/// </summary>
	public void LockStage()
	{
		if (!KIllSwitch.multiplayerAvailable())
			return;

		PositionLocalPlayer.text = "- " + LocalizationManager.GetText("position_mult_new");
		Vs.SetActive(true);
		LocalPlayer.SetActive(true);
		OnlinePlayer.SetActive(false);
		Refresh.SetActive(false);
		Offline.SetActive(false);
		Lock.SetActive(true);
		NoLogin.SetActive(false);
		MultiplayerStoreModeUI.RefresUIAction();
		Multiplayer.endSearch = false;
	}

	/// <summary>
	/// Has no kill-switch check, so OnEnable can use it to hide the panel when multiplayer is
	/// unavailable. Vs is the only object null-checked here.
	/// </summary>
	public void Hide()
	{
		MultiplayerStoreModeUI.RefresUIAction();

		PositionLocalPlayer.text = "- " + LocalizationManager.GetText("position_mult_new");
		if (Vs != null)
		{
			Vs.SetActive(false);
		}

		LocalPlayer.SetActive(false);
		OnlinePlayer.SetActive(false);
		Refresh.SetActive(false);
		Offline.SetActive(false);
		Lock.SetActive(false);
		NoLogin.SetActive(false);
		if (EnableObjectMultiplayer != null)
		{
			EnableObjectMultiplayer();
		}

		MultiplayerStoreModeUI.RefresUIAction();

		Multiplayer.endSearch = true;

	}

	#region Avatars

	public void RefreshOnlineAvatar()
	{
		if (!KIllSwitch.multiplayerAvailable())
			return;

		// Falls back to DefaultAvatar until the online avatar reports ready; Multiplayer.online
		// itself is not null-checked.
		AvatarOnlinePlayer.sprite = Multiplayer.online.AvatarIsReady() ? Multiplayer.online.getAvatar() : DefaultAvatar;
	}

	public void RefreshLocalAvatar()
	{
		if (!KIllSwitch.multiplayerAvailable())
			return;

		if (Multiplayer.local == null)
			return;

		AvatarLocalPlayer.sprite = Multiplayer.local.AvatarIsReady() ? Multiplayer.local.getAvatar() : DefaultAvatar;
	}

	#endregion

	/// <summary>
	/// Shows both players side by side. The event is raised without a null check, which relies on
	/// this stage's own OnEnable subscription. EnableMulti is also called directly.
	/// </summary>
	public void ShowPlayer(MultiplayerUser local, MultiplayerUser online)
	{
		MultiplayerStoreModeUI.RefresUIAction();

		Refresh.SetActive(false);
		Vs.SetActive(true);
		Offline.SetActive(false);
		LocalPlayer.SetActive(true);
		OnlinePlayer.SetActive(true);
		Lock.SetActive(false);
		NoLogin.SetActive(false);

		EnableObjectMultiplayer();

		EnableMulti();

		NameLocalPlayer.text = LocalizationManager.GetText("you_new");
		// The local position is shown only when it is set and positive. Otherwise it shows a dash,
		// as in the other states.
		PositionLocalPlayer.text = local.position != null && local.position > 0 ? local.position + " " + LocalizationManager.GetText("position_mult_new") : "- " + LocalizationManager.GetText("position_mult_new");
		PowerLocalPlayer.text = LocalizationManager.GetText("power_new2") + " " + local.power;

		NameOnlinePlayer.text = online.getName();
		PositionOnlinePlayer.text = online.position + " " + LocalizationManager.GetText("position_mult_new");
		PowerOnlinePlayer.text = LocalizationManager.GetText("power_new2") + " " + online.power;

		RefreshOnlineAvatar();

		// The lifted int? subtraction gives null when either position is null, which leads to the
		// empty comparison below.
		int? difference = local.position - online.position;

		// Example: local 12, online 5 gives 7 with the up arrow; a difference of 0 shows the down
		// arrow.
		if (difference != null)
		{
			// Only the magnitude is printed; the arrow shows the direction.
			ComparisonText.text = Mathf.Abs(difference.Value).ToString();
			if (difference > 0)
			{
				ComparisonUp.SetActive(true);
				ComparisonDown.SetActive(false);
			}
			else
			{
				ComparisonUp.SetActive(false);
				ComparisonDown.SetActive(true);
			}

		}
		else
		{
			ComparisonText.text = string.Empty;
			ComparisonUp.SetActive(false);
			ComparisonDown.SetActive(false);
		}

		Multiplayer.endSearch = true;
	}
}
