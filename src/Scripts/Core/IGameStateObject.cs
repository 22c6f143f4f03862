// An object Game updates each frame while registered
public interface IGameStateObject
{
	void StateUpdate(float deltaTime);
}
