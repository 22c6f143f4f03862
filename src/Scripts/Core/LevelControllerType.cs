// The kind of a LevelContainer's level controllers (the code names no kind)
public enum LevelControllerType
{
}
