// Stand-in for the game's own XUi controllers that the scripts look up, fill or call; the game draws them, these only keep what they show.
using System.Linq;
using UnityEngine;

public class XUiC_WindowSelector : XUiController {
	public static bool OverrideClose;

	public static void OpenSelectorAndWindow(string _windowName) => GameManager.Instance.windowManager.Open(_windowName, true, false, true);
}

public class XUiC_WindowNonPagingHeader : XUiController {
	string header = string.Empty;

	public void SetHeader(string _text) {
		header = _text;
		RefreshBindings(false);
	}

	public override bool GetBindingValue(ref string value, BindingItem binding) {
		if (binding.FieldName != "header") return false;
		value = header;
		return true;
	}
}

public class XUiC_Timer : XUiController {
	float time, percent;

	public void UpdateTimer(float _time, float _percent) {
		time = _time;
		percent = _percent;
		RefreshBindings(false);
	}

	public override bool GetBindingValue(ref string value, BindingItem binding) {
		switch (binding.FieldName) {
		case "time":
			value = time.ToString("0.0");
			return true;
		case "percent":
			value = percent.ToString("0.00");
			return true;
		}
		return false;
	}
}

public class XUiC_LootWindow : XUiController {
	public string ContainerName;
	public TileEntityLootContainer TileEntity;
	public bool IsOpen;

	public void SetTileEntityChest(string _lootContainerName, TileEntityLootContainer _te) {
		ContainerName = _lootContainerName;
		TileEntity = _te;
	}

	public void OpenContainer() => IsOpen = true;

	public void CloseContainer() => IsOpen = false;
}

public class XUiC_ItemStack : XUiController {
	public ItemStack ItemStack = ItemStack.Empty.Clone();
	public bool Selected;

	public enum StackLocationTypes {
		Backpack
	}
}

public class XUiC_ItemStackGrid : XUiController {
	protected virtual XUiC_ItemStack.StackLocationTypes StackLocation => default;

	XUiC_ItemStack[] Slots => GetChildrenByType<XUiC_ItemStack>().Cast<XUiC_ItemStack>().ToArray();

	public void SetStacks(ItemStack[] _stacks) {
		XUiC_ItemStack[] slots = Slots;
		for (int i = 0; i < slots.Length; i++) slots[i].ItemStack = i < _stacks.Length ? _stacks[i] : ItemStack.Empty.Clone();
	}

	public virtual ItemStack[] GetSlots() => Slots.Select(s => s.ItemStack).ToArray();

	protected virtual void UpdateBackend(ItemStack[] _stackList) {
	}

	// The player puts a stack into a slot: the grid hands all its slots on.
	public void PlaceStack(int _slot, ItemStack _stack) {
		XUiC_ItemStack[] slots = Slots;
		slots[_slot].ItemStack = _stack;
		UpdateBackend(slots.Select(s => s.ItemStack).ToArray());
	}
}

public class XUiC_ItemPartStackGrid : XUiC_ItemStackGrid {
	public ItemStack CurrentItem;
	public XUiC_AssembleWindow AssembleWindow;

	public void SetParts(ItemValue[] _parts) => SetStacks(_parts.Select(p => new ItemStack(p, 1)).ToArray());
}

public class XUiV_ArchetypePreview {
	public bool ShowClothing;
}

// A renderer: redraws XUiC_ArchetypesWindowGroup.SelectedArchetype and counts it, drawing nothing.
public class XUiC_ArchetypePreviewWindow : XUiController {
	public XUiV_ArchetypePreview archetypePreview = new XUiV_ArchetypePreview();
	public int Redraws;

	public void UpdateSelectedArchetype() => Redraws++;

	public void ReloadData() => Redraws++;
}

public class XUiC_Selector : XUiController {
	public int SelectedIndex;

	public event XUiEvent_SelectedIndexChanged OnSelectedIndexChanged;

	// The player steps the selector on by _step entries.
	public void Step(int _step) {
		SelectedIndex = System.Math.Max(0, SelectedIndex + _step);
		Raise();
	}

	protected virtual void Raise() => OnSelectedIndexChanged?.Invoke(SelectedIndex);
}

public class XUiC_SlotSelector : XUiC_Selector {
	public event XUiEvent_SelectedSlotChanged OnSelectedSlotChanged;

	protected override void Raise() {
		base.Raise();
		OnSelectedSlotChanged?.Invoke(SelectedIndex);
	}
}

public class XUiC_LayerSelector : XUiC_Selector {
	public event XUiEvent_SelectedLayerChanged OnSelectedLayerChanged;

	protected override void Raise() {
		base.Raise();
		OnSelectedLayerChanged?.Invoke(SelectedIndex);
	}
}

public class XUiC_ColorPicker : XUiController {
	public Color SelectedColor;

	public event XUiEvent_SelectedColorChanged OnSelectedColorChanged;

	// The player picks a colour.
	public void Pick(Color _color) {
		SelectedColor = _color;
		OnSelectedColorChanged?.Invoke(_color);
	}
}

public class XUiC_QuestEntry : XUiController {
	public Quest Quest;

	public override void Init() {
		base.Init();
		OnPress += (_sender, _e) => {
			for (XUiController c = Parent; c != null; c = c.Parent) {
				if (c is XUiC_QuestWindowGroup group) {
					group.SetQuest(this);
					return;
				}
			}
		};
	}
}

public class XUiC_QuestObjectivesWindow : XUiController {
	public Quest Quest;

	public void SetQuest(XUiC_QuestEntry _entry) => Quest = _entry?.Quest;
}

public class XUiC_QuestDescriptionWindow : XUiController {
	public Quest Quest;

	public void SetQuest(XUiC_QuestEntry _entry) => Quest = _entry?.Quest;
}

public class XUiC_QuestRewardEntry : XUiController {
	public BaseReward Reward;
	public bool ChainQuest;
}

public class XUiC_QuestTrackerObjectiveList : XUiController {
	public string completeIconName = "ui_game_symbol_check", incompleteIconName = "ui_game_symbol_x";
	public string completeColor = "0,255,0,255", incompleteColor = "255,128,0,255";
	public string completeHexColor = "[00FF00]", incompleteHexColor = "[FF8000]";
	Quest quest;

	// Hands each objective in order to a row, and none to the spare rows.
	public Quest Quest {
		get => quest;
		set {
			quest = value;
			XUiController[] rows = GetChildrenByType<XUiC_QuestTrackerObjectiveEntry>();
			for (int i = 0; i < rows.Length; i++) {
				XUiC_QuestTrackerObjectiveEntry row = (XUiC_QuestTrackerObjectiveEntry)rows[i];
				row.Owner = this;
				row.Objective = quest != null && i < quest.Objectives.Count ? quest.Objectives[i] : null;
			}
		}
	}
}
