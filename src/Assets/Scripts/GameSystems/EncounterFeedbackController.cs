/*
 * Shows on-screen encounter feedback: a floating save notice, hit and miss text, and a queue of
 * banners that slide across the screen. Public methods pick localized text and start coroutines.
 * These coroutines turn fractional settings into screen pixels and drive position and alpha with
 * animation curves over unscaled time. Hit and miss share one coroutine slot, so each new call
 * stops the running one and hides both objects. Banners are held in two parallel lists;
 * UpdateQueue starts the front entry only while no banner is animating, and when a banner ends or
 * is stopped it is removed from index 0 of both lists, so banners play one at a time in order.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using System.Collections.Generic;

public class EncounterFeedbackController : Singleton<EncounterFeedbackController>
{
	public GameObject saveObj;
	Text saveText;
	public GameObject HitObj;
	Text hitText;
	public GameObject MissObj;
	Text missText;

	public GameObject panel;
	public Sprite panelDefaultSprite;
	TextMeshProUGUI panelText;
	Image panelImage;

	[Header("Save Settings")]
	IEnumerator SaveRoutine;
	public Vector2 SaveStartPosition;
	public Vector2 SaveFloat;
	public AnimationCurve SaveCurve;
	public AnimationCurve SaveFadeCurve;
	public float SaveDuration;

	[Header("Hit/Miss Settings")]
	IEnumerator HitMissRoutine;
	public Vector2 HitMissStartPosition;
	public float HitMissFloat;
	public float HitMissDuration;
	public AnimationCurve HitMovementCurve;
	public AnimationCurve HitFadeCurve;
	public AnimationCurve MissXMovementCurve;
	public AnimationCurve MissYMovementCurve;
	public AnimationCurve MissFadeCurve;
	public float MissXMoveAmount;

	[System.Serializable]
	public class BannerSetting
	{
		public Sprite Sprite;
		public Color SpriteTint = Color.white;
		public float YPosition = 0.5f;
		public AnimationCurve AnimationCurve;
		public float AnimationDuration = 1.0f;
		public float Delay;
	}
	/// <summary>
	/// Indexed by casting a BannerType to int, so each type that is queued needs a matching entry
	/// here.
	/// </summary>
	public BannerSetting[] BannerSettings = new BannerSetting[5];
	[Header("Banner Settings")]
	IEnumerator BannerRoutine;
	bool BannerAnimating;
	Vector2 screenSize;
	/// <summary>
	/// Kept parallel with BannerTextQueue: entries are added and removed together, and index 0 is
	/// the banner that is playing whenever BannerAnimating is true.
	/// </summary>
	public List<BannerType> BannerQueue;
	public List<string> BannerTextQueue;
	public BannerType testBannerType;

	[Header("Mood Colors")]
	public Color AngerColor;
	public Color FearColor;
	public Color HappinessColor;
	public Color InterestColor;
	public Color OffendedColor;
	public Color SadnessColor;
	public Color SuspicionColor;

	#region Lifetime Methods
	protected override void AwakeExtended()
	{
		saveText = saveObj.GetComponent<Text>();
		hitText = HitObj.GetComponent<Text>();
		missText = MissObj.GetComponent<Text>();
		panelText = panel.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
		panelImage = panel.GetComponent<Image>();
		BannerQueue = new List<BannerType>(4);
		BannerTextQueue = new List<string>(4);
		// Only a starting value; each coroutine replaces it with the main camera's pixel size
		// before using it.
		screenSize = new Vector2(Screen.width, Screen.height);
	}

	public override void Initialize(GameStateChanged_Args state_args)
	{

	}
    #endregion

	#region Public Methods
	public void EncounterStarted(string text)
	{
		// Passing an empty string selects the default localized text instead.
		if(text.Equals(string.Empty))
		{
			text = GetLocalizedText("EncounterStarted");
		}
		
		Banner(text, BannerType.Win);
	}
	
	public void Hit(int percentage)
	{
		ResetHitMiss();

		// Below 20 uses the first key, 20 to 69 the second, and 70 or more the third; for example,
		// 45 selects "Hit_30-70".
		if(percentage < 20)
			hitText.text = GetLocalizedText("Hit_0-20");
		else if(percentage < 70)
			hitText.text = GetLocalizedText("Hit_30-70");
		else 
			hitText.text = GetLocalizedText("Hit_80-100");

		HitMissRoutine = AnimateHit();
		StartCoroutine(HitMissRoutine);
	}

	public void Miss(int percentage)
	{
		ResetHitMiss();

		if(percentage < 20)
			missText.text = GetLocalizedText("Miss_0-20");
		else if(percentage < 70)
			missText.text = GetLocalizedText("Miss_30-70");
		else 
			missText.text = GetLocalizedText("Miss_80-100");

		HitMissRoutine = AnimateMiss();
		StartCoroutine(HitMissRoutine);
	}

	public void Save()
	{
		if(SaveRoutine != null)
		{
			StopCoroutine(SaveRoutine);
		}

		SaveRoutine = AnimateSave();
		StartCoroutine(SaveRoutine);
	}

	public void MoodBanner(StatusEffect.StatusType statusType)
	{
		Color moodColor = GetMoodColor(statusType);
    	string mood = GetLocalizedText("Mood_" + statusType.ToString());
    	// Wraps the mood word in a rich-text color tag using RGBA hex, so opaque pure red gives
    	// "<color=#FF0000FF>".
    	string coloredMoodText = "<color=#" + ColorUtility.ToHtmlStringRGBA(moodColor) + ">" + mood + "</color>";
        string fullMoodText = GetLocalizedText("Mood_You_Made_Them") + "<br>" + coloredMoodText;

        Banner(fullMoodText, BannerType.MoodChange);
	}

	public void WinBanner(string text, int xp)
	{
		if(text.Equals(string.Empty))
		{
			text = GetLocalizedText("Win");
		}

		if(xp != 0)
		{
			// Adds a smaller second line only for nonzero xp; for example, 50 appends
			// "<br><size=75%>50 " followed by the localized suffix.
			text += "<br><size=75%>" + xp + " " + GetLocalizedText("Win_Exp_Gain");
		}

		Banner(text, BannerType.Win);
	}

	public void LoseBanner(string text)
	{
		if(text.Equals(string.Empty))
		{
			text = GetLocalizedText("Lose");
		}

		Banner(text, BannerType.Lose);
	}

	public void LevelUpBanner(string actionText)
	{
		string fullText = GetLocalizedText("LevelUp") + "<br><size=75%>" + actionText + " " + GetLocalizedText("LevelUp_Action_Unlocked");

		Banner(fullText, BannerType.LevelUp);
	}

	public void StopBanner()
	{
		if(BannerRoutine != null)
		{
			StopCoroutine(BannerRoutine);
		}
		// BannerAnimating is already true during a banner's start delay, so a stop during the
		// delay also drops that banner before UpdateQueue starts the next one.
		if(BannerAnimating)
		{
			panel.SetActive(false);
			BannerTextQueue.RemoveAt(0);
			BannerQueue.RemoveAt(0);
			BannerAnimating = false;
		}

		UpdateQueue();
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Queues the banner and starts it at once if nothing is playing; the return value is always
	/// true.
	/// </summary>
	private bool Banner(string text, BannerType type)
	{
		BannerQueue.Add(type);
        BannerTextQueue.Add(text);
        UpdateQueue();

		return true;
	}

	private string GetLocalizedText(string key)
	{
		return LocalizationController.Instance.GetDictionaryText(
            key, LocalizationController.SelectDictionary.EncounterFeedback);
	}

	void UpdateQueue()
	{
		if(!BannerAnimating && BannerQueue.Count > 0)
		{
			BannerAnimating = true;
			BannerRoutine = AnimateBanner(BannerTextQueue[0], BannerSettings[(int)BannerQueue[0]]);
			StartCoroutine(BannerRoutine);
		}
	}

	/// <summary>
	/// A stopped coroutine leaves its object wherever it was, so both objects are hidden to keep
	/// old text from staying on screen.
	/// </summary>
	private void ResetHitMiss()
	{
		if(HitMissRoutine != null)
		{
			StopCoroutine(HitMissRoutine);
		}

		HitObj.SetActive(false);
		MissObj.SetActive(false);
	}

	private Color GetMoodColor(StatusEffect.StatusType statusType)
    {
        switch(statusType)
        {
            case StatusEffect.StatusType.Anger:
            return AngerColor;

            case StatusEffect.StatusType.Fear:
            return FearColor;

            case StatusEffect.StatusType.Happiness:
            return HappinessColor;

            case StatusEffect.StatusType.Interest:
            return InterestColor;

            case StatusEffect.StatusType.Offended:
            return OffendedColor;

            case StatusEffect.StatusType.Sadness:
            return SadnessColor;

            case StatusEffect.StatusType.Suspicion:
            return SuspicionColor;

            default:
            // A status type without a mapped color shows as magenta.
            return Color.magenta;
        }
    }
	#endregion

	#region Enumerators
	IEnumerator AnimateSave()
	{
		// Recomputed on every run so the pixel positions follow the current camera size.
		screenSize = new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight);

		saveText.text = GetLocalizedText("Save");
		saveObj.SetActive(true);
		
		Color color = saveText.color;
		color.a = 0.0f;
		saveText.color = color;

		float start = Time.unscaledTime;
		float end = start + SaveDuration;
		// Settings are fractions of the screen; SaveStartPosition (0.5, 0.1) on 1920x1080 gives
		// (960, 108), and SaveFloat (0, 0.05) moves it 54 pixels up to (960, 162).
		Vector2 startPosition = new Vector2(
			SaveStartPosition.x * screenSize.x, 
			SaveStartPosition.y * screenSize.y);
		Vector2 endPosition = startPosition + new Vector2(
			SaveFloat.x * screenSize.x,
			SaveFloat.y * screenSize.y);

		
		float t = 0.0f;
		while(end > Time.unscaledTime)
		{
			// t is normalized time from 0 toward 1. Unscaled time keeps the animation moving while
			// the game's time scale is zero. A duration of zero skips the loop and goes straight
			// to the final state.
			t = (Time.unscaledTime - start) / SaveDuration;
			saveObj.transform.position = Vector2.Lerp(startPosition, endPosition, SaveCurve.Evaluate(t));
			color.a = SaveFadeCurve.Evaluate(t);
			saveText.color = color;
			yield return null;
		}

		// Snaps to the exact end state, because the last frame of the loop usually stops short of
		// t = 1.
		saveObj.transform.position = endPosition;
		color.a = 0.0f;
		saveText.color = color;
		saveObj.SetActive(false);
	}

	IEnumerator AnimateHit()
	{
		screenSize = new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight);

		HitObj.SetActive(true);

		Color color = hitText.color;
		color.a = 0.0f;
		hitText.color = color;

		float start = Time.unscaledTime;
		float end = start + HitMissDuration;
		Vector2 startPosition = new Vector2(
			HitMissStartPosition.x * screenSize.x, 
			HitMissStartPosition.y * screenSize.y);
		// Hit rises by HitMissFloat times the screen height; AnimateMiss falls by the same amount.
		Vector2 endPosition = startPosition + Vector2.up * HitMissFloat * screenSize.y;
		
		float t = 0.0f;
		while(end > Time.unscaledTime)
		{
			t = (Time.unscaledTime - start) / HitMissDuration;
			HitObj.transform.position = Vector2.Lerp(startPosition, endPosition, HitMovementCurve.Evaluate(t));
			color.a = HitFadeCurve.Evaluate(t);
			hitText.color = color;
			yield return null;
		}

		HitObj.transform.position = endPosition;
		color.a = 0.0f;
		hitText.color = color;
		HitObj.SetActive(false);
	}

	IEnumerator AnimateMiss()
	{
		screenSize = new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight);

		MissObj.SetActive(true);

		Color color = missText.color;
		color.a = 0.0f;
		missText.color = color;

		float start = Time.unscaledTime;
		float end = start + HitMissDuration;
		Vector2 startPosition = new Vector2(
			HitMissStartPosition.x * screenSize.x,
			HitMissStartPosition.y * screenSize.y);
		Vector2 endPosition = startPosition - Vector2.up * HitMissFloat * screenSize.y;
		
		float t = 0.0f;
		while(end > Time.unscaledTime)
		{
			t = (Time.unscaledTime - start) / HitMissDuration;
			// The horizontal wobble is added on top of the vertical lerp; MissXMoveAmount 0.02 on
			// a 1920-wide screen with the curve at 1 shifts the text 38.4 pixels right.
			Vector2 offset = Vector2.right* MissXMovementCurve.Evaluate(t) * MissXMoveAmount * screenSize.x;
			MissObj.transform.position = offset + Vector2.Lerp(startPosition, endPosition, MissYMovementCurve.Evaluate(t));
			color.a = MissFadeCurve.Evaluate(t);
			missText.color = color;
			yield return null;
		}

		// Ends at endPosition without the x offset and leaves MissObj active but fully transparent
		// until ResetHitMiss hides it.
		MissObj.transform.position = endPosition;
		color.a = 0.0f;
		missText.color = color;

	}

	IEnumerator AnimateBanner(string text, BannerSetting setting)
	{
		// The wait uses real time, and the queue stays blocked during it because BannerAnimating
		// is already set.
		yield return new WaitForSecondsRealtime(setting.Delay);

		screenSize = new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight);

		panel.SetActive(true);

		panelText.text = text;
		if(setting.Sprite != null)
		{
			panelImage.sprite = setting.Sprite;
		}
		else
		{
			panelImage.sprite = panelDefaultSprite;
		}
		panelImage.color = setting.SpriteTint;

		RectTransform rt = panel.transform as RectTransform;
		// Half of sizeDelta.x places the start just past the right edge and the end just past the
		// left edge; with a 1920 screen and an 800 width, x runs from 2320 to -400.
		float halfWidth = rt.sizeDelta.x / 2.0f;

		float start = Time.unscaledTime;
		float end = start + setting.AnimationDuration;
		
		float t = 0.0f;
		Vector2 startPos = new Vector2(screenSize.x + halfWidth, setting.YPosition * screenSize.y);
		Vector2 endPos = new Vector2(-halfWidth, startPos.y);
		while(end > Time.unscaledTime)
		{
			t = (Time.unscaledTime - start) / setting.AnimationDuration;
			panel.transform.position = Vector2.Lerp(startPos, endPos, setting.AnimationCurve.Evaluate(t));
			yield return null;
		}
		panel.SetActive(false);

		// Removes the finished banner from both lists before UpdateQueue starts the next one,
		// which chains the queue.
		BannerTextQueue.RemoveAt(0);
		BannerQueue.RemoveAt(0);	
		BannerAnimating = false;
		UpdateQueue();
	}

	#endregion
}
