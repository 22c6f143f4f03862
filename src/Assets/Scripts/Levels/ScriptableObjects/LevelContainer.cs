/*
 * Groups level controller prefabs under one LevelControllerType.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu()]
public class LevelContainer : ScriptableObject
{
    public LevelControllerType Type;
    public List<GameObject> levelControllerPrefabs;
}
