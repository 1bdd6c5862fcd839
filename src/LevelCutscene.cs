/// <summary>
/// Links a cutscene to its level and names it from the indexes, e.g. "Chapter1_Level15 Cutscene".
/// </summary>
public class LevelCutscene : UnityEngine.Object
{
	public Level level       { get { return _level; }}
	public Chapter chapter   { get { return _level.chapter; }}

	private Level _level;

	public LevelCutscene(Level level)
	{
		_level = level;
		name = "Chapter" + level.chapter.index + "_Level" + level.index + " Cutscene";
	}
}
