using UnityEngine;

// Base of the game's controllers: the object of type T is the one Instance, kept across scene loads.
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get { return instance; }
	}

	// True when there is no instance, or it has been destroyed
	public static bool IsNull()
	{
		return instance == null;
	}

	protected void Awake()
	{
		// A class may derive from the Singleton of another type (NotebookPanelController); it does not take that instance
		if (this is T)
		{
			instance = this as T;
		}

		DontDestroyOnLoad(gameObject);
		AwakeExtended();
	}

	protected virtual void AwakeExtended()
	{
	}

	public abstract void Initialize(GameStateChanged_Args state_args);
}
