/// <summary>
/// Holds fixed identifier strings as public constants, named for one multiplayer entry and several
/// numbered leaderboard entries; the class has no state or methods, so callers only read its
/// fields.
/// </summary>
public static class GPGSIds
{
  /// <summary>
  /// Being const, each value is copied into calling code at compile time, so a changed string
  /// reaches other assemblies only after they are rebuilt.
  /// </summary>
  public const string multiplayer = "YOUR_GPGS_ID_MULTIPLAYER";
  public const string leaderboard_multi8 = "YOUR_GPGS_ID_LEADERBOARD_MULTI8";
  public const string leaderboard_test1 = "YOUR_GPGS_ID_LEADERBOARD_TEST1";
  public const string leaderboard_test2 = "YOUR_GPGS_ID_LEADERBOARD_TEST2";
  public const string leaderboard_test3 = "YOUR_GPGS_ID_LEADERBOARD_TEST3";
  public const string leaderboard_test4 = "YOUR_GPGS_ID_LEADERBOARD_TEST4";
  public const string leaderboard_test5 = "YOUR_GPGS_ID_LEADERBOARD_TEST5";
  public const string leaderboard_multi10 = "YOUR_GPGS_ID_LEADERBOARD_MULTI10";
  public const string leaderboard_multi1 = "YOUR_GPGS_ID_LEADERBOARD_MULTI1";
  public const string leaderboard_multi2 = "YOUR_GPGS_ID_LEADERBOARD_MULTI2";
  public const string leaderboard_multi3 = "YOUR_GPGS_ID_LEADERBOARD_MULTI3";
  public const string leaderboard_multi4 = "YOUR_GPGS_ID_LEADERBOARD_MULTI4";
  public const string leaderboard_multi5 = "YOUR_GPGS_ID_LEADERBOARD_MULTI5";
  public const string leaderboard_multi6 = "YOUR_GPGS_ID_LEADERBOARD_MULTI6";
  public const string leaderboard_multi7 = "YOUR_GPGS_ID_LEADERBOARD_MULTI7";
  /// <summary>
  /// This unnumbered constant is separate from test1 through test5, with its own value.
  /// </summary>
  public const string leaderboard_test = "YOUR_GPGS_ID_LEADERBOARD_TEST";
  public const string leaderboard_multi9 = "YOUR_GPGS_ID_LEADERBOARD_MULTI9";
}
