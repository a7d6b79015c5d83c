/*
 * Runs a rating popup with three panels: main, feedback and thanks. OnEnable resets it to the main
 * panel and reads the hard and soft reward amounts into fields and the text meshes. The rate-high
 * and feedback paths credit both currencies through ShopManager, refresh the menu money and switch
 * to thanks. Every exit clears Global.showRater, and OnDisable clears it once more.
 */
using UnityEngine;
using UnityEngine.UI;
using MIVEFEN.Rater.Standard;

public class NewRaterWindow : RaterWindow
{
	public	GameObject	main;
	public	GameObject feedback;
	public	GameObject thanks;
	public	Text		message;
	public	TextMesh[]	hardText;
	public	TextMesh[]	softText;

	/// <summary>
	/// Set only in OnEnable, so a reward change in StandardRater shows up and is credited only
	/// after the window is enabled again.
	/// </summary>
	int hard, soft;

	void OnEnable()
	{
		main.SetActive(true);
		feedback.SetActive(false);
		thanks.SetActive(false);

		hard = StandardRater.Instance.RateRewardHard;
		soft = StandardRater.Instance.RateRewardSoft;

		foreach (var c in hardText) {
			// "N0" gives group separators and no decimals in the current culture, so 1500 becomes
			// "1,500" under en-US.
			c.text = hard.ToString ("N0");
		}
		foreach (var c in softText) {
			c.text = soft.ToString ("N0");
		}
	}

	void OnDisable()
	{
		// Covers every way the window closes, including the gameObject.SetActive(false) in
		// RateLater and Claim.
		Global.showRater = false;
	}

	public void FeedbackClick()
	{
		Global.showRater = false;
		main.SetActive(false);
		feedback.SetActive(true);
		thanks.SetActive(false);
	}

	void RateHigh()
	{
		Global.showRater = false;
		StandardRater.Instance.HighAction();
		// Credits the amounts cached in OnEnable, soft first and then hard.
		ShopManager.instance.CreditBalance(soft, ShopManager.CurrencyType.soft);
		ShopManager.instance.CreditBalance(hard, ShopManager.CurrencyType.hard);
		MenuController.instance.UpdateMoney();
		main.SetActive(false);
		feedback.SetActive(false);
		thanks.SetActive(true);
	}


	public void	RateLater()
	{
		Global.showRater = false;
		// Once thanks is shown, a high action has already been reported, so closing then does not
		// also report NoAction.
		if (!thanks.activeSelf)
		{
			StandardRater.Instance.NoAction();
		}
		gameObject.SetActive(false);
	}

	public void	Claim()
	{
		Global.showRater = false;
		gameObject.SetActive(false);
	}


	public void	Send()
	{
		Global.showRater = false;
		string email = StandardRater.Instance.RaterFeedbackMail;
		string subject = "Feedback";
		string body = message.text;
		string defaultEmail = null;
		bool showCC = true;
		SharePlugin.Share(email, subject, body, defaultEmail, showCC);
		// Delays the thanks and reward by one second after the share call; a second tap within it
		// restarts the wait, so the reward is credited once.
		CancelInvoke ("ShowThank");
		Invoke ("ShowThank", 1);
	}

	/// <summary>
	/// Invoked by name from Send, so renaming it breaks those string calls.
	/// </summary>
	public void ShowThank()
	{
		Global.showRater = false;
		StandardRater.Instance.HighActionWithoutRedirection();
		ShopManager.instance.CreditBalance(soft, ShopManager.CurrencyType.soft);
		ShopManager.instance.CreditBalance(hard, ShopManager.CurrencyType.hard);
		MenuController.instance.UpdateMoney();
		main.SetActive(false);
		feedback.SetActive(false);
		thanks.SetActive(true);
	}
}
