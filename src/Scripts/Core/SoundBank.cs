// The Wwise sound-bank ids of FimbulSoundbank: each member is named as in Wwise and holds its id
// (the FNV-1 hash of the lower-case name) shifted by int.MinValue, as AudioManager.ToUint expects.
public static class SoundBank
{
	// Events
	public enum Event
	{
		CarStop = 433078533,
		Choose_attack = -1078278515,
		ChooseInteractionType = 1249988638,
		Close_inspect = -1902548698,
		CloseNoteBook = -1357855584,
		Credits = 53621933,
		Drones = 1170460880,
		Einherjer_appear = 774665453,
		Einherjer_spawn = 1903439515,
		ExitCredits = 299263277,
		FireStop = -988929167,
		FlippingPages = 1874927852,
		ForcedEncounter = -598649955,
		Hit = -1031085056,
		Impatience_bar_go = 1883610293,
		Impatience_bar_stop = 2138758291,
		Inspect_attack = 1065580778,
		Jorgmund_breathing = 2066702546,
		JorgmundVoice = -733708903,
		Loke_voice = -574666767,
		LokeWalking = 236784423,
		Miss = 915039593,
		Music = 1844459222,
		NPC_voice = 423825133,
		NPCWalkingSameSpace = -263921519,
		OpenNoteBook = 1986698250,
		PressMenuButton = 1280933039,
		SearchSucces = -1719614121,
		SoftWind = -951291257,
		Suspicion = 120643050,
		TakeNote = -1633074712,
		Trust_bar_start = -390539914,
		Trust_bar_stop = 766865654,
	}

	// Switch group Footsteps
	public enum Footsteps
	{
		Bridge = -79420934,
		OutsideSnow = -81762425,
		Planks = -712740070,
	}

	// Switch group Impatience
	public enum Impatience
	{
		Over25 = -1348920832,
		Over50 = -1466364160,
		Over75 = -1432808861,
		Under25 = 759718638,
	}

	// Switch group Reaction
	public enum Reaction
	{
		Anger = -1192542146,
		Fear = 986364211,
		Happy = -720219099,
		Interested = -928422104,
		Speech = 2097975283,
		Suspicion = 120643050,
	}

	// Switch group NPCVoice
	public enum NPCVoice
	{
		Angerboda = -1529050414,
		Einherjer = -1642822821,
		Femalenpc = -357322150,
		Fenrir = -1630638869,
		Hel = -1232416260,
		MaleNPC = 587726247,
		Malenpc = 587726247,
	}

	// Switch group Loke_voice
	public enum Loke_voice
	{
		Bluff = 1363412408,
		Conclude = -1303349146,
		Connect = 1515702769,
		Debate = -1471881446,
		Deceive = 171729146,
		Joke = 1581264980,
		Provoke = -1456165945,
		Speech = 2097975283,
		Threaten = 1269355904,
	}

	// Game parameters (RTPCs)
	public enum GameParameter
	{
		Caught = -1331110227,
		Impatience = 2101769514,
		Music_volume = -1140789525,
		SFX_volume = -583298749,
	}

	// State group Ambience
	public enum Ambience
	{
		Outside = -1709377858,
	}

	// State group Music
	public enum Music
	{
		AngerbodaEncounter = 590458961,
		EinherjerDialogue = -120700107,
		EinherjerEncounter = -1660109662,
		EscapeBlackOps = -1444065537,
		EscapeEncounter = 1055364951,
		FenrisLevel = -131746220,
		Intro = -1021982935,
		IntroTheme = -494281732,
		KCDialogue = -1780909559,
		KCEncounter = -677404650,
		LastLevel = 1166410533,
		None = -1398588453,
		NPCEncounter = 1802573993,
		VictoryBlackOps = -879109858,
		VictoryEncounter = 1094237992,
		VictoryNCP = -43282148,
	}

	// State group PlaySound
	public enum PlaySound
	{
		Play = -891280833,
	}
}
