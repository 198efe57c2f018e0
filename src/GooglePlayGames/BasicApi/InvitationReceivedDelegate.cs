using GooglePlayGames.OurUtils;
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.Native;

using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Invitation received delegate function
    /// </summary>
    /// <param name="invitation">invitation.</param>
    /// <param name="shouldAutoAccept">If <c>true</c> auto accept is enabled.</param>
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
