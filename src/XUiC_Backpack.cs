/// <summary>
/// Backpack grid backed by the player inventory: GetSlots reads the backpack stacks and
/// UpdateBackend writes them back. While the grid is open, an inventory change event reloads the
/// stacks and marks the grid dirty. OnClose removes that handler again.
/// </summary>
public class XUiC_Backpack : XUiC_ItemStackGrid {
	protected override XUiC_ItemStack.StackLocationTypes StackLocation {
		get {
			return XUiC_ItemStack.StackLocationTypes.Backpack;
		}
	}
	
	private void onBackpackItemsChanged() {
		this.SetStacks(this.GetSlots());
		this.IsDirty = true;
	}
	
	public override ItemStack[] GetSlots() {
		return XUi.Instance.PlayerInventory.GetBackpackItemStacks();
	}
	
	protected override void UpdateBackend(ItemStack[] stackList) {
		XUi.Instance.PlayerInventory.SetBackpackItemStacks(stackList);
	}
	
	public override void OnOpen() {
		base.OnOpen();
		this.SetStacks(this.GetSlots());
		XUi.Instance.PlayerInventory.OnBackpackItemsChanged += new XUiEvent_BackpackItemsChanged(this.onBackpackItemsChanged);
	}
	
	public override void OnClose() {
		base.OnClose();
		// Removing a fresh delegate works because C# delegate equality compares the target and the
		// method.
		XUi.Instance.PlayerInventory.OnBackpackItemsChanged -= new XUiEvent_BackpackItemsChanged(this.onBackpackItemsChanged);
	}
}
