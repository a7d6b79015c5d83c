/*
 * Keeps the first Logger as a static Instance and appends text to a per-day file in the persistent
 * data path. Each entry gets a header with a counter, the play mode and the race start time.
 * StartRace stamps that start time, and RaceDuration measures from it.
 */
using System;
using System.IO;
using UnityEngine;

public class Logger : MonoBehaviour
{
	private static Logger s_Instance = null;

	public static Logger Instance
	{
		get
		{
			return s_Instance;
		}
	}

	private int _RaceID;

	private DateTime _RaceStart;
	/// <summary>
	/// Until StartRace runs, _RaceStart still holds DateTime.MinValue, so the duration reads as
	/// zero rather than a huge span.
	/// </summary>
	public TimeSpan RaceDuration
	{
		get
		{
			if (_RaceStart == DateTime.MinValue)
			{
				return new TimeSpan();
			}

			return DateTime.Now - _RaceStart;
		}
	}

	private string filePath;

	/// <summary>
	/// Only the first Logger becomes Instance, but every instance is kept across scene loads.
	/// </summary>
	void Awake()
	{
		if (s_Instance == null)
		{
			s_Instance = this;
		}

		DontDestroyOnLoad(gameObject);
	}

	public void StartRace()
	{
		_RaceStart = DateTime.Now;
	}

	public void Log(string text)
	{
		if (Instance == null)
			return;

		// The file name changes with the calendar day, so entries written after midnight start a
		// new file.
		filePath = Application.persistentDataPath + "/" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";

		// The counter rises on every Log call, not once per race: the third call in a session is
		// labelled 3.
		text = string.Format(
			"Race ID {0} [{1}] [{2}]\n",
			++_RaceID,
			Global.playModeType.ToString(),			
			_RaceStart.ToString("T")) + text;

		if (System.IO.File.Exists(filePath))
		{
			System.IO.File.AppendAllText(filePath, text);
		}
		else
		{
			System.IO.File.WriteAllText(filePath, text);
		}
	}
}
