/*
 * Shows the item being assembled: icon, name, quality color, durability gauge and quality text
 * through data bindings, plus a render-texture preview. Setting ItemStack or opening the window
 * resolves the item class, then points the preview at a new object named after the item's mesh
 * file, or at an empty object when there is no item. The preview system is created on first use,
 * retargeted afterwards and cleaned up on close. The wire-harness button closes all open windows.
 */
using System;
using UnityEngine;

public partial class XUiC_AssembleWindow : XUiController {
	/// <summary>
	/// Starts as a clone of the empty stack, so bindings and OnOpen see an empty item before any
	/// stack is assigned.
	/// </summary>
	private ItemStack assembleItem = ItemStack.Empty.Clone();
	
	private ItemClass itemClass;
	
	private XUiController wireHarness;
	
	private XUiV_Texture iconSprite;
	
	/// <summary>
	/// One preview system per window. When ParentGO is null it is built with Create; otherwise
	/// SetTarget swaps the object it renders.
	/// </summary>
	private RenderTextureSystem previewSystem = new RenderTextureSystem();
	
	private bool previewDirty;
	
	private bool isDirty;
	
	private GameObject previewObject;
	
	/// <summary>
	/// Holds the item type id of the last previewed item, with -1 meaning no item.
	/// </summary>
	private int prevItem = -1;
	
	private GameObject backpackItemModel;
	
	public bool IsPreviewDirty {
		get {
			return this.previewDirty;
		}
		// Setting the preview flag also marks the whole window dirty.
		set {
			this.previewDirty = value;
			this.isDirty = true;
		}
	}
	
	public ItemStack ItemStack {
		get {
			return this.assembleItem;
		}
		set {
			this.assembleItem = value;
			// itemClass is null for an empty stack. If a non-empty stack's type has no class, the
			// preview block below is skipped and the previous target stays.
			this.itemClass = ((!this.assembleItem.IsEmpty()) ? ItemClass.GetForId(this.assembleItem.itemValue.type) : null);
			if (this.itemClass != null || this.assembleItem.IsEmpty()) {
				if (!this.assembleItem.IsEmpty()) {
					// Items without a MeshFile also leave the previous preview target and prevItem
					// in place.
					if (this.itemClass.MeshFile != null) {
						if (this.previewSystem.ParentGO == null) {
							this.previewSystem.Create("assemblePreview", this.spawnBackpackItem(), new Vector3(0f, 0f, 5f), new Vector3(0f, 0f, 3f), this.iconSprite.Size, false, 1f);
						} else {
							this.previewSystem.SetTarget(this.spawnBackpackItem(), new Vector3(0f, 0f, 5f), true, 1f);
						}
						this.prevItem = this.assembleItem.itemValue.type;
						// The spawned model is destroyed right after it is handed to the preview.
						// Unity's Object.Destroy is deferred to the end of the current frame.
						UnityEngine.Object.Destroy(this.backpackItemModel.gameObject);
					}
				} else {
					if (this.previewSystem.ParentGO == null) {
						// The empty-item target is offset to x -0.5 here, while OnOpen uses x 0
						// for the same case.
						this.previewSystem.Create("assemblePreview", new GameObject(), new Vector3(-0.5f, 0f, 5f), new Vector3(0f, 0f, 3f), this.iconSprite.Size, false, 1f);
					} else {
						this.previewSystem.SetTarget(new GameObject(), new Vector3(-0.5f, 0f, 5f), true, 1f);
					}
					this.prevItem = -1;
				}
			}
			// Makes GetBindingValue run again so the labels show the new item.
			this.RefreshBindings(false);
		}
	}
	
	public override void Init() {
		base.Init();
		var itemIcon = base.GetChildById("itemicon");
		if (itemIcon != null) {
			this.iconSprite = (XUiV_Texture) itemIcon.ViewComponent;
		}
		this.wireHarness = base.GetChildById("wireHarness");
		// GetChildById's result is used without a check, so the layout must contain "wireHarness".
		this.wireHarness.OnPress += new XUiEvent_OnPressEventHandler(this.OnWireHarness_OnPress);
	}
	
