/// <summary>
/// Language name and flag sprite key for one language carousel button.
/// </summary>
public class LanguageSelectionButtonData {
	#region Public Variable
	internal string LanguageName;
	internal string FlagSpriteName;

	#endregion
}
