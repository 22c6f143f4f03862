/*
 * Shows a key character's name and flavour text in a locked colour from Awake. Both switch to the
 * unlocked colour once the level's current key character is this one. It can also show a picture
 * built from a texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyFlavorText : MonoBehaviour
{
    [Header("References")]
    [SerializeField] Text nameText;
    [SerializeField] Text flavorText; 
    [SerializeField] KeyCharacterType keyCharacter;
    [SerializeField] Image PictureImage;

    private Color lockColor = new Color(255,73f,73f); 
    private Color unlockColor = new Color(255,0f,0f);    
    private void Awake()
    {
        // The texts change colour only when the hex string parses.
        if(ColorUtility.TryParseHtmlString("#FF9F9FFF",out lockColor))
        {
            nameText.color = lockColor;
            flavorText.color = lockColor;
        }
    }
    public KeyCharacterType GetKeyCharType()
    {
        Debug.Log(keyCharacter); 
        return keyCharacter;
    }
    public void UpdateFlavorText()
    {
        LevelController lvlController = Singleton<LevelController>.Instance; 
        // None never counts as a match, so an unassigned entry stays locked even when the level's
        // key character is None.
        if(lvlController.CurrentKeyCharacter == keyCharacter && keyCharacter != KeyCharacterType.None)
        {
            if(ColorUtility.TryParseHtmlString("#FF0000FF",out unlockColor))
            {
                nameText.color = unlockColor;
                flavorText.color = unlockColor;
            }
        }    
    }

    public void SetImage(Texture2D tex)
    {
        // The sprite spans the whole texture and has a centred pivot.
        Sprite img = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));

        PictureImage.sprite = img; 
        
        // Activates the image's parent so the picture container shows.
        PictureImage.transform.parent.gameObject.SetActive(true); 
    }

}
