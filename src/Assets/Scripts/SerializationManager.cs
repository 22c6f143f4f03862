/*
 * Saves and loads the single SaveFile through PlayerPrefs under the key SaveData, as a JSON string
 * written and parsed by LitJson.
 */
using UnityEngine;
using LitJson;

public class SerializationManager {

    private string jsonString;

    public JsonData FimbullData;

    public SaveFile CurrentSave;

    public SerializationManager() {
        CurrentSave = new SaveFile();
    }

    public void SaveGame() {

        CurrentSave.Save();

        // Encounter feedback is also saved, except when the level index is 1 or equals the
        // in-between index.
        if (Singleton<GameController>.Instance.LevelIndex != 1 && Singleton<GameController>.Instance.LevelIndex != Singleton<GameController>.Instance.InbetweenIndex)
        {
            Singleton<EncounterFeedbackController>.Instance.Save();
        }

        FimbullData = JsonMapper.ToJson(CurrentSave);

        PlayerPrefs.SetString("SaveData", FimbullData.ToString());
    }

    public void LoadGame() {

        jsonString = PlayerPrefs.GetString("SaveData");

        FimbullData = JsonMapper.ToObject(jsonString);
        CurrentSave.Load(FimbullData);
    }
}
