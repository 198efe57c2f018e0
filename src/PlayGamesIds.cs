/*
 * Defines a static class of named string constants: three prefixed leaderboard_ and the rest
 * prefixed achievement_, so other code can pass an identifier by field name instead of repeating a
 * literal. Because the fields are const, each value is copied into any assembly that reads it when
 * that assembly compiles. Changing a value here therefore takes effect only after those callers
 * are rebuilt.
 */
using System;

public static class PlayGamesIds
{
    /// <summary>
    /// Each field holds one fixed string, and the class does no lookup or validation, so a wrong
    /// value shows up only where the string is used.
    /// </summary>
    public const String leaderboard_distance_ranking = "<LEADERBOARD_DISTANCE_RANKING_ID>";

    public const String leaderboard_combo_ranking = "<LEADERBOARD_COMBO_RANKING_ID>";

    public const String leaderboard_crush_ranking = "<LEADERBOARD_CRUSH_RANKING_ID>";

    /// <summary>
    /// The fields are not declared in numeric order, as share_50 coming before share_20 shows.
    /// </summary>
    public const String achievement_share_10 = "<ACHIEVEMENT_SHARE_10_ID>";

    public const String achievement_share_50 = "<ACHIEVEMENT_SHARE_50_ID>";

    public const String achievement_share_20 = "<ACHIEVEMENT_SHARE_20_ID>";

    public const String achievement_5000_games = "<ACHIEVEMENT_5000_GAMES_ID>";

    public const String achievement_200_combo = "<ACHIEVEMENT_200_COMBO_ID>";

    public const String achievement_10_characters = "<ACHIEVEMENT_10_CHARACTERS_ID>";

    public const String achievement_50_games = "<ACHIEVEMENT_50_GAMES_ID>";

    public const String achievement_10_combo = "<ACHIEVEMENT_10_COMBO_ID>";

    public const String achievement_5_characters = "<ACHIEVEMENT_5_CHARACTERS_ID>";

    public const String achievement_2000_score = "<ACHIEVEMENT_2000_SCORE_ID>";

    public const String achievement_50_crush = "<ACHIEVEMENT_50_CRUSH_ID>";

    public const String achievement_50_combo = "<ACHIEVEMENT_50_COMBO_ID>";

    public const String achievement_1000_games = "<ACHIEVEMENT_1000_GAMES_ID>";

    public const String achievement_total_50000_score = "<ACHIEVEMENT_TOTAL_50000_SCORE_ID>";

    public const String achievement_total_10000_score = "<ACHIEVEMENT_TOTAL_10000_SCORE_ID>";

    public const String achievement_100_games = "<ACHIEVEMENT_100_GAMES_ID>";

    public const String achievement_20_characters = "<ACHIEVEMENT_20_CHARACTERS_ID>";

    public const String achievement_100_score = "<ACHIEVEMENT_100_SCORE_ID>";

    public const String achievement_total_5000_score = "<ACHIEVEMENT_TOTAL_5000_SCORE_ID>";

    public const String achievement_500_score = "<ACHIEVEMENT_500_SCORE_ID>";

    public const String achievement_500_crush = "<ACHIEVEMENT_500_CRUSH_ID>";

    public const String achievement_100_crush = "<ACHIEVEMENT_100_CRUSH_ID>";
}
