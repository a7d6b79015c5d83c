// Stands in for the game's multiplayer server: one opponent run as the server recorded it.
namespace GameServer
{
    /// <summary>
    /// An opponent's recorded run: end is 0 when finished, else the drop-out second; crashSeconds are whole seconds.
    /// </summary>
    public class RecordedRun
    {
        public string name;
        public int power;
        public int position;
        public int car;
        public float raceTime;
        public int end;
        public int[] crashSeconds;

        public RecordedRun(string name, int power, int position, int car, float raceTime, int end, int[] crashSeconds)
        {
            this.name = name;
            this.power = power;
            this.position = position;
            this.car = car;
            this.raceTime = raceTime;
            this.end = end;
            this.crashSeconds = crashSeconds;
        }
    }
}
