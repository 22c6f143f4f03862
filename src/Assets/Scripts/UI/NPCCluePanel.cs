/*
 * Shows what the player has learned about one NPC: name, room, picture and a list of text clues.
 * SetNPCController binds the panel to an NPC and clears it, UpdateClues rebuilds the whole view
 * from a clue list, and AddClue applies one clue. Name and picture clues reveal fields on the
 * panel, and every other clue type becomes a row built from ClueElementPrefab under CluesPanel.
 * NpcController must be set before UpdateClues or AddClue, since both read the NPC through it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NPCCluePanel : MonoBehaviour
{
    [Header("Prefabs")]
    [SerializeField] private GameObject ClueElementPrefab;
    [Header("References")]
    [SerializeField] private Text NameText;
    [SerializeField] private Text RoomText;
    [SerializeField] private GameObject BackgroundPictureObject;
    [SerializeField] private Image PictureImage;
    [SerializeField] private GameObject CluesPanel;
    private List<GameObject> npcClueElements;

    public NPCController NpcController { get;  private set; }
    /// <summary>
    /// These flags record whether a picture or name clue was applied since the last reset, so later
    /// clues do not hide them again.
    /// </summary>
    private bool pictureFound = false;
    private bool nameFound = false;

    private void Start()
    {
        // A panel given its NPC before it started already shows that NPC's clues
        if (NpcController != null)
        {
            return;
        }

        npcClueElements = new List<GameObject>();
        ResetClueElements();
    }

    private void ResetClueElements()
    {
        // Clearing the flags lets the next clue list start hidden.
        pictureFound = false;
        nameFound = false;

        if (npcClueElements != null)
        {
            foreach (GameObject gameObject in npcClueElements)
            {
                if (gameObject != null)
                {
                    Destroy(gameObject);
                }
            }

            npcClueElements.Clear();
        }

        npcClueElements = new List<GameObject>();


        // Also destroys every child of CluesPanel, including ones this list does not track. Unity
        // defers Destroy to the end of the frame, so the children still exist until then.
        foreach (Transform child in CluesPanel.transform)
        {
            if (child.gameObject != null)
            {
                Destroy(child.gameObject);
            }
        }
    }

    public void SetNPCController(NPCController npcController)
    {
        NpcController = npcController;
        ResetClueElements();
    }

    public void UpdateClues(List<Clue> clues)
    {
        ResetClueElements();
        // The panel starts hidden, with the name "???" and no picture, until a clue in the list
        // reveals them.
        SetName("???");
        BackgroundPictureObject.SetActive(false);

        SetRoomName(NpcController.Npc.MyRoom.AreaName);

        foreach (Clue clue in clues)
        {
            AddClue(clue);
        }
    }

    private Sprite GetNPCSprite(Texture2D tex)
    {
        return Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
    }

    public void SetPicture(Sprite img)
    {
        PictureImage.sprite = img;
    }

    public void SetName(string name)
    {
        NameText.text = name;
    }
    public void SetRoomName(string name)
    {
        RoomText.text = name;
    }

    public void AddClue(Clue clue)
    {

        // Example: a Pictorial clue, a Name clue and one clue of another type reveal the picture
        // and the name and add one text row.
        if (clue.Type == Clue.ClueTypes.Name)
        {
            SetName(NpcController.Npc.Name);
            nameFound = true;
        }

        // The name goes back to "???" only while no Name clue has been seen.
        if (!nameFound)
        {
            SetName("???");
        }

        if(clue.Type == Clue.ClueTypes.Pictorial)
        {
            SetPicture(GetNPCSprite(NpcController.NpcImage));
            BackgroundPictureObject.SetActive(true);
            pictureFound = true;
        }

        if (!pictureFound)
        {
            BackgroundPictureObject.SetActive(false);
        }

        // Only clues that are neither Pictorial nor Name get a row, and each row is tracked in
        // npcClueElements for the next reset.
        if(clue.Type != Clue.ClueTypes.Pictorial && clue.Type != Clue.ClueTypes.Name)
        {
            GameObject newClueElement = Instantiate(ClueElementPrefab, CluesPanel.transform);
            npcClueElements.Add(newClueElement);
            newClueElement.GetComponent<NPC_ClueTextElement>().SetClue(clue);
        }
    }


}
