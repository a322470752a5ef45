/*
 * Tests the assemble window group. Each test puts an item and a slot on XUi.Instance.AssembleItem
 * and opens the group through the window manager. It then reads bound labels, child controllers
 * and, through reflection, private fields of the XUiC_AssembleWindow. The field initializers run
 * before HostTest's constructor, which resets static state and reloads the layouts. This class's
 * constructor runs last and registers item class 1 and the partInstallDescription text the labels
 * draw on, so both are in place before any window opens.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using XMLData;
using Xunit;

public class AssembleTests : HostTest {
	readonly ItemStack item = new ItemStack(new ItemValue { type = 1, Quality = 3, UseTimes = 25, MaxUseTimes = 100, Parts = new[] { new ItemValue { type = 2 }, new ItemValue { type = 3 } } }, 1);
	readonly XUiC_ItemStack slot = new XUiC_ItemStack();

	public AssembleTests() {
		ItemClass.list[1] = new ItemClass { Name = "gunPistol", MeshFile = "pistol.fbx", localizedName = "Pistol" };
		Localization.dictionary["partInstallDescription"] = "Install parts";
	}

	static XUiC_AssembleWindow Window => Child<XUiC_AssembleWindow>(XUiC_AssembleWindowGroup.ID);

	/// <summary>
	/// Reads a private instance field by its exact name. If that field is renamed, GetField returns
	/// null and the test fails with a NullReferenceException rather than an assert.
	/// </summary>
	static T Field<T>(string _name) => (T)typeof(XUiC_AssembleWindow).GetField(_name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Window);

	static string[] Labels() => new[] { "itemicon", "itemname", "iconcolor", "usegauge", "qualitytext", "mod_description" }.Select(f => Label(Window, f)).ToArray();

	void Open() {
		XUi.Instance.AssembleItem.CurrentItem = item;
		XUi.Instance.AssembleItem.CurrentItemStackController = slot;
		Windows.Open(XUiC_AssembleWindowGroup.ID, true, false, true);
	}

	[Fact]
	public void Open_ShowsTheItemItsPartsAndItsPreview() {
		Windows.Open("windowArchetypesHeader", false, false, true);
		Windows.Open("windowArchetypesPreview", false, false, true);
		Open();
		Assert.True(slot.Selected);
		Assert.Equal("Customize Asset", Label(Child<XUiC_WindowNonPagingHeader>(XUiC_AssembleWindowGroup.ID), "header"));
		Assert.False(Windows.IsWindowOpen("windowArchetypesHeader"));
		Assert.False(Windows.IsWindowOpen("windowArchetypesPreview"));
		XUiC_ItemPartStackGrid parts = Child<XUiC_ItemPartStackGrid>(XUiC_AssembleWindowGroup.ID);
		// The two parts fill the first slots, and the third slot is expected empty, with type 0.
		Assert.Equal(new[] { 2, 3, 0 }, parts.GetSlots().Select(s => s.itemValue.type));
		Assert.Same(Window, parts.AssembleWindow);
		Assert.Equal(new[] { "gunPistol", "Pistol", "255, 255, 0, 255", "0.75", "3", "Install parts" }, Labels());
		RenderTextureSystem preview = Field<RenderTextureSystem>("previewSystem");
		Assert.True(preview.Target != null);
		Assert.Equal("pistol.fbx", preview.Target.name);
		Assert.True(Field<GameObject>("backpackItemModel") == null);
	}

	[Fact]
	public void Icon_IsTheCustomIconWhereTheClassHasOne_AndEmptyForAnEmptyStack() {
		ItemClass.list[1].CustomIcon = new DataItem<string>("pistol_custom");
		Open();
		Assert.Equal("pistol_custom", Label(Window, "itemicon"));
		((XUiC_AssembleWindowGroup)Group(XUiC_AssembleWindowGroup.ID)).ItemStack = ItemStack.Empty.Clone();
		Assert.Equal(new[] { "", "", "255,255,255,255", "1", "0", "Install parts" }, Labels());
	}

	[Fact]
	public void WireHarness_ClosesEveryOpenWindow() {
		Windows.Open("playerWindow", false, false, true);
		Open();
		Window.GetChildById("wireHarness").Press();
		Assert.False(Windows.IsWindowOpen("playerWindow"));
		Assert.False(Windows.IsWindowOpen(XUiC_AssembleWindowGroup.ID));
	}

	[Fact]
	public void Close_GoesBackToTheCharacterPartAndReleasesThePreview() {
		Open();
		Windows.Close(XUiC_AssembleWindowGroup.ID);
		Assert.Null(XUi.Instance.AssembleItem.CurrentItem);
		Assert.Null(XUi.Instance.AssembleItem.CurrentItemStackController);
		Assert.True(Windows.IsWindowOpen("windowCharacterPart"));
		Assert.True(XUiC_WindowSelector.OverrideClose);
		// The preview is read after the close and checked again after reopening. So the same
		// RenderTextureSystem instance is expected to lose its ParentGO on close and get it back,
		// with the item's mesh, on the next open.
		RenderTextureSystem preview = Field<RenderTextureSystem>("previewSystem");
		Assert.Null(preview.ParentGO);
		Open();
		Assert.NotNull(preview.ParentGO);
		Assert.Equal("pistol.fbx", preview.Target.name);
	}
}
