/// <summary>
/// What a slope trigger does to the skier that enters it.
/// </summary>
public enum TriggerType
{
	ETT_AreaObstacle,
	ETT_Bonus,
	ETT_Combo,
	ETT_EndingLine,
	ETT_Jump,
	ETT_Malus,
}
