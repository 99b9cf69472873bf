/// <summary>
/// Holds string IDs for one high score leaderboard and for achievements at levels 2 through 8, kept
/// as constants so other code can refer to each by name.
/// </summary>
public static class GPGSIds {
	// Leaderboard ID tag
	public const string leaderboard_high_score = "YOUR_LEADERBOARD_HIGH_SCORE_ID";
	
	// Achievement ID tags
	public const string achievement_level_2 = "YOUR_ACHIEVEMENT_LEVEL_2_ID";
	public const string achievement_level_3 = "YOUR_ACHIEVEMENT_LEVEL_3_ID";
	public const string achievement_level_4 = "YOUR_ACHIEVEMENT_LEVEL_4_ID";
	public const string achievement_level_5 = "YOUR_ACHIEVEMENT_LEVEL_5_ID";
	public const string achievement_level_6 = "YOUR_ACHIEVEMENT_LEVEL_6_ID";
	public const string achievement_level_7 = "YOUR_ACHIEVEMENT_LEVEL_7_ID";
	public const string achievement_level_8 = "YOUR_ACHIEVEMENT_LEVEL_8_ID";
}
