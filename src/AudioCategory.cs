/// <summary>
/// The kind of sound a set holds: music (MUS_), effects (SFX_) or voices (VO_).
/// </summary>
public enum AudioCategory
{
	Music,
	Effect,
	Voice,
}
