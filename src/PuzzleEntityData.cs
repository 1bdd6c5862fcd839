/*
 * Mutable state of one board piece, parsed from a level text line. Setters change it during play.
 * Copy is shallow and shares the PuzzleCoordinate objects, which cannot change.
 */
using System;

public class PuzzleEntityData
{
	private PuzzleTileType _type;
	private PuzzleCoordinate _coordinate;
	private bool _isActive;
	private int _state;
	private int _statesCount;
	private int _spotlight;
	private int _spotlightRotation;
	private int _spotlightId;
	private PuzzleCoordinate _trigger;

	public PuzzleTileType type { get { return _type; }}
	public PuzzleCoordinate coordinate { get { return _coordinate; }}
	public bool isActive { get { return _isActive; }}
	public int state { get { return _state; }}
	public int statesCount { get { return _statesCount; }}
	public int spotlight { get { return _spotlight; }}
	public int spotlightRotation { get { return _spotlightRotation; }}
	public int spotlightId { get { return _spotlightId; }}
	// The coordinate of the trigger that drives this machine, or null
	public PuzzleCoordinate trigger { get { return _trigger; }}

	// A level text line: Type x y [key=value ...], e.g. "Gate 2 1 trigger=3,5"
	public PuzzleEntityData(string[] parts)
	{
		// parts[0] must be a PuzzleTileType name; Enum.Parse throws otherwise.
		_type = (PuzzleTileType)Enum.Parse(typeof(PuzzleTileType), parts[0]);
		_coordinate = new PuzzleCoordinate(int.Parse(parts[1]), int.Parse(parts[2]));

		for (int i = 3; i < parts.Length; i++)
		{
			// Each extra part is key=value, and only trigger uses a second comma value, e.g.
			// "trigger=3,5" gives (3,5). Every value is parsed as an int before the key is
			// checked, so even unknown keys need a number. A part without '=' throws, and a
			// repeated key overwrites.
			string[] pair = parts[i].Split('=');
			string[] values = pair[1].Split(',');
			int value = int.Parse(values[0]);

			switch (pair[0])
			{
				// Only exactly 1 makes it active.
				case "active": _isActive = value == 1; break;
				case "state": _state = value; break;
				case "states": _statesCount = value; break;
				case "spotlight": _spotlight = value; break;
				case "rotation": _spotlightRotation = value; break;
				case "id": _spotlightId = value; break;
				case "trigger": _trigger = new PuzzleCoordinate(value, int.Parse(values[1])); break;
			}
		}
	}

	public void SetActive(bool isActive)
	{
		_isActive = isActive;
	}

	public void SetState(int state)
	{
		_state = state;
	}

	public void SetSpotlightRotation(int rotation)
	{
		_spotlightRotation = rotation;
	}

	public void SetCoordinate(PuzzleCoordinate coordinate)
	{
		_coordinate = coordinate;
	}

	public PuzzleEntityData Copy()
	{
		return (PuzzleEntityData)MemberwiseClone();
	}
}
