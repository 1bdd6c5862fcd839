/*
 * Holds a level's chapter, index, world and exit treasure, fixed at construction. Reading data
 * loads the board text from Resources each time, e.g. chapter 1 level 15 reads
 * Levels/Chapter1_Level15.
 */
using UnityEngine;

public class Level
{
	public enum ExitReward
	{
		Gem,
		SuperGem,
		MapPiece,
		Artifact
	}

	public int index         { get { return _index; }}
	public Chapter chapter   { get { return _chapter; }}
	public World world       { get { return _world; }}
	public ExitTreasures.TreasureType exitTreasure { get { return _exitTreasure; }}

	// The board text, e.g. "Levels/Chapter1_Level15"
	public string data       { get { return Resources.Load<TextAsset>("Levels/Chapter" + _chapter.index + "_Level" + _index).text; }}

	private int _index;
	private Chapter _chapter;
	private World _world;
	private ExitTreasures.TreasureType _exitTreasure;

	/// <summary>
	/// LocalData.LoadChapters creates one per chapters-file line, and the object itself keys its
	/// cutscene.
	/// </summary>
	public Level(Chapter chapter, int index, World world, ExitTreasures.TreasureType exitTreasure)
	{
		_chapter = chapter;
		_index = index;
		_world = world;
		_exitTreasure = exitTreasure;
	}
}
