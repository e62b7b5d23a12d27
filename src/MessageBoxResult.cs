/// <summary>
/// Answers of a message box: none, OK, yes, no or close.
/// </summary>
public enum MessageBoxResult
{
	MBR_None,
	MBR_OK,
	MBR_Yes,
	MBR_No,
	MBR_Close,
}
