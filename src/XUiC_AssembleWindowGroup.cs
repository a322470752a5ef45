/// <summary>
/// Hosts the assembly window and the parts grid for the item held in XUi.Instance.AssembleItem.
/// Setting ItemStack forwards the stack to both children, loads its parts into the grid and links
/// the grid to the window. Opening also closes the archetype header and preview windows. Closing
/// clears the shared current item and its controller, then opens the character part window through
/// the window selector.
/// </summary>
public class XUiC_AssembleWindowGroup : XUiController {
	public static string ID = "windowArchetypes";
	
	private ItemStack itemStack;
	
	private XUiC_AssembleWindow assembleWindow;
	
	private XUiC_ItemPartStackGrid assembledPartsGrid;
	
	private XUiC_WindowNonPagingHeader windowHeader;
	
	public ItemStack ItemStack {
		get {
			return this.itemStack;
		}
		// Requires Init to have found both children, and a non-null stack, since its
		// itemValue.Parts is read.
		set {
			this.itemStack = value;
			this.assembleWindow.ItemStack = value;
			this.assembledPartsGrid.CurrentItem = value;
			this.assembledPartsGrid.SetParts(this.itemStack.itemValue.Parts);
			this.assembledPartsGrid.AssembleWindow = this.assembleWindow;
		}
	}
	
	public override void Init() {
		base.Init();
		this.assembleWindow = (XUiC_AssembleWindow) this.GetChildByType<XUiC_AssembleWindow>();
		this.assembledPartsGrid = (XUiC_ItemPartStackGrid) this.GetChildByType<XUiC_ItemPartStackGrid>();
		this.windowHeader = (XUiC_WindowNonPagingHeader) this.GetChildByType<XUiC_WindowNonPagingHeader>();
	}
	
	public override bool OpenBackpackOnOpen() {
		return true;
	}
	
	public override void OnOpen() {
		base.OnOpen();
		// The item comes from the shared AssembleItem state, which must be filled before this
		// group opens.
		this.ItemStack = XUi.Instance.AssembleItem.CurrentItem;
		if (this.windowHeader != null) {
			this.windowHeader.SetHeader("Customize Asset");
		}
		if (GameManager.Instance.windowManager.IsWindowOpen("windowArchetypesHeader")) {
			GameManager.Instance.windowManager.Close("windowArchetypesHeader");
		}
		if (GameManager.Instance.windowManager.IsWindowOpen("windowArchetypesPreview")) {
			GameManager.Instance.windowManager.Close("windowArchetypesPreview");
		}
		// Marks the originating stack controller as selected, so CurrentItemStackController must
		// be non-null here.
		XUi.Instance.AssembleItem.CurrentItemStackController.Selected = true;
	}
	
	public override void OnClose() {
		base.OnClose();
		var assembleItem = XUi.Instance.AssembleItem;
		// The shared item and controller are cleared, so the next open needs them set again.
		assembleItem.CurrentItem = null;
		assembleItem.CurrentItemStackController = null;
		XUiC_WindowSelector.OpenSelectorAndWindow("windowCharacterPart");
		// The override flag is set only after the selector and the character part window are
		// opened.
		XUiC_WindowSelector.OverrideClose = true;
	}
}
