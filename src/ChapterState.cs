using System.Collections.Generic;

public class ChapterState
{
	// Indexes of the levels whose cutscene was viewed
	public List<int> viewedCutscenes = new List<int>();

	public bool HasViewedCutscene(LevelCutscene cutscene)
	{
		return viewedCutscenes.Contains(cutscene.level.index);
	}

	public void ViewCutscene(LevelCutscene cutscene)
	{
		if (!HasViewedCutscene(cutscene)) viewedCutscenes.Add(cutscene.level.index);
	}
}
