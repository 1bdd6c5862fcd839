/*
 * Holds the persistent screens, overlays, header, footer, loaders and camera as public fields
 * wired from outside. ApplicationManager finds it among its children on Awake.
 */
using UnityEngine;

public class ApplicationUI : BaseUI
{
	public DialogueScreen dialogue;
	public MainMenuOverlay mainMenu;
	public HelpOverlay puzzleHelp;
	public BaseOverlay faq;
	public LeaveOverlay leave;
	public LegalOverlay legal;
	public BaseOverlay credits;
	public BaseOverlay debug;
	public HeaderScreen header;
	public Footer footer;
	public ScreenManager screenManager;
	public Camera artifactCamera;
	public ProcessingPurchaseOverlay processingPurchaseOverlay;
	public InitialLoaderOverlay initialLoader;
	public LoaderOverlay loader;
}
