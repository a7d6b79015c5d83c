/*
 * On enable, writes the local race result into Multiplayer.local and picks a winner and loser
 * between the local and online players. It then fills row 1 with the winner and row 2 with the
 * loser: name, car name, power and time. An endRace of 0 means the player finished; any other
 * value replaces the time with dashes.
 */
using UnityEngine;

public class MultiplayerStageSummary : MonoBehaviour
{
	[SerializeField]
	public TextMesh name1;

	[SerializeField]
	public TextMesh motorName1;

	[SerializeField]
	public TextMesh power1;

	[SerializeField]
	public TextMesh time1;

	[SerializeField]
	public TextMesh name2;

	[SerializeField]
	public TextMesh motorName2;

	[SerializeField]
	public TextMesh power2;

	[SerializeField]
	public TextMesh time2;
	MultiplayerUser win;
	MultiplayerUser lose;

	[SerializeField]
	public GameObject Logo1;

	[SerializeField]
	public GameObject Blenda1;

	[SerializeField]
	public GameObject Logo2;

	[SerializeField]
	public GameObject Blenda2;

	[SerializeField]
	public Material red;

	[SerializeField]
	public Material green;

	[SerializeField]
	public Sprite winSprite;

	[SerializeField]
	public Sprite loseSprite;

	private void OnEnable ()
	{
		Multiplayer.local.raceTime = GameController.instance.raceTime;
		Multiplayer.local.carID = GarageController.selectedCarIndex;
		Multiplayer.local.setName(LocalizationManager.GetText("you_new"));
		// 0 when the stage was won and 1 otherwise, matching the finished and not-finished meaning
		// used for the times below.
		Multiplayer.local.endRace = GameController.instance.StageWon ? 0 : 1;

		// These are the defaults: a win logo for row 1, a lose logo for row 2 and a green
		// backdrop. Only the first branch below overrides them.
		Logo1.GetComponent<SpriteRenderer>().sprite = winSprite;
		Logo2.GetComponent<SpriteRenderer>().sprite = loseSprite;
		Blenda1.GetComponent<MeshRenderer>().material = green;

		// When neither player finished, the local player still takes row 1, but both logos show
		// the lose sprite and the backdrop turns red.
		if (Multiplayer.online.endRace > 0 && !GameController.instance.StageWon)
		{
			win = Multiplayer.local;
			lose = Multiplayer.online;

			Logo1.GetComponent<SpriteRenderer>().sprite = loseSprite;
			Logo2.GetComponent<SpriteRenderer>().sprite = loseSprite;
			Blenda1.GetComponent<MeshRenderer>().material = red;
		}
		else if ((Multiplayer.online.raceTime > GameController.instance.raceTime && GameController.instance.StageWon) || Multiplayer.online.endRace > 0)
		{
			// Reached when the local player won with a smaller time than online's, or online did
			// not finish. For example, local 40.20 against online 45.00 on a won stage puts local
			// first.
			win = Multiplayer.local;
			lose = Multiplayer.online;
		}
		else
		{
			// Every other case, such as a lost stage while online finished, puts the online player
			// first.
			lose = Multiplayer.local;
			win = Multiplayer.online;
		}

		name1.text = win.getName();
		// An out-of-range car ID falls back to the first car's display name.
		motorName1.text = CarsData.instance.cars.Length > win.carID.Value ? CarsData.instance.cars[win.carID.Value].displayName : CarsData.instance.cars[0].displayName;
		power1.text = win.power.Value.ToString();
		// Two decimals: a time of 42.317 prints as "42.32".
		time1.text = win.endRace == 0 ? win.raceTime.Value.ToString("0.00") : "--.--";

		name2.text = lose.getName();
		motorName2.text = CarsData.instance.cars.Length > lose.carID.Value ? CarsData.instance.cars[lose.carID.Value].displayName : CarsData.instance.cars[0].displayName;
		power2.text = lose.power.Value.ToString();
		time2.text = lose.endRace == 0 ? lose.raceTime.Value.ToString("0.00") : "--.--";
	}
}
