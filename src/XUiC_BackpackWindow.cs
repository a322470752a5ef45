/// <summary>
/// Backpack window with a sort button and a currency display. The currency binding reads the
/// inventory's amount. The player is resolved once, on the first open, together with a currency
/// refresh. A currency-changed handler added on each open keeps the binding current, and OnClose
/// removes it.
/// </summary>
public class XUiC_BackpackWindow : XUiController {
	private EntityPlayer entityPlayer;
	
	private XUiController sortButton;
	
	private bool requestToggleSort;
	
	public override void Init() {
		base.Init();
		this.sortButton = base.GetChildById("SortButton");
		this.sortButton.OnPress += new XUiEvent_OnPressEventHandler(this.OnSort_OnPress);
	}
	
	private void OnSort_OnPress(XUiController _sender, OnPressEventArgs _e) {
		// Sorting is done by the shared player inventory, not by this window.
		XUi.Instance.PlayerInventory.SortStacks();
	}
	
	public override bool GetBindingValue(ref string value, BindingItem binding) {
		var fieldName = binding.FieldName;
		if (fieldName != null) {
			switch (fieldName) {
			case "currentmoney":
				// Shows "0" while the game is not running or the inventory is missing.
				value = "0";
				if (XUi.IsGameRunning()) {
					if (XUi.Instance != null) {
						if (XUi.Instance.PlayerInventory != null) {
							value = XUi.Instance.PlayerInventory.CurrencyAmount.ToString();
						}
					}
				}
				return true;
			case "currencytype":
				value = "overhaul.CurrencyType";
				return true;
			}
		}
		return false;
	}
	
	public override void OnOpen() {
		base.OnOpen();
		// Only the first open fetches the player and refreshes the currency. Later opens rely on
		// the change event.
		if (this.entityPlayer == null) {
			this.entityPlayer = XUiM_Player.GetPlayer(-1);
			XUi.Instance.PlayerInventory.RefreshCurrency();
			this.RefreshBindings(false);
		}
		// Subscribes on each open; OnClose removes the handler again.
		XUi.Instance.PlayerInventory.OnCurrencyChanged += new XUiEvent_CurrencyChanged(this.onCurrencyChanged);
	}
	
	public override void OnClose() {
		base.OnClose();
		// The null checks keep this close from dereferencing a missing XUi instance or inventory.
		if (XUi.Instance != null && XUi.Instance.PlayerInventory != null) {
			XUi.Instance.PlayerInventory.OnCurrencyChanged -= new XUiEvent_CurrencyChanged(this.onCurrencyChanged);
		}
	}
	
	private void onCurrencyChanged() {
		this.RefreshBindings(false);
	}
}
