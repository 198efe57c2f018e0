namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// Where to position user when showing leaderboard.
  /// </summary>
  public enum LeaderboardStart {
    /// <summary>
    /// The numeric values are sent to the server, so they must stay fixed.
    /// </summary>
    TopScores = 1, /// Server contract defined
    PlayerCentered = 2, /// Server contract defined
  }
}
