// The order matches PuzzleBoard.TILE_CHARS, the characters of the level text
public enum PuzzleTileType
{
	Floor,
	ItemHolder,
	Exit,
	MovableBlocker,
	Stone,
	Toggle,
	Wall,
	Spotlight,
	SpotlightDock,
	PressurePad,
	Gate,
	Elevator
}
