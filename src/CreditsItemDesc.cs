/// <summary>
/// One line of the credits.
/// </summary>
[System.Serializable]
public class CreditsItemDesc
{
	public string Text = string.Empty;
}
