/// <summary>
/// A screen kind with nothing beyond BaseScreen's behaviour.
/// </summary>
public class BaseOverlay : BaseScreen
{
}
