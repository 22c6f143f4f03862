// What an AI command's Execute returns
public enum ReturnCode
{
	InProgress,
	Finished,
	Error
}
