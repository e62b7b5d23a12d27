/// <summary>
/// Kinds of message box, by the buttons they show.
/// </summary>
public enum MessageBoxType
{
	MBT_None,
	MBT_NoButton,
	MBT_OK,
	MBT_YesNo,
}
