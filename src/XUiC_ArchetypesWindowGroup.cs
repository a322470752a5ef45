/*
 * Lets the user pick an equipment slot, layer and variant of the current profile's archetype, then
 * view and edit that entry's color. Each selector event stores its index, then updateSelection
 * loads the entry's color into the picker and updateInfo shows the asset and texture names. When
 * the preview shows clothing, PreviewSlots entries are searched first and BaseSlots only as a
 * fallback. A picked color goes either to the archetype's shared skin, hair or eye color or, as an
 * "r, g, b, 255" string, into the entry's Colors list. After that the preview is rebuilt and the
 * archetype is flagged as changed.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class XUiC_ArchetypesWindowGroup : XUiController {
	public List<UMASlot> slotList;
	
	/// <summary>
	/// Static, so all instances share it. OnOpen loads it from the current profile name, and every
	/// handler and update method dereferences it, so selector events must not arrive before OnOpen
	/// has set it.
	/// </summary>
	public static Archetype SelectedArchetype;
	public XUiC_ArchetypePreviewWindow ArchetypePreviewWindow;
	
	private XUiC_SlotSelector slotSelector;
	
	private XUiC_LayerSelector layerSelector;
	
	private XUiC_Selector variantSelector;
	
	private XUiC_ColorPicker colorPicker;
	
	/// <summary>
	/// selectedSlot and selectedLayer are compared with the int values of each entry's
	/// EquipmentSlot and EquipmentLayer. selectedVariant indexes both that entry's Colors and its
	/// Textures lists. All three start at 0.
	/// </summary>
	private int selectedSlot;
	
	private int selectedLayer;
	
	private int selectedVariant;
	
	private XUiV_Label assetNameLabel;
	
	private XUiV_Label assetTexNameLabel;
	
	private bool isLoaded = false;
	
	public override void Init() {
		base.Init();
		// Init does not null-check this window, yet OnOpen and every handler dereference it and
		// its archetypePreview, so the layout must contain it.
		ArchetypePreviewWindow = (XUiC_ArchetypePreviewWindow) this.GetChildByType<XUiC_ArchetypePreviewWindow>();
		// The other children are optional for wiring. updateSelection and updateInfo still use
		// colorPicker and both labels without checks.
		XUiController _xuiC_SlotSelector = this.GetChildByType<XUiC_SlotSelector>();
		if (_xuiC_SlotSelector != null) {
			this.slotSelector = _xuiC_SlotSelector as XUiC_SlotSelector;
			this.slotSelector.OnSelectedSlotChanged += new XUiEvent_SelectedSlotChanged(this.onSlotSelectionChanged);
		}
		XUiController _xuiC_LayerSelector = this.GetChildByType<XUiC_LayerSelector>();
		if (_xuiC_LayerSelector != null) {
			this.layerSelector = _xuiC_LayerSelector as XUiC_LayerSelector;
			this.layerSelector.OnSelectedLayerChanged += new XUiEvent_SelectedLayerChanged(this.onLayerSelectionChanged);
		}
		XUiController _variantSelector = this.GetChildById("variantSelector");
		// GetChildById can return any controller, so the type is checked before the selector is
		// stored and its event hooked.
		if (_variantSelector != null && _variantSelector is XUiC_Selector) {
			this.variantSelector = _variantSelector as XUiC_Selector;
			this.variantSelector.OnSelectedIndexChanged += new XUiEvent_SelectedIndexChanged(this.onVariantSelectionChanged);
		}
		XUiController _xuiC_ColorPicker = this.GetChildByType<XUiC_ColorPicker>();
		if (_xuiC_ColorPicker != null) {
			this.colorPicker = _xuiC_ColorPicker as XUiC_ColorPicker;
			this.colorPicker.OnSelectedColorChanged += new XUiEvent_SelectedColorChanged(this.onColorSelectionChanged);
		}
		XUiController _assetNameLbl = this.GetChildById("assetNameLabel");
		if (_assetNameLbl != null) {
			// The label is kept only when the child's view really is a label.
			if (_assetNameLbl.ViewComponent is XUiV_Label) {
				this.assetNameLabel = _assetNameLbl.ViewComponent as XUiV_Label;
			}
		}
		XUiController _assetTextureLbl = this.GetChildById("assetTextureLabel");
		if (_assetTextureLbl != null) {
			if (_assetTextureLbl.ViewComponent is XUiV_Label) {
				this.assetTexNameLabel = _assetTextureLbl.ViewComponent as XUiV_Label;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the preview model from SelectedArchetype. It does nothing when there is no preview
	/// child.
	/// </summary>
	public void RegeneratePreview() {
		if (this.ArchetypePreviewWindow != null) {
			this.ArchetypePreviewWindow.UpdateSelectedArchetype();
		}
	}
	
	/// <summary>
	/// Order matters: the archetype must be loaded before updateSelection and updateInfo read it.
	/// The player window opened here is closed again in OnClose.
	/// </summary>
	public override void OnOpen() {
		base.OnOpen();
		if (GameManager.Instance != null) {
			GameManager.Instance.windowManager.Open("playerWindow", false, false, true);
		}
		XUiC_ArchetypesWindowGroup.SelectedArchetype = Archetypes.Instance.GetArchetype(ProfileSDF.CurrentProfileName());
		this.updateSelection();
		this.updateInfo();
		this.ArchetypePreviewWindow.ReloadData();
	}
	
	public override void OnClose() {
		base.OnClose();
		if (GameManager.Instance != null) {
			GameManager.Instance.windowManager.Close("playerWindow");
		}
	}
	
	/// <summary>
	/// Writes the picked color into the first entry matching the current slot and layer that has a
	/// Colors item at selectedVariant. Keyword items redirect the color to the shared archetype
	/// color. For example, "Hair" sets HairColor and leaves the string as it is, so every entry
	/// that names "Hair" follows the change.
	/// </summary>
	private void onColorSelectionChanged(Color color) {
		bool isPreview = false;
		if (this.ArchetypePreviewWindow.archetypePreview.ShowClothing) {
			for (int i = 0; i < XUiC_ArchetypesWindowGroup.SelectedArchetype.PreviewSlots.Count; i += 1) {
				// This match runs only while the preview shows clothing. isPreview turns true only
				// when the matching entry also has a color at the variant index.
				if (this.selectedSlot == (int)XUiC_ArchetypesWindowGroup.SelectedArchetype.PreviewSlots[i].EquipmentSlot && this.selectedLayer == (int)XUiC_ArchetypesWindowGroup.SelectedArchetype.PreviewSlots[i].EquipmentLayer) {
					if (this.selectedVariant < XUiC_ArchetypesWindowGroup.SelectedArchetype.PreviewSlots[i].Colors.Count) {
						isPreview = true;
						var colorEntry = XUiC_ArchetypesWindowGroup.SelectedArchetype.PreviewSlots[i].Colors[this.selectedVariant];
						switch (colorEntry) {
						case "Skin":
							XUiC_ArchetypesWindowGroup.SelectedArchetype.SkinColor = color;
							break;
						case "Hair":
							XUiC_ArchetypesWindowGroup.SelectedArchetype.HairColor = color;
							break;
						case "Eye":
						case "Eyes":
							XUiC_ArchetypesWindowGroup.SelectedArchetype.EyeColor = color;
							break;
						default:
							var color32 = (Color32) color;
							// The alpha is always written as 255. Picking (1, 0, 0, 0.5) stores
							// "255, 0, 0, 255", which parseColorString later sends to
							// Utils.ParseColor32 because it contains commas.
							XUiC_ArchetypesWindowGroup.SelectedArchetype.PreviewSlots[i].Colors[this.selectedVariant] = string.Format("{0}, {1}, {2}, {3}", new object[] {color32.r, color32.g, color32.b, 255});
							break;
						}
						// Leaves the loop at the first match, so later entries with the same slot
						// and layer stay unchanged.
						break;
					}
				}
			}
		}
		// BaseSlots are used when clothing is hidden or when no preview entry has a color at this
		// variant.
		if (!isPreview) {
			for (int i2 = 0; i2 < XUiC_ArchetypesWindowGroup.SelectedArchetype.BaseSlots.Count; i2 += 1) {
				if (this.selectedSlot == (int)XUiC_ArchetypesWindowGroup.SelectedArchetype.BaseSlots[i2].EquipmentSlot && this.selectedLayer == (int)XUiC_ArchetypesWindowGroup.SelectedArchetype.BaseSlots[i2].EquipmentLayer) {
					if (this.selectedVariant < XUiC_ArchetypesWindowGroup.SelectedArchetype.BaseSlots[i2].Colors.Count) {
						var colorEntry = XUiC_ArchetypesWindowGroup.SelectedArchetype.BaseSlots[i2].Colors[this.selectedVariant];
						switch (colorEntry) {
						case "Skin":
							XUiC_ArchetypesWindowGroup.SelectedArchetype.SkinColor = color;
							break;
						case "Hair":
							XUiC_ArchetypesWindowGroup.SelectedArchetype.HairColor = color;
							break;
						case "Eyes":
						case "Eye":
							XUiC_ArchetypesWindowGroup.SelectedArchetype.EyeColor = color;
							break;
						default:
							var color32 = (Color32) color;
							XUiC_ArchetypesWindowGroup.SelectedArchetype.BaseSlots[i2].Colors[this.selectedVariant] = string.Format("{0}, {1}, {2}, {3}", new object[] {color32.r, color32.g, color32.b, 255});
							break;
						}
						break;
					}
				}
			}
		}
		// The rebuild and the HasChanges flag happen even when no entry matched.
		this.RegeneratePreview();
		XUiC_ArchetypesWindowGroup.SelectedArchetype.HasChanges = true;
	}
	
	/// <summary>
	/// All three selector handlers store their index and then refresh both the picker and the
	/// labels, so the display always follows the latest slot, layer and variant.
	/// </summary>
	private void onVariantSelectionChanged(int index) {
		this.selectedVariant = index;
		this.updateSelection();
		this.updateInfo();
	}
	
	private void onLayerSelectionChanged(int index) {
		this.selectedLayer = index;
		this.updateSelection();
		this.updateInfo();
	}
	
	private void onSlotSelectionChanged(int index) {
		this.selectedSlot = index;
		this.updateSelection();
		this.updateInfo();
	}
	
	/// <summary>
	/// Sets the picker to the color of the first entry matching slot and layer that has a Colors
	/// item at selectedVariant, trying preview entries before base entries. If nothing matches, the
	/// picker keeps its previous color.
	/// </summary>
	private void updateSelection() {
		if (this.ArchetypePreviewWindow.archetypePreview.ShowClothing) {
			for (int i = 0; i < XUiC_ArchetypesWindowGroup.SelectedArchetype.PreviewSlots.Count; i += 1) {
				if (this.selectedSlot == (int)XUiC_ArchetypesWindowGroup.SelectedArchetype.PreviewSlots[i].EquipmentSlot) {
					if (this.selectedLayer == (int)XUiC_ArchetypesWindowGroup.SelectedArchetype.PreviewSlots[i].EquipmentLayer) {
						if (this.selectedVariant < XUiC_ArchetypesWindowGroup.SelectedArchetype.PreviewSlots[i].Colors.Count) {
							var colorEntry = XUiC_ArchetypesWindowGroup.SelectedArchetype.PreviewSlots[i].Colors[this.selectedVariant];
							this.colorPicker.SelectedColor = XUiC_ArchetypesWindowGroup.getColorFromString(colorEntry, XUiC_ArchetypesWindowGroup.SelectedArchetype.HairColor, XUiC_ArchetypesWindowGroup.SelectedArchetype.EyeColor, XUiC_ArchetypesWindowGroup.SelectedArchetype.SkinColor);
							return;
						}
					}
				}
			}
		}
		for (int i2 = 0; i2 < XUiC_ArchetypesWindowGroup.SelectedArchetype.BaseSlots.Count; i2 += 1) {
			if (this.selectedSlot == (int)XUiC_ArchetypesWindowGroup.SelectedArchetype.BaseSlots[i2].EquipmentSlot) {
				if (this.selectedLayer == (int)XUiC_ArchetypesWindowGroup.SelectedArchetype.BaseSlots[i2].EquipmentLayer) {
					if (this.selectedVariant < XUiC_ArchetypesWindowGroup.SelectedArchetype.BaseSlots[i2].Colors.Count) {
						var colorEntry = XUiC_ArchetypesWindowGroup.SelectedArchetype.BaseSlots[i2].Colors[this.selectedVariant];
						this.colorPicker.SelectedColor = XUiC_ArchetypesWindowGroup.getColorFromString(colorEntry, XUiC_ArchetypesWindowGroup.SelectedArchetype.HairColor, XUiC_ArchetypesWindowGroup.SelectedArchetype.EyeColor, XUiC_ArchetypesWindowGroup.SelectedArchetype.SkinColor);
						return;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Here a preview entry counts as found as soon as its slot and layer match, even with no
	/// texture at the variant. For example, variant 2 on an entry with two textures shows that
	/// entry's name and the texture "None".
	/// </summary>
	private void updateInfo() {
		var assetName = "None";
		var textureName = "None";
		var foundPreviewSlot = false;
		if (this.ArchetypePreviewWindow.archetypePreview.ShowClothing) {
			// The loop does not stop on a match. The name comes from the last matching entry, and
			// the texture from the last matching entry that has one at this variant.
			for (int i = 0; i < XUiC_ArchetypesWindowGroup.SelectedArchetype.PreviewSlots.Count; i += 1) {
				if (this.selectedSlot == (int)XUiC_ArchetypesWindowGroup.SelectedArchetype.PreviewSlots[i].EquipmentSlot) {
					if (this.selectedLayer == (int)XUiC_ArchetypesWindowGroup.SelectedArchetype.PreviewSlots[i].EquipmentLayer) {
						foundPreviewSlot = true;
						assetName = XUiC_ArchetypesWindowGroup.SelectedArchetype.PreviewSlots[i].Name;
						if (this.selectedVariant < XUiC_ArchetypesWindowGroup.SelectedArchetype.PreviewSlots[i].Textures.Count) {
							textureName = XUiC_ArchetypesWindowGroup.SelectedArchetype.PreviewSlots[i].Textures[this.selectedVariant];
						}
					}
				}
			}
		}
		// Base entries are read only when no preview entry matched slot and layer, so a preview
		// match hides base names completely.
		if (!foundPreviewSlot) {
			for (int i2 = 0; i2 < XUiC_ArchetypesWindowGroup.SelectedArchetype.BaseSlots.Count; i2 += 1) {
				if (this.selectedSlot == (int)XUiC_ArchetypesWindowGroup.SelectedArchetype.BaseSlots[i2].EquipmentSlot) {
					if (this.selectedLayer == (int)XUiC_ArchetypesWindowGroup.SelectedArchetype.BaseSlots[i2].EquipmentLayer) {
						assetName = XUiC_ArchetypesWindowGroup.SelectedArchetype.BaseSlots[i2].Name;
						if (this.selectedVariant < XUiC_ArchetypesWindowGroup.SelectedArchetype.BaseSlots[i2].Textures.Count) {
							textureName = XUiC_ArchetypesWindowGroup.SelectedArchetype.BaseSlots[i2].Textures[this.selectedVariant];
						}
					}
				}
			}
		}
		this.assetNameLabel.Text = assetName;
		this.assetTexNameLabel.Text = textureName;
	}
	
	/// <summary>
	/// Maps keyword entries to colors. Depth entries show as white, and "Skin", "Hair" and
	/// "Eye"/"Eyes" return the archetype's shared colors. Any other string is parsed as a literal
	/// color.
	/// </summary>
	protected static Color getColorFromString(string color, Color hairColor, Color eyeColor, Color skinColor) {
		switch (color) {
		case "DepthCloth":
		case "#DepthCloth":
		case "Depth":
			return Color.white;
		case "Skin":
			return skinColor;
		case "Hair":
			return hairColor;
		case "Eye":
		case "Eyes":
			return eyeColor;
		}
		return XUiC_ArchetypesWindowGroup.parseColorString(color);
	}
	
	/// <summary>
	/// Resolves a color string: null or a short string gives white, and plain hex is read as RGB
	/// with the alpha forced to 255. For example, "FF8000" gives (255, 128, 0, 255), and
	/// "0xFF8000AA" drops "0x" and ignores "AA".
	/// </summary>
	protected static Color parseColorString(string color) {
		if (color == null) {
			return Color.white;
		}
		// Strings containing "#" or "," (as stored by onColorSelectionChanged) go to
		// Utils.ParseColor32; the rest are read as hex below.
		if (color.Contains("#") || color.Contains(",")) {
			return Utils.ParseColor32(color);
		}
		if (color.Length < 6) {
			return Color.white;
		}
		var trimmed = color.Replace("#", string.Empty).Replace("0x", string.Empty);
		// Removing "0x" can shorten a string that passed the first length check. "0x1234" has
		// length 6 but trims to "1234", so it returns white.
		if (trimmed.Length < 6) {
			return Color.white;
		}
		// Non-hex characters such as "ZZZZZZ" make byte.Parse throw a FormatException.
		byte r = byte.Parse(trimmed.Substring(0, 2), NumberStyles.HexNumber);
		byte g = byte.Parse(trimmed.Substring(2, 2), NumberStyles.HexNumber);
		byte b = byte.Parse(trimmed.Substring(4, 2), NumberStyles.HexNumber);
		return new Color32(r, g, b, 255);
	}
}
