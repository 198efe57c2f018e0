namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Specifies where the requested data should come from.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Get the data from cache or network.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Get the data only from network.
        /// </summary>
        ReadNetworkOnly
    }

}
