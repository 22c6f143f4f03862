/*
 * Lists the scene paths and scene types for a set of levels, along with a start index.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelPack", menuName = "LevelPack", order = 1)]
public class LevelPack : ScriptableObject
{
    public List<string> ScenePaths;
    public List<GameState> SceneType;

    public int StartIndex;

    /// <summary>
    /// Returns the index of the first SceneType entry equal to state, or -1 if none matches.
    /// </summary>
    public int GetLevelIndexFromGameState(GameState state)
    {
        for(int i = 0; i < SceneType.Count; i++)
        {
            if (SceneType[i] == state)
                return i;
        }

        return -1;
    }
}
