/*
 * Declares a Result that also exposes the loaded PlayerStats through getPlayerStats.
 */
using UnityEngine;
using GooglePlayGames.Android;


namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{
		PlayerStats getPlayerStats();
	}
}
