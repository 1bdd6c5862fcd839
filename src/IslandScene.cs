/// <summary>
/// Island scene that behaves like the base scene; its SetProperties override only calls the base
/// version.
/// </summary>
public class IslandScene : BaseScene
{
	protected override void SetProperties ()
	{
		base.SetProperties ();
	}
}
