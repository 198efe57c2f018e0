using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	interface IClientImpl
	{
		/// <summary>
		/// Creates a platform configuration.
		/// </summary>
		/// <returns>The platform configuration.</returns>
		GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

		
		
		/// <summary>
		/// Creates the token client.
		/// </summary>
		/// <returns>The token client.</returns>
		/// <param name="reset">If set to <c>true</c> reset.</param>
		TokenClient CreateTokenClient(bool reset);

		/// <summary>
		/// Delivers the status code together with the stats through the callback. apiClient is a
		/// native handle.
		/// </summary>
		void GetPlayerStats(System.IntPtr apiClient, Action<CommonStatusCodes, PlayGamesLocalUser.PlayerStats> callback);
		
	}
}
