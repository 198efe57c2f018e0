namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// A time span, feed to the Social.ShowLeaderBoardsUI() command.
    /// </summary>
    public enum LeaderboardTimeSpan {
      /// <summary>
      /// The numeric values are sent to the server, so they must stay fixed.
      /// </summary>
      Daily = 1, /// Server contract defined
      Weekly = 2, /// Server contract defined
      AllTime = 3 /// Server contract defined
    }
}
