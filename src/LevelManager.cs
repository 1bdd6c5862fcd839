/*
 * Holds the static puzzle-level state. This is the current Level, the PuzzleLevelData built from
 * it or from editor input, and an optional saved snapshot that can rebuild that data. It also maps
 * between the three board size types and their fixed dimensions: all are 5 columns wide, with 6, 7
 * or 8 rows. SetCurrentLevel or an editor setter must run before the methods that read the current
 * level data.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class LevelManager
{
	public enum BoardSize
	{
		Small,
		Medium,
		Large
	};
	
	private const int SMALL_BOARD_WIDTH = 5;
	private const int SMALL_BOARD_HEIGHT = 6;

	private const int MEDIUM_BOARD_WIDTH = 5;
	private const int MEDIUM_BOARD_HEIGHT = 7;

	private const int LARGE_BOARD_WIDTH = 5;
	private const int LARGE_BOARD_HEIGHT = 8;

	private static bool _initialized;
	
	public static PuzzleSnapshot levelSnapshot { get { return _levelSnapshot; }}
	public static Level          currentLevel { get { return _currentLevel; }}
	public static PuzzleLevelData currentLevelData { get { return _currentLevelData; }}
	
	private static PuzzleSnapshot                 _levelSnapshot;
	private static List<PuzzleLevelData>          _levels;
	private static Level                          _currentLevel;
	private static PuzzleLevelData                _currentLevelData;

	public static void Initialize()
	{
		if (!_initialized)
		{
			SetProperties();
		}
	}
	
	public static void SetCurrentLevel(Level level)
	{
		_currentLevel = level;
		// Replaces any editor or snapshot data with data built from the chosen level.
		_currentLevelData = new PuzzleLevelData(_currentLevel.data);
		Debug.Log("Level Index: " + level.index);
	}

	public static void SetLevelSnapshot()
	{
		// Needs SaveSnapshot to have run first; until then _levelSnapshot is null.
		_currentLevelData = new PuzzleLevelData(_levelSnapshot);
		_currentLevelData.board.DebugBoard();
	}

	public static void SetEditorLevel(string data)
	{
		_currentLevelData = new PuzzleLevelData(data);
	}

	public static void SetEditorLevel(PuzzleLevelData data)
	{
		_currentLevelData = data;
	}

	public static void SaveSnapshot()
	{
		if (_levelSnapshot == null)
		{
			// Created on the first save and then updated in place, so only the latest board and
			// player state is kept.
			_levelSnapshot = new PuzzleSnapshot();
		}
		
		_levelSnapshot.Update(_currentLevelData.board, PuzzleEntitiesManager.instance.player);
	}

	public static bool CanPlayIntro()
	{
		return CanPlayIntro(LocalData.GetCutscene(currentLevel));
	}

	public static bool CanPlayIntro(LevelCutscene cutscene)
	{
		// Unity's object-to-bool test makes a missing cutscene give false. Otherwise the result is
		// true until the chapter state records the cutscene as viewed.
		return cutscene ? !User.Instance.GetChapterState(cutscene.chapter).HasViewedCutscene(cutscene) : false;
	}

	public static BoardSize GetCurrentBoardSizeType()
	{
		return GetBoardSizeType(_currentLevelData);
	}

	public static BoardSize GetBoardSizeType(PuzzleLevelData level)
	{
		BoardSize size = BoardSize.Small;
		
		int width = level.board.boardWidth;
		int height = level.board.boardHeight;

		// Dimensions that match no type fall back to Small; for example, a 5 by 9 board reports
		// Small.
		if (width == SMALL_BOARD_WIDTH && height == SMALL_BOARD_HEIGHT)
		{
			size = BoardSize.Small;
		}
		else if (width == MEDIUM_BOARD_WIDTH && height == MEDIUM_BOARD_HEIGHT)
		{
			size = BoardSize.Medium;
		}
		else if (width == LARGE_BOARD_WIDTH && height == LARGE_BOARD_HEIGHT)
		{
			size = BoardSize.Large;
		}
		
		return size;
	}

	public static bool[,] GetBoardSize(BoardSize size)
	{
		int width;
		int height;
		
		if (size == BoardSize.Small)
		{
			width = SMALL_BOARD_WIDTH;
			height = SMALL_BOARD_HEIGHT;
		}
        else if (size == BoardSize.Medium)
        {
            width = MEDIUM_BOARD_WIDTH;
            height = MEDIUM_BOARD_HEIGHT;
        }
		else
		{
			width = LARGE_BOARD_WIDTH;
			height = LARGE_BOARD_HEIGHT;
		}
		
		// Indexed [row, column], so Small gives a 6 by 5 array with every cell false.
		bool[,] result = new bool[height,width];
		
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				result[y,x] = false;
			}
		}
		
		return result;
	}

	public static int GetBoardWidth(BoardSize size)
	{
		int width;
		
		if (size == BoardSize.Small)
		{
			width = SMALL_BOARD_WIDTH;
		}
		else if (size == BoardSize.Medium)
		{
			width = MEDIUM_BOARD_WIDTH;
		}
		else
		{
			// Any value other than Small or Medium maps to Large.
			width = LARGE_BOARD_WIDTH;
		}
		
		return width;
	}

	public static int GetBoardHeight(BoardSize size)
	{
		int height;
		
		if (size == BoardSize.Small)
		{
			height = SMALL_BOARD_HEIGHT;
		}
		else if (size == BoardSize.Medium)
		{
			height = MEDIUM_BOARD_HEIGHT;
		}
		else
		{
			height = LARGE_BOARD_HEIGHT;
		}
		
		return height;
	}

	public static World GetWorld()
	{
		return ApplicationGlobals.isLevelEditor ? ApplicationGlobals.levelEditorWorld : currentLevel.world;
	}

	private static void SetProperties()
	{
		_initialized = true;

		// Get the dev level
		Chapter devChapter = LocalData.Chapters[1];

		// Outside the level editor, a level from the chapter under key 1 is preselected, so a
		// current level exists before any level is chosen.
		if (!ApplicationGlobals.isLevelEditor && devChapter.LevelCount > 0)
		{
			SetCurrentLevel(devChapter.GetLevel(15));
		}
	}
}
