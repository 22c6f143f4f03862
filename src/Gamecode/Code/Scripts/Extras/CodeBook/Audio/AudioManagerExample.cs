using UnityEngine;

// Wwise examples use Namespaces
// Namespaces allow NGUI to help autocomplete and display Sound Banks.
// SoundBank.SoundBankName.EventName

public class AudioManagerExample : MonoBehaviour
{
    void Events()
    {
    }


    void States()
    {
    }


    void Switches()
    {
    }


    void GameParameters()
    {
    }


    /// <summary>
    /// RTPC forwards to GameParameters, so both share one body.
    /// </summary>
    void RTPC()
    {
        GameParameters();
    }

}
