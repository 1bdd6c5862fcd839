/*
 * Shows a busy title chosen by process, which must be set before showing.
 */
using UnityEngine.UI;

public class ProcessingPurchaseOverlay : BaseOverlay
{
	public enum Process
	{
		Purchase,
		Restore
	}

	public Process process;
	public Text titleLabel;

	protected override void OnShow()
	{
		titleLabel.text = process == Process.Purchase ? "PROCESSING PURCHASE..." : "RESTORING PURCHASES...";
	}
}
