namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// A collection, used for specifying whether to retrieve public or social leaderboards
    /// from the server.
    /// </summary>
    public enum LeaderboardCollection {
      /// <summary>
      /// The numeric values are sent to the server, so they must stay fixed.
      /// </summary>
      Public = 1, // Server contract defined
      Social = 2, // Server contract defined
    }
}
