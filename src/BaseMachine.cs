// A piece switched by its trigger: Spotlight, Gate, Elevator
public class BaseMachine : PuzzleEntity
{
	// Set when a trigger switched the machine, until the trigger resets it
	public bool justActive { get { return _justActive; }}

	private bool _justActive;

	public void Activate(bool initialState = false)
	{
		_data.SetActive(true);
		_justActive = true;
		UpdateState(initialState);
	}

	public void Deactivate(bool initialState = false)
	{
		_data.SetActive(false);
		_justActive = true;
		UpdateState(initialState);
	}

	public void ResetJustActive()
	{
		_justActive = false;
	}

	public void UpdateState(bool initialState = false)
	{
		if (_data.isActive) OnActivated(initialState);
		else OnDeactivated(initialState);
	}

	protected virtual void OnActivated(bool initialState = false) {}
	protected virtual void OnDeactivated(bool initialState = false) {}
}
