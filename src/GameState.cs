/*
 * Per-session state: the tile types tapped in the tutorial, emptied by Clear.
 */
using System.Collections.Generic;

public class GameState
{
	public List<PuzzleTileType> tutorialTaps = new List<PuzzleTileType>();

	public void Clear()
	{
		tutorialTaps.Clear();
	}
}
