/*
 * Moves the credits object up by speed units each frame until its y reaches 1500, then returns to
 * the main menu. The step is per frame, so scroll speed follows the frame rate.
 */
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 
using UnityEngine.UI; 

public class credits : MonoBehaviour {

    [SerializeField]
    private GameObject _credits; 

    [SerializeField]
    private int speed = 7; //Speed of scrolling

    private void Start()
    {
       StartCoroutine(startCredits());
    }

    private IEnumerator startCredits()
    {
        while (_credits.transform.position.y < 1500)
        {
            _credits.transform.position += new Vector3(0,speed,0);
            yield return null; 
        }
        yield return null;
        Singleton<GameController>.Instance.MainMenu();
    }
}
