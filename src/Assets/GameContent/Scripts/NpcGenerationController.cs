/*
 * Picks models and instantiates them under a given transform. Standard NPCs get a random model
 * plus a random material from that model's slice of the material array, key characters get a fixed
 * model per key type, and agents get one shared model. Standard picks are recorded as packed
 * (model, material) pairs; a recorded pair is redrawn, and the record clears once it holds
 * numberOfSeeds entries. Start must run before the first standard request because it computes that
 * total.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NpcGenerationController : Singleton<NpcGenerationController>
{
     //Npc Model
    [SerializeField]
    GameObject[] npcModels;
    /// <summary>
    /// Read as equal consecutive slices, one per model: with 4 models and 12 materials, model 0
    /// uses 0–2, model 1 uses 3–5, and so on.
    /// </summary>
    [SerializeField]
    Material[] npcMaterials;
    /// <summary>
    /// Indexed by fixed slots 0–4 in generateKeyNpc; an empty slot logs an error and yields a null
    /// model.
    /// </summary>
    [SerializeField]
    GameObject[] keyCharacterModels;
    [SerializeField]
    GameObject agentModel;


    /// <summary>
    /// Model count times materials per model; reaching it clears usedModelSeeds.
    /// </summary>
    int numberOfSeeds;
    List<int> usedModelSeeds = new List<int>();

    public override void Initialize(GameStateChanged_Args stateArgs)
    {
    }

    private void Start()
    {
        // Logs when materials do not divide evenly among models. For example, 12 over 5 gives 2.4,
        // fraction 0.4, and the integer division below then drops the 2 leftover materials.
        if ((Math.Abs((float)npcMaterials.Length / (float)npcModels.Length % 1f)) > 0)
        {
            Debug.LogError("There should always be an equal amount of whole materials for each model."+
                "\nModels: "+npcModels.Length+", Materials: "+ npcMaterials.Length + ", Material per Model: " + ((float)npcMaterials.Length / (float)npcModels.Length));
        }
        numberOfSeeds = npcModels.Length * (npcMaterials.Length / npcModels.Length);
    }

    private void resetNpcSeeds()
    {
        usedModelSeeds = new List<int>();
    }

    /// <summary>
    /// Key needs a real keyType and Agent ignores it; both report npcGender -1, while Standard
    /// reports the model index.
    /// </summary>
    public GameObject NpcGeneration(Transform npcTransform, out int npcGender, NpcModelType type = NpcModelType.Standard, KeyCharacterType keyType = KeyCharacterType.None)
    {
        switch (type)
        {
            case NpcModelType.Standard:
                {
                    return generateNpc(npcTransform, out npcGender);
                }
            case NpcModelType.Key:
                {
                    if (keyType == KeyCharacterType.None) throw new ArgumentOutOfRangeException("keyType", keyType, null);
                    npcGender = -1;
                    return generateKeyNpc(npcTransform, keyType);
                    
                }
            case NpcModelType.Agent:
                {
                    npcGender = -1;
                    return generateAgentNpc(npcTransform);
                }
            default:
                throw new ArgumentOutOfRangeException("type", type, null);
        }
    }

    private GameObject generateAgentNpc(Transform npcTransform)
    {
        GameObject spawnedModel = Instantiate(agentModel, npcTransform);
        return spawnedModel;
    }

    /// <summary>
    /// Key types without their own case, for example GuntherEnd, reuse slot 0.
    /// </summary>
    private GameObject generateKeyNpc(Transform npcTransform, KeyCharacterType keyType)
    {
        GameObject chosenModel = null;
        switch (keyType)
        {
            case KeyCharacterType.Gunther:
                chosenModel = keyCharacterModels[0];
                break;
            case KeyCharacterType.Helen:
                chosenModel = keyCharacterModels[1];
                break;
            case KeyCharacterType.Fenrir:
                chosenModel = keyCharacterModels[2];
                break;
            case KeyCharacterType.Car:
                chosenModel = keyCharacterModels[3];
                break;
            case KeyCharacterType.Einhjerjer:
                chosenModel = keyCharacterModels[4];
                break;
            default:
                chosenModel = keyCharacterModels[0];
                break;
        }

        GameObject spawnedModel = null;

        if(chosenModel != null)
        {
            spawnedModel = Instantiate(chosenModel, npcTransform);
        }
        else
        {
            Debug.LogError("There is no model for: " + keyType);
        }

        return spawnedModel;
    }

    private GameObject generateNpc(Transform npcTransform, out int npcGender)
    {
        int modelIndex, materialIndex;
        generateSeed(out modelIndex, out materialIndex);
        GameObject spawnedNpcModel = spawnNpcModel(npcTransform, modelIndex, materialIndex);
        npcGender = modelIndex;
        return spawnedNpcModel;
    }

    //might look wrong but the purpose of the method is to acquire 2 ints, which are used as index on other code
    private void generateSeed(out int modelIndex, out int materialIndex)
    {
        // Random.Range with ints excludes its upper bound, so modelIndex runs from 0 to
        // npcModels.Length - 1.
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        modelIndex = UnityEngine.Random.Range(0, npcModels.Length);

        //since model skin count is not equal, this is also random
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        // For example, 4 models and 12 materials give 3 per model, so modelIndex 2 draws material
        // 6, 7 or 8.
        materialIndex = UnityEngine.Random.Range(
            modelIndex * (npcMaterials.Length / npcModels.Length),
            (modelIndex+1) * (npcMaterials.Length / npcModels.Length));

        // Packs the pair into one int: modelIndex 2 with materialIndex 7 gives (8*10)+3 = 83.
        int seed = ((materialIndex + 1) *10)+ modelIndex+1;

        // Redraws both indices for as long as the packed pair is already in the record.
        while (usedModelSeeds.Contains(seed))
        {
            UnityEngine.Random.InitState(DateTime.Now.Millisecond);
            modelIndex = UnityEngine.Random.Range(0, npcModels.Length);
        
            //since model skin count is not equal, this is also random
            UnityEngine.Random.InitState(DateTime.Now.Millisecond);
            materialIndex = UnityEngine.Random.Range(
                modelIndex * (npcMaterials.Length / npcModels.Length),
                (modelIndex+1) * (npcMaterials.Length / npcModels.Length));
            seed = ((materialIndex + 1) *10)+ modelIndex+1;
        }

        usedModelSeeds.Add(seed);
        // After the record is emptied, the next call may repeat any pair, including the one just
        // added.
        if (usedModelSeeds.Count == numberOfSeeds)
        {
            resetNpcSeeds();
        }
    }

    private GameObject spawnNpcModel(Transform npcTransform, int modelIndex, int materialIndex)
    {

        GameObject spawnedNpcModel = Instantiate(npcModels[modelIndex], npcTransform);
        // Only the first Renderer on the model or its children gets the material.
        spawnedNpcModel.GetComponentInChildren<Renderer>().material = npcMaterials[materialIndex];
        return spawnedNpcModel;
    }

    public enum NpcModelType
    {
        Standard,
        Key,
        Agent
    }


}
