// The banners of EncounterFeedbackController; the value indexes its BannerSettings
public enum BannerType
{
	Win,
	Lose,
	MoodChange,
	LevelUp
}
