/*
 * In non-debug builds this debug control hides its object; its button handler moves the game to
 * the next level.
 */
using UnityEngine;


public class DebugController : Singleton<DebugController> {

    void Start () {

        if (!Debug.isDebugBuild) {
            this.gameObject.SetActive(false);
        }
       
	}




    public void OnClickNextLevel() {
        Singleton<GameController>.Instance.NextLevel();
    }

    public override void Initialize(GameStateChanged_Args state_args) {        
    }
}
