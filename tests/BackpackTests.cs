/*
 * Tests the backpack window group against XUi.Instance.PlayerInventory. The constructor sets
 * currency type 10 and four stacks. Each test then opens or closes the backpack window, replaces
 * the inventory's stacks or presses the sort button. It reads back the item types in the grid's
 * XUiC_ItemStack slots and the money labels.
 */
using System.Linq;
using Xunit;

public class BackpackTests : HostTest {
	readonly XUiM_PlayerInventory inventory;

	public BackpackTests() {
		// Assigned here rather than in a field initializer, because initializers run before
		// HostTest's constructor creates the XUi instance this reads.
		inventory = XUi.Instance.PlayerInventory;
		inventory.CurrencyItemType = 10;
		inventory.SetBackpackItemStacks(new[] { Stack(2, 3), Stack(10, 50), ItemStack.Empty.Clone(), Stack(1, 1) });
	}

	static ItemStack Stack(int _type, int _count) => new ItemStack(new ItemValue { type = _type }, _count);

	static XUiC_Backpack Grid => Child<XUiC_Backpack>("backpack");

	static int[] Shown() => Grid.GetChildrenByType<XUiC_ItemStack>().Select(s => ((XUiC_ItemStack)s).ItemStack.itemValue.type).ToArray();

	[Fact]
	public void Grid_FollowsTheInventoryWhileOpen() {
		Windows.Open("backpack", false, false, true);
		Assert.Equal(new[] { 2, 10, 0, 1 }, Shown());
		inventory.SetBackpackItemStacks(new[] { Stack(1, 1), Stack(2, 3), Stack(3, 1), Stack(10, 50) });
		Assert.Equal(new[] { 1, 2, 3, 10 }, Shown());
		Grid.PlaceStack(2, Stack(4, 7));
		Assert.Equal(7, inventory.GetBackpackItemStacks()[2].count);
		Windows.Close("backpack");
		inventory.SetBackpackItemStacks(new[] { Stack(5, 1) });
		// The one-stack inventory set after the close is not shown. The grid keeps its last open
		// state, including the type 4 stack placed at index 2.
		Assert.Equal(new[] { 1, 2, 4, 10 }, Shown());
	}

	[Fact]
	public void Window_SortsAndShowsTheMoney() {
		XUiController window = Group("backpack");
		Windows.Open("backpack", false, false, true);
		Assert.Equal(("50", "overhaul.CurrencyType"), (Label(window, "currentmoney"), Label(window, "currencytype")));
		window.GetChildById("SortButton").Press();
		Assert.Equal(new[] { 1, 2, 10, 0 }, inventory.GetBackpackItemStacks().Select(s => s.itemValue.type));
		Assert.Equal(new[] { 1, 2, 10, 0 }, Shown());
		inventory.SetBackpackItemStacks(new[] { Stack(10, 75) });
		Assert.Equal("75", Label(window, "currentmoney"));
		Windows.Close("backpack");
		inventory.SetBackpackItemStacks(new[] { Stack(10, 30) });
		Assert.Equal("75", Label(window, "currentmoney"));
		Windows.Open("backpack", false, false, true);
		inventory.SetBackpackItemStacks(new[] { Stack(10, 20) });
		Assert.Equal("20", Label(window, "currentmoney"));
	}

	[Fact]
	public void Money_IsZeroBeforeAWorldIsLoaded() {
		Windows.Open("backpack", false, false, true);
		GameManager.Instance.World = null;
		Group("backpack").RefreshBindings(false);
		Assert.Equal("0", Label(Group("backpack"), "currentmoney"));
	}
}