	private void OnWireHarness_OnPress(XUiController _sender, EventArgs _e) {
		GameManager.Instance.windowManager.CloseAllOpenWindows((GUIWindow) null);
	}
	
	/// <summary>
	/// Answers the window's bindings from assembleItem and returns true for the six fields it knows
	/// and false for any other. For usegauge, MaxUseTimes 100 and UseTimes 25 give (100 - 25) / 100
	/// = "0.75". Because this is float division, MaxUseTimes 0 yields NaN or Infinity text rather
	/// than an exception.
	/// </summary>
	public override bool GetBindingValue(ref string value, BindingItem binding) {
		var hasItem = !this.assembleItem.IsEmpty();
		var fieldName = binding.FieldName;
		if (fieldName != null) {
			switch (fieldName) {
			case "itemicon":
				value = string.Empty;
				if (hasItem) {
					if (this.itemClass != null && this.itemClass.CustomIcon != null) {
						value = this.itemClass.CustomIcon.Value;
					} else {
						value = this.itemClass.GetIconName();
					}
				}
				return true;
			case "itemname":
				value = ((!hasItem) ? string.Empty : this.itemClass.localizedName);
				return true;
			case "iconcolor":
				// Opaque white is the default. With an item, the quality color is shown as "r, g,
				// b, a".
				value = "255,255,255,255";
				if (hasItem) {
					var color32 = (Color32) QualityInfo.GetQualityColor(this.assembleItem.itemValue.Quality);
					value = string.Format("{0}, {1}, {2}, {3}", new object[] {color32.r, color32.g, color32.b, color32.a});
				}
				return true;
			case "usegauge":
				value = ((!hasItem) ? "1" : (((float) this.assembleItem.itemValue.MaxUseTimes - (float) this.assembleItem.itemValue.UseTimes) / (float) this.assembleItem.itemValue.MaxUseTimes).ToString());
				return true;
			case "qualitytext":
				value = ((!hasItem) ? "0" : this.assembleItem.itemValue.Quality.ToString());
				return true;
			case "mod_description":
				value = Localization.Get("partInstallDescription", string.Empty);
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Repeats the ItemStack setter's preview setup for the stored stack, then marks the window
	/// dirty instead of refreshing bindings.
	/// </summary>
	public override void OnOpen() {
		base.OnOpen();
		this.itemClass = ((!this.assembleItem.IsEmpty()) ? ItemClass.GetForId(this.assembleItem.itemValue.type) : null);
		if (this.itemClass != null || this.assembleItem.IsEmpty()) {
			if (!this.assembleItem.IsEmpty()) {
				if (this.itemClass.MeshFile != null) {
					if (this.previewSystem.ParentGO == null) {
						this.previewSystem.Create("assemblePreview", this.spawnBackpackItem(), new Vector3(0f, 0f, 5f), new Vector3(0f, 0f, 3f), this.iconSprite.Size, false, 1f);
					} else {
						this.previewSystem.SetTarget(this.spawnBackpackItem(), new Vector3(0f, 0f, 5f), true, 1f);
					}
					this.prevItem = this.assembleItem.itemValue.type;
					UnityEngine.Object.Destroy(this.backpackItemModel.gameObject);
				}
			} else {
				if (this.previewSystem.ParentGO == null) {
					this.previewSystem.Create("assemblePreview", new GameObject(), new Vector3(0f, 0f, 5f), new Vector3(0f, 0f, 3f), this.iconSprite.Size, false, 1f);
				} else {
					this.previewSystem.SetTarget(new GameObject(), new Vector3(0f, 0f, 5f), true, 1f);
				}
				this.prevItem = -1;
			}
		}
		this.isDirty = true;
	}
	
	/// <summary>
	/// Spawns the item's model (a blank object named after its mesh file) and keeps it in
	/// backpackItemModel.
	/// </summary>
	private GameObject spawnBackpackItem() {
		this.backpackItemModel = new GameObject(this.itemClass.MeshFile);
		return this.backpackItemModel;
	}
	
	public override void OnClose() {
		// The preview resources are released before the base close runs.
		this.previewSystem.Cleanup();
		base.OnClose();
	}
}
