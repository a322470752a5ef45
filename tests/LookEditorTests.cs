/*
 * Tests the look editor window group on one archetype registered under the current profile. The
 * variant and slot selectors step through the body slot's entries and slots. The colour picker
 * shows each entry's colour, and picked colours are stored back into the archetype's slot strings
 * or its skin colour.
 */
using UnityEngine;
using Xunit;

public class LookEditorTests : HostTest {
	readonly Archetype look = new Archetype { SkinColor = new Color(0.8f, 0.6f, 0.4f) };

	public LookEditorTests() {
		look.BaseSlots.Add(new UMASlot { Name = "body", Colors = { "FF8000", "Skin", "F80" }, Textures = { "body_d", "body_n", "body_s" } });
		look.PreviewSlots.Add(new UMASlot { Name = "jacket", Colors = { "0000FF" }, Textures = { "jacket_d" } });
		Archetypes.Instance.archetypes["Survivor"] = look;
		ProfileSDF.currentProfile = "Survivor";
		Windows.Open("lookEditor", true, false, true);
	}

	static XUiC_ColorPicker Picker => Child<XUiC_ColorPicker>("lookEditor");

	static XUiC_Selector Variant => (XUiC_Selector)Group("lookEditor").GetChildById("variantSelector");

	static (byte, byte, byte) Picked() {
		Color32 c = Picker.SelectedColor;
		return (c.r, c.g, c.b);
	}

	static (string, string) Asset() => (((XUiV_Label)Group("lookEditor").GetChildById("assetNameLabel").ViewComponent).Text, ((XUiV_Label)Group("lookEditor").GetChildById("assetTextureLabel").ViewComponent).Text);

	[Fact]
	public void Open_ShowsTheFirstSlotAndEachStepShowsItsEntry() {
		Assert.True(Windows.IsWindowOpen("playerWindow"));
		Assert.Same(look, XUiC_ArchetypesWindowGroup.SelectedArchetype);
		Assert.Equal(("body", "body_d"), Asset());
		// The first entry, FF8000, is expected as red 255, green 128 and blue 0. The next entry,
		// Skin, stands for the archetype's skin colour, and the short F80 entry is expected to
		// give white.
		Assert.Equal(((byte)255, (byte)128, (byte)0), Picked());
		Variant.Step(1);
		Assert.Equal(("body", "body_n"), Asset());
		Assert.Equal(look.SkinColor, Picker.SelectedColor);
		Variant.Step(1);
		Assert.Equal(Color.white, Picker.SelectedColor);
		Child<XUiC_SlotSelector>("lookEditor").Step(1);
		Assert.Equal(("None", "None"), Asset());
		Windows.Close("lookEditor");
		Assert.False(Windows.IsWindowOpen("playerWindow"));
	}

	[Fact]
	public void PickedColour_IsStoredAndReadBack() {
		int redraws = Child<XUiC_ArchetypePreviewWindow>("lookEditor").Redraws;
		Picker.Pick(new Color(1f, 0.5f, 0f));
		// 0.5 × 255 = 127.5 becomes 127 because the Color32 conversion used here truncates. The
		// stored string separates the channels with a comma and a space.
		Assert.Equal("255, 127, 0, 255", look.BaseSlots[0].Colors[0]);
		Assert.True(look.HasChanges);
		Assert.Equal(redraws + 1, Child<XUiC_ArchetypePreviewWindow>("lookEditor").Redraws);
		Variant.Step(1);
		Variant.Step(-1);
		Assert.Equal(((byte)255, (byte)127, (byte)0), Picked());
	}

	[Fact]
	public void PickOnANamedEntry_ChangesTheArchetypeColour() {
		Variant.Step(1);
		Picker.Pick(new Color(0.2f, 0.4f, 0.6f));
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f), look.SkinColor);
		Assert.Equal("Skin", look.BaseSlots[0].Colors[1]);
	}

	[Fact]
	public void WithClothing_ThePreviewSlotIsShownAndEdited() {
		Child<XUiC_ArchetypePreviewWindow>("lookEditor").archetypePreview.ShowClothing = true;
		Variant.Step(0);
		Assert.Equal(("jacket", "jacket_d"), Asset());
		Assert.Equal(((byte)0, (byte)0, (byte)255), Picked());
		Picker.Pick(new Color(0f, 1f, 0f));
		Assert.Equal("0, 255, 0, 255", look.PreviewSlots[0].Colors[0]);
		// The base slot's first colour is expected unchanged, since with clothing shown the pick
		// goes to PreviewSlots.
		Assert.Equal("FF8000", look.BaseSlots[0].Colors[0]);
	}
}
