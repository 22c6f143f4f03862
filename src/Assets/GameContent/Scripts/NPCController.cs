/*
 * Drives one NPC's scene object. GenerateNpc builds the NPC data object for the requested type,
 * asks NpcGenerationController for a model, takes its Animator, and points its
 * AnimationEventRedirect at the handler cached in Awake. It then starts a coroutine that
 * photographs the model into NpcImage. Afterwards FixedUpdate places the object at the data
 * object's spline position and faces it along the spline, or, during an encounter, stops walking
 * and maps the status effect onto animator bools. LateUpdate can then replace the facing with a
 * fixed yaw.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class NPCController : MonoBehaviour
{
    public NPC Npc;
    public Texture2D NpcImage;

    /// <summary>
    /// Becomes true at the end of GenerateNpc, after the capture coroutine starts but before
    /// NpcImage holds the photo.
    /// </summary>
    public bool IsInitialized { get; private set; }
    /// <summary>
    /// Set only by SetStaticRotationAngle, and only to true; while true, LateUpdate overrides the
    /// spline-facing rotation outside encounters.
    /// </summary>
    public bool UseStaticRotationAngle { get; private set; }
    public float StaticRotationAngle { get; private set; }

    [SerializeField]
    private Camera photoCaptureCamera;
    /// <summary>
    /// Supplies camera heights for captureImage; when unassigned the photo is still taken at the
    /// prefab's own height and an error is logged.
    /// </summary>
    [SerializeField]
    private SnapShotCameraData camDat;

    [Header("Spawn Settings -- Only set these for pre-placed NPCs")]
    public BezierSpline spline;
    [Tooltip("Only relevant if the NPC type is set to to Key")]
    public KeyCharacterType KeyCharacter;
    public Personality.PersonalityType NPC_Personality;
    public NPCType NPC_Type = NPCType.None;
    [Range(1, 6)]
    public int NPC_Level = 1;
    public AI.Brain NPC_Brain;
    public bool HasStartKey;
    public bool HasEndKey;
    public EncounterOutcome.OutcomeType[] SuccesfulOutcomes;

    [Header("Highlight")]
    [Range(0, 1)]
    public float HighlightAmount = 0.3f;
    private SkinnedMeshRenderer[] highlightRenderers;

    /// <summary>
    /// Animator of the spawned model for any NPC type; null until GenerateNpc, and it stays null
    /// for a Key model without one, which is why each caller checks it.
    /// </summary>
    private Animator keyAnimator;
    /// <summary>
    /// Cleared at the start of GenerateNpc and set only for the Key type; captureImage reads it to
    /// choose the camera height by Npc.Name rather than by gender.
    /// </summary>
    private bool isKeyCharacter;
    private bool isKeyCharaterOutDoors;

    private AnimationEventHandler eventHandler;

    [HideInInspector]
    public GeneralLocalizedText EncounterIntroText;
    [HideInInspector]
    public GeneralLocalizedText EncounterOutroWinText;
    [HideInInspector]
    public GeneralLocalizedText EncounterOutroLossText;

    private int faceWearProbability;
    /// <summary>
    /// Filled through NpcGeneration's out parameter: the chosen model index for procedural NPCs, -1
    /// for Key and Undercover ones.
    /// </summary>
    public int npcGender;


    /// <summary>
    /// Requires an AnimationEventHandler on this GameObject; GenerateNpc later passes the cached
    /// handler to the model's redirect, so this must run first.
    /// </summary>
    private void Awake()
    {
        // cachening event handler
        eventHandler = GetComponent<AnimationEventHandler>();

        // passing this npc instance to event handler
        eventHandler.npcController = this;

        this.SetAudioSwitch(SoundBank.Footsteps.OutsideSnow);
    }

    /// <summary>
    /// FixedUpdate dereferences Npc outside encounters, so GenerateNpc must have run before the
    /// first physics tick; the spline branch runs even without an Animator.
    /// </summary>
    private void FixedUpdate()
    {
        // If in encounter: reset animation - Otherwise: Set animation.
        if (Game.Instance.EncounterIsInProgress)
        {
            // Walking stops, and npcStatusChange re-applies the status bools on every tick, so a
            // changed status effect appears without any event.
            if (keyAnimator != null)
            {
                keyAnimator.SetBool("IsWalking", false);
                this.npcStatusChange();
            }
        }
        else
        {
            if (keyAnimator != null)
            {
                keyAnimator.SetBool("IsWalking", Npc.IsWalking);
                // Clears all five status bools on each tick outside encounters, so an expression
                // left from an encounter ends as soon as the encounter does.
                List<string> deactivate = new List<string>()
                {
                    "IsAfraid",
                    "IsHappy",
                    "IsAngry",
                    "IsInterested",
                    "IsSuspicious"
                };
                this.deactivateAnimations (deactivate);
            }

            // Both branches place and turn the object the same way; the static case first
            // re-applies Npc.StaticSplinePercentage before Position is read.
            if (Npc.UseStaticPosition)
            {
                this.Npc.SetStaticSplinePercentage(Npc.StaticSplinePercentage);
                transform.position = Npc.Position;
                // Looks one spline-direction step ahead; IsFlipped negates the direction, so the
                // NPC faces the other way along the same spline.
                transform.LookAt(transform.position + (Npc.GetSplineDirection() * ((Npc.IsFlipped) ? -1 : 1)));
            }
            else
            {
                transform.position = Npc.Position;
                transform.LookAt(transform.position + (Npc.GetSplineDirection() * ((Npc.IsFlipped) ? -1 : 1)));
            }
        }
    }

    private void keyNpcStatusChange()
    {
        switch (Npc.Stats.CurrentStatusEffect.MyStatus)
        {
            case StatusEffect.StatusType.Neutral:
                keyAnimator.SetBool("IsAngry", false);
                keyAnimator.SetBool("IsHappy", false);
                keyAnimator.SetBool("IsAfraid", false);
                keyAnimator.SetBool("IsInterested", false);
                keyAnimator.SetBool("IsSuspicious", false);
                break;
            case StatusEffect.StatusType.Offended:
                break;
            case StatusEffect.StatusType.Anger:
                string a = "IsAngry";
                List<string> l = new List<string>();
                l.Add("IsHappy");
                l.Add("IsAfraid");
                l.Add("IsInterested");
                l.Add("IsSuspicious");
                this.updateAnimation(a, l);
                break;
            case StatusEffect.StatusType.Fear:
                string j = "IsAfraid";
                l = new List<string>();
                l.Add("IsHappy");
                l.Add("IsAngry");
                l.Add("IsInterested");
                l.Add("IsSuspicious");
                this.updateAnimation(j, l);
                break;
            case StatusEffect.StatusType.Suspicion:
                string h = "IsSuspicious";
                l = new List<string>();
                l.Add("IsHappy");
                l.Add("IsAfraid");
                l.Add("IsInterested");
                l.Add("IsAngry");
                this.updateAnimation(h, l);
                break;
            case StatusEffect.StatusType.Sadness:
                break;
            case StatusEffect.StatusType.Interest:
                string f = "IsInterested";
                l = new List<string>();
                l.Add("IsHappy");
                l.Add("IsAfraid");
                l.Add("IsSuspicious");
                l.Add("IsAngry");
                this.updateAnimation(f, l);
                break;
            case StatusEffect.StatusType.Happiness:
                string d = "IsHappy";
                l = new List<string>();
                l.Add("IsInterested");
                l.Add("IsAfraid");
                l.Add("IsSuspicious");
                l.Add("IsAngry");
                this.updateAnimation(d, l);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }


    /// <summary>
    /// Anger, Fear, Suspicion, Interest and Happiness each set their own bool and clear the other
    /// four; for example, Fear gives IsAfraid true and the rest false. Neutral clears all five,
    /// Offended and Sadness leave the bools unchanged, and any other value throws. The caller
    /// checks that keyAnimator is non-null.
    /// </summary>
    private void npcStatusChange()
    {
        switch (Npc.Stats.CurrentStatusEffect.MyStatus)
        {
            case StatusEffect.StatusType.Neutral:
                keyAnimator.SetBool("IsAngry", false);
                keyAnimator.SetBool("IsHappy", false);
                keyAnimator.SetBool("IsAfraid", false);
                keyAnimator.SetBool("IsInterested", false);
                keyAnimator.SetBool("IsSuspicious", false);
                break;
            case StatusEffect.StatusType.Offended:
                break;
            case StatusEffect.StatusType.Anger:
                string a = "IsAngry";
                List<string> l = new List<string>();
                l.Add("IsHappy");
                l.Add("IsAfraid");
                l.Add("IsInterested");
                l.Add("IsSuspicious");
                this.updateAnimation(a, l);
                break;
            case StatusEffect.StatusType.Fear:
                string j = "IsAfraid";
                l = new List<string>();
                l.Add("IsHappy");
                l.Add("IsAngry");
                l.Add("IsInterested");
                l.Add("IsSuspicious");
                this.updateAnimation(j, l);
                break;
            case StatusEffect.StatusType.Suspicion:
                string h = "IsSuspicious";
                l = new List<string>();
                l.Add("IsHappy");
                l.Add("IsAfraid");
                l.Add("IsInterested");
                l.Add("IsAngry");
                this.updateAnimation(h, l);
                break;
            case StatusEffect.StatusType.Sadness:
                break;
            case StatusEffect.StatusType.Interest:
                string f = "IsInterested";
                l = new List<string>();
                l.Add("IsHappy");
                l.Add("IsAfraid");
                l.Add("IsSuspicious");
                l.Add("IsAngry");
                this.updateAnimation(f, l);
                break;
            case StatusEffect.StatusType.Happiness:
                string d = "IsHappy";
                l = new List<string>();
                l.Add("IsInterested");
                l.Add("IsAfraid");
                l.Add("IsSuspicious");
                l.Add("IsAngry");
                this.updateAnimation(d, l);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Does nothing when the model came without an Animator.
    /// </summary>
    public void SetNPCAnimationTrigger(string trigger)
    {
        if (keyAnimator != null)
        {
            keyAnimator.SetTrigger(trigger);
        }
    }

    /// <summary>
    /// The activated bool is set before the list is cleared, so a name in both would end false; no
    /// caller's list contains the activated name.
    /// </summary>
    private void updateAnimation(string activate, List<string> deactivate)
    {
        keyAnimator.SetBool(activate, true);

        this.deactivateAnimations(deactivate);
    }

    private void deactivateAnimations(List<string> deactivate)
    {
        foreach (var item in deactivate)
        {
            keyAnimator.SetBool(item, false);
        }
    }

    /// <summary>
    /// Writes HighlightAmount when on and 0 when off. Reading Renderer.material gives each renderer
    /// its own material instance, so only this NPC changes.
    /// </summary>
    public void SetHighlight(bool state)
    {
        if (highlightRenderers == null)
            return;

        for (int i = 0; i < highlightRenderers.Length; i++)
        {
            highlightRenderers[i].material.SetFloat("_HighlightAmount", state ? HighlightAmount : 0.0f);
        }
    }

    /// <summary>
    /// Captures the SkinnedMeshRenderers present at call time; renderers added later are not
    /// highlighted.
    /// </summary>
    public void SetupHighlight()
    {
        highlightRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
    }

    /// <summary>
    /// Any type other than Procedural, Key or Undercover throws before a model exists. Each
    /// constructor takes a different subset of the parameters: KeyCharacter receives neither spline
    /// nor experienceGain, and kc, startKey and endKey matter only for Key.
    /// </summary>
    public void GenerateNpc(GameObject currentNpc, NPCType type, Personality.PersonalityType personality,
        int level, Area roomToSpawnIn, Area myRoom, BezierSpline spline, KeyCharacterType kc,
        List<EncounterOutcome.OutcomeType> successfulOutcomes, int experienceGain, bool escapable_Encounters, bool disableNPCAfterEncounterLoss,
        bool startKey, bool endKey, bool einherjerSpawnOnEncounterLoss)
    {
        isKeyCharacter = false;
        GameObject myModel;
        switch (type)
        {
            case NPCType.Procedural:
                Npc = new ProceduralNPC(type, personality, roomToSpawnIn, myRoom, spline, level, successfulOutcomes,
                    experienceGain, escapable_Encounters, disableNPCAfterEncounterLoss,
                    einherjerSpawnOnEncounterLoss, false);

                myModel = Singleton<NpcGenerationController>.Instance.NpcGeneration(currentNpc.transform, out npcGender);

                Npc.Name = ProceduralNPC.GenerateName(npcGender);
                keyAnimator = myModel.GetComponent<Animator>();
                // Reseeds Unity's shared random state from the clock millisecond (0–999), which
                // also affects every later UnityEngine.Random call.
                UnityEngine.Random.InitState(DateTime.Now.Millisecond);
                float nextPlayHead = UnityEngine.Random.Range(0f, keyAnimator.GetCurrentAnimatorStateInfo(0).length);
                keyAnimator.Play("Idle", 0, nextPlayHead); //randomize idle animation start to prevent synched animations

                break;
            case NPCType.Key:
                // The label must match the names captureImage switches on, because key-character
                // camera heights are looked up by Npc.Name.
                string keyLabel = setKeyCharName (kc);
                Npc = new KeyCharacter(type, personality, keyLabel, roomToSpawnIn, myRoom, level, kc, successfulOutcomes,
                    escapable_Encounters, disableNPCAfterEncounterLoss,
                    einherjerSpawnOnEncounterLoss);
                    

                Npc.HasEndKey = endKey;
                Npc.HasStartKey = startKey;

                myModel = Singleton<NpcGenerationController>.Instance.NpcGeneration(currentNpc.transform, out npcGender, NpcGenerationController.NpcModelType.Key, kc);

                //if we are missing a KeyCharacter model, generation will return null
                if (myModel != null && myModel.GetComponent<Animator>() != null)
                {
                    keyAnimator = myModel.GetComponent<Animator>();
                }
                else if (kc != KeyCharacterType.Car)
                {
                    // Reached for a missing model or Animator on any key type except Car.
                    // keyAnimator stays null, so animation is skipped for this NPC.
                    Debug.LogError("There is no Animator for: " + NPCType.Key);
                }

                if (kc == KeyCharacterType.Gunther || kc == KeyCharacterType.GuntherEnd)
                {
                    Singleton<AudioManager>.Instance.TriggerEvent(SoundBank.Event.Jorgmund_breathing, this.gameObject);
                }

                isKeyCharacter = true;

                break;
            case NPCType.Undercover:
                Npc = new UndercoverCharacter(type, personality, roomToSpawnIn, myRoom, spline, level,
                    successfulOutcomes, experienceGain, escapable_Encounters, disableNPCAfterEncounterLoss,
                    einherjerSpawnOnEncounterLoss);
                // The agent model reports npcGender -1, which captureImage treats as below 2,
                // giving the male camera height.
                myModel = Singleton<NpcGenerationController>.Instance.NpcGeneration(currentNpc.transform, out npcGender, NpcGenerationController.NpcModelType.Agent);
                keyAnimator = myModel.GetComponent<Animator>();
                break;
            default:
                throw new ArgumentOutOfRangeException("type");
        }

        // Applies to every type. Models without an Animator skip the redirect wiring, so their
        // animation events never reach eventHandler.
        if (myModel != null && myModel.GetComponent<Animator>() != null)
        {
            this.keyAnimator = myModel.GetComponent<Animator>();

            // adding event handler for all known events in scene
            AnimationEventRedirect redirect = myModel.GetComponent<AnimationEventRedirect>();
            if (redirect != null)
            {
                redirect.Redirect = this.eventHandler;
            }
            else
            {
                Debug.LogErrorFormat("No AnimationEventRedirect found on NPCController({0})", this.name);
            }
        }

        ChangeLayerRecursively(this.gameObject, 9); //set NPC model layer to NPC (9)

        // Runs as a coroutine, so NpcImage is replaced only about half a second after GenerateNpc
        // returns.
        StartCoroutine(captureImage(currentNpc.transform, npcGender));

        IsInitialized = true;
    }

    /// <summary>
    /// Returns and logs the inspector field, which GenerateNpc does not write, rather than the kc
    /// it was given.
    /// </summary>
    public KeyCharacterType GetKeyChar()
    {
        Debug.Log(this.KeyCharacter);
        return this.KeyCharacter;
    }

    /// <summary>
    /// Key types without a case, such as GuntherEnd, get an empty label.
    /// </summary>
    private static string setKeyCharName(KeyCharacterType kc)
    {
        string n;
        switch (kc)
        {
            case KeyCharacterType.Gunther:
                n = "JormunGandr";
                break;
            case KeyCharacterType.Helen:
                n = "Hel";
                break;
            case KeyCharacterType.Fenrir:
                n = "Fenris";
                break;
            case KeyCharacterType.Car:
                n = "Car";
                break;
            case KeyCharacterType.Einhjerjer:
                n = "Einhjerjer";
                break;
            default:
                n = string.Empty;
                break;
        }
        return n;
    }

    

    /// <summary>
    /// Depth-first over the whole hierarchy. A layer-8 object keeps its layer, but its children are
    /// still visited and changed.
    /// </summary>
    private void ChangeLayerRecursively(GameObject go, int layer)
    {
        if (go.layer != 8)//player layer 8 remain untouched for flashlight
            go.layer = layer;

        foreach (Transform child in go.transform)
        {
            ChangeLayerRecursively(child.gameObject, layer);
        }
    }

    /// <summary>
    /// After a 0.5 s scaled-time wait, clones the capture camera under the NPC with a random
    /// background colour and sets its height for the model. It renders one frame into a temporary
    /// 256×256 target and copies the pixels into a new NpcImage.
    /// </summary>
    private IEnumerator captureImage(Transform currentNpc, int gender)
    {
        yield return new WaitForSeconds(.5f);
        var pC = Instantiate(photoCaptureCamera, currentNpc);

        UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        pC.backgroundColor = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f));

        if (camDat != null)
        {
            if (isKeyCharacter)
            {
                // Only JormunGandr, Hel and Fenris change the height; Car and Einhjerjer keep the
                // prefab's local height.
                switch (Npc.Name)
                {
                    case ("JormunGandr"):
                        pC.transform.localPosition = new Vector3(pC.transform.localPosition.x, camDat.JormundGandrHeight, pC.transform.localPosition.z);
                        break;
                    case ("Hel"):
                        pC.transform.localPosition = new Vector3(pC.transform.localPosition.x, camDat.HelHeight, pC.transform.localPosition.z);
                        break;
                    case ("Fenris"):
                        pC.transform.localPosition = new Vector3(pC.transform.localPosition.x, camDat.FenrisHeight, pC.transform.localPosition.z);
                        break;
                }
            }
            else if (gender < 2) //zero is male, 1 is male torso, 2 and 3 is female
            {
                pC.transform.localPosition = new Vector3(pC.transform.localPosition.x, camDat.MaleCameraHeight, pC.transform.localPosition.z);
            }
            else if (gender > 1)
            {
                pC.transform.localPosition = new Vector3(pC.transform.localPosition.x, camDat.FemaleCameraHeight, pC.transform.localPosition.z);
            }
        }
        else
        {
            Debug.LogError("Scriptable object for snap shot camera is missing");
        }

        // The render target gets a 24-bit depth buffer; NpcImage is a fresh RGB texture without
        // mipmaps.
        NpcImage = new Texture2D(256, 256, TextureFormat.RGB24, false);
        var tmp = new RenderTexture(256, 256, 24);
        pC.targetTexture = tmp;
        pC.Render();
        // ReadPixels copies from the active RenderTexture, so the target is made active first and
        // cleared afterwards.
        RenderTexture.active = tmp;
        NpcImage.ReadPixels(new Rect(0, 0, tmp.width, tmp.height), 0, 0);
        NpcImage.Apply();
        RenderTexture.active = null;
        Destroy(tmp, 0.01f);
        Destroy(pC.gameObject, 0.01f);
    }

    // rotations
    public void SetStaticRotationAngle(float angle)
    {
        this.UseStaticRotationAngle = true;
        this.StaticRotationAngle = angle;
    }

    /// <summary>
    /// Runs after any FixedUpdate in the same frame, so the fixed yaw overrides the LookAt there.
    /// </summary>
    private void LateUpdate()
    {
        if (UseStaticRotationAngle && !Game.Instance.EncounterIsInProgress)
        {
            // Pitch and roll become zero; for example, an angle of 90 makes the NPC face world +X.
            transform.rotation = Quaternion.Euler(0.0f, StaticRotationAngle, 0.0f);
        }
    }
}
