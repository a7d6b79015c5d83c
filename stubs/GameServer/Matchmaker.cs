// Stands in for the game's multiplayer server: no network here, a search is answered from runs recorded on it.
using System;

namespace GameServer
{
    /// <summary>
    /// The server's leaderboard of recorded runs (by power) and its opponent search.
    /// </summary>
    public static class Matchmaker
    {
        static readonly RecordedRun[] s_Runs =
        {
            new RecordedRun("Nina", 190, 1, 2, 58.4f, 0, new[] { 21 }),
            new RecordedRun("Marek", 150, 2, 1, 63.9f, 0, new[] { 12, 40 }),
            new RecordedRun("Tom", 120, 3, 1, 71.2f, 34, new[] { 9 }),
            new RecordedRun("Ada", 100, 4, 0, 80.5f, 0, new int[0]),
        };

        /// <summary>
        /// The recorded run whose power is nearest the searcher's.
        /// </summary>
        public static RecordedRun Search(int power)
        {
            RecordedRun best = s_Runs[0];
            foreach (RecordedRun run in s_Runs)
            {
                if (Math.Abs(run.power - power) < Math.Abs(best.power - power))
                    best = run;
            }
            return best;
        }

        /// <summary>
        /// Leaderboard position of a player of this power.
        /// </summary>
        public static int Rank(int power)
        {
            int position = 1;
            foreach (RecordedRun run in s_Runs)
            {
                if (run.power > power)
                    position++;
            }
            return position;
        }
    }
}
