/*
 * Plays footstep sounds from animation events. For the player or an NPC, it first sets this
 * object's audio switch to match the surface of that character's current area, then posts the
 * matching walking event.
 */
using System;
using UnityEngine;

public class AnimationEventHandler : MonoBehaviour
{
    public CharacterType Type;
    public NPCController npcController;

    public void Footstep()
    {
        // Starts as the player walking event, so a Type outside both cases still plays this event,
        // without a switch being set.
        SoundBank.Event footstepSFX = SoundBank.Event.LokeWalking;

        switch (Type)
        {
            case CharacterType.Player:
                Singleton<AudioManager>.Instance.SetSwitch(FootstepSwitch(Player.Instance.CurrentArea.Type), this.gameObject);
                footstepSFX = SoundBank.Event.LokeWalking;
                break;
            case CharacterType.NPC:
                Singleton<AudioManager>.Instance.SetSwitch(FootstepSwitch(npcController.Npc.CurrentArea.Type), this.gameObject);
                footstepSFX = SoundBank.Event.NPCWalkingSameSpace;
                break;
        }

        this.PlayAudioEvent(footstepSFX);
    }

    /// <summary>
    /// Boards and Windows areas map to Planks and Bridge maps to Bridge; every other area type
    /// falls back to OutsideSnow.
    /// </summary>
    private SoundBank.Footsteps FootstepSwitch(AreaType type)
    {
        var result = SoundBank.Footsteps.OutsideSnow;

        switch (type)
        {
            case AreaType.Boards:
            case AreaType.Windows:
                result = SoundBank.Footsteps.Planks;
                break;
            case AreaType.Bridge:
                result = SoundBank.Footsteps.Bridge;
                break;
        }

        return result;
    }

    public enum CharacterType
    {
        NPC,
        Player
    }
}
