// The key characters, each with its dialogue (LocalizationController.GetKeyCharacterConversation)
public enum KeyCharacterType
{
	None,
	Gunther,
	Helen,
	Fenrir,
	GuntherEnd,
	HelenEnd,
	FenrirEnd,
	Car,
	Einhjerjer
}
