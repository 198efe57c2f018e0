namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// The visibility state of event objects.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// The event is <b>not</b> visible to the player.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// The event is visible to the player.
        /// </summary>
        Revealed = 2
    }
}
