// The host's part: loads the layouts, sets up the world as the game would, opens each screen, does what a player does there and prints what it shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using XMLData;
using XMLData.Item;

/// <summary>
/// Components makes this the Callback of the IK forwarder and then sends OnAnimatorIK for layers 0
/// and 1; it prints the layer index it is handed.
/// </summary>
class Avatar : IOnAnimatorIKCallback {
	public void OnAnimatorIK(int _layerIndex) => Console.WriteLine($"  avatar got the IK pass for layer {_layerIndex}");
}

static class Program {
	/// <summary>
	/// Each use reads GameManager.Instance again, so this only works after Main assigns Instance.
	/// LibraryParts and Components run before that assignment and do not touch it.
	/// </summary>
	static GUIWindowManager windows => GameManager.Instance.windowManager;

	/// <summary>
	/// The order matters. The first two parts need no game state, and everything the screens read
	/// is set before XUi.Load: the player, the world, texts and item classes. The scenarios then
	/// run one after another on the same XUi instance and player, so each inherits what the last
	/// one left. Assemble reuses the backpack grid that Backpack filled, and quest A is still in
	/// the journal when QuestTracker adds T and U.
	/// </summary>
	static void Main() {
		LibraryParts();
		Components();
		EntityPlayerLocal player = new EntityPlayerLocal();
		// Looting finds this skill with GetSkillByName, which uses List.Find and so gives null for
		// a name that was never added. Its Experience is what the loot prints report.
		player.Skills.SkillList.Add(new Skill("Looting"));
		// World.GetLocalPlayer and XUiM_Player.GetPlayer both return this player whatever entity
		// id they are asked for.
		GameManager.Instance = new GameManager { World = new World { LocalPlayer = player } };
		// Localization.Get returns the key itself for any key missing here, so a text not listed
		// shows up as its key.
		Localization.dictionary = new Dictionary<string, string> {
			["lootWindowGroup"] = "Loot", ["partInstallDescription"] = "Install parts to customize this asset", ["xuiDay"] = "Day",
			["xuiquestqFinishDaySurvived"] = "Finished", ["xuiquestqFailedDaySurvived"] = "Failed", ["xuiquestOptional"] = "optional"
		};
		// Types 1, 2 and 10 are the only ones Stack() and the pistol use. Slots() reads
		// GetForId(type).Name for every non-empty stack, so any type placed in a grid must be
		// registered here. Type 10 is also the currency type that Backpack sets.
		ItemClass.list[1] = new ItemClass { Name = "gunPistol", MeshFile = "pistol.fbx", localizedName = "Pistol" };
		ItemClass.list[2] = new ItemClass { Name = "medicalBandage", localizedName = "Bandage", CustomIcon = new DataItem<string>("bandage_icon") };
		ItemClass.list[10] = new ItemClass { Name = "casinoCoin", localizedName = "Coin" };
		XUi.Load();
		Looting(player);
		Backpack();
		Assemble();
		LookEditor();
		QuestJournal(player);
		QuestTracker(player);
	}

	static void LibraryParts() {
		Console.WriteLine("== Library parts");
		// The object is destroyed before the print so that the third OrIfNullThen case gets a
		// destroyed object rather than a null reference.
		GameObject destroyed = new GameObject("destroyed");
		UnityEngine.Object.Destroy(destroyed);
		Console.WriteLine($"OrIfNullThen: null -> {((string)null).OrIfNullThen("default")}, \"given\" -> {"given".OrIfNullThen("default")}, destroyed object -> {destroyed.OrIfNullThen(new GameObject("default")).name}");
		// Ticks are set to different values before each SNetPackageInfo is built, so the print
		// shows which tick each package took at construction. NetPackageType declares no members,
		// so the types are cast numbers and are printed back through (int).
		GameTimer.Instance.ticks = 100;
		SNetPackageInfo first = new SNetPackageInfo((NetPackageType)3, 512);
		GameTimer.Instance.ticks = 250;
		SNetPackageInfo second = new SNetPackageInfo((NetPackageType)4, 64);
		Console.WriteLine($"SNetPackageInfo: tick {first.tick} type {(int)first.id} size {first.size}; tick {second.tick} type {(int)second.id} size {second.size}");
		// Only Head and Wood are set, so the Metal print shows whether an entry that was never
		// given is null.
		DamageBonusData bonus = new DamageBonusData { Head = new DataItem<float>(2.5f), Wood = new DataItem<float>(0.5f) };
		Console.WriteLine($"DamageBonusData: head {bonus.Head.Value}, wood {bonus.Wood.Value}, metal set {bonus.Metal != null}, display values {bonus.GetDisplayValues().Count}");
	}

	/// <summary>
	/// The torch is switched on and off through the component on another object. It is then
	/// destroyed and switched on once more, so the last print shows IsActivated with a target that
	/// no longer exists.
	/// </summary>
	static void Components() {
		Console.WriteLine("== Unity components");
		GameObject holder = new GameObject("holder");
		GameObject torch = new GameObject("torch");
		OnActivateItemGameObjectReference activator = holder.AddComponent<OnActivateItemGameObjectReference>();
		activator.ActivateGameObjectTransform = torch.transform;
		activator.ActivateItem(true);
		Console.WriteLine($"ActivateItem(true): torch active {torch.activeSelf}, IsActivated {activator.IsActivated()}");
		activator.ActivateItem(false);
		Console.WriteLine($"ActivateItem(false): torch active {torch.activeSelf}, IsActivated {activator.IsActivated()}");
		UnityEngine.Object.Destroy(torch);
		activator.ActivateItem(true);
		Console.WriteLine($"torch destroyed, ActivateItem(true): IsActivated {activator.IsActivated()}");
		OnAnimatorIKForwardCall forward = holder.AddComponent<OnAnimatorIKForwardCall>();
		holder.SendMessage("OnAnimatorIK", 0);
		Console.WriteLine("IK pass with no callback: ignored");
		forward.Callback = new Avatar();
		holder.SendMessage("OnAnimatorIK", 0);
		holder.SendMessage("OnAnimatorIK", 1);
		GameObject panelObject = new GameObject("panel");
		UIPanel panel = panelObject.AddComponent<UIPanel>();
		panelObject.AddComponent<OnHoverMovePanel>();
		// The depth is read after each hover message, so the two prints show the panel depth with
		// the pointer over it and after the pointer leaves.
		panelObject.SendMessage("OnHover", true);
		Console.WriteLine($"pointer over the panel: depth {panel.depth}");
		panelObject.SendMessage("OnHover", false);
		Console.WriteLine($"pointer left the panel: depth {panel.depth}");
	}

	/// <summary>
	/// Each of the controller's own labels is written as name=text. The name is the binding's
	/// FieldName, or the label's ID when it has no binding. For example, a label bound to "time"
	/// that reads 1.5 gives time=1.5, and labels are joined with ", ".
	/// </summary>
	static string Labels(XUiController _controller) => string.Join(", ", _controller.OwnLabels().Select(l => $"{l.Binding?.FieldName ?? l.ID}={l.Text}"));

	static XUiController Group(string _name) => XUi.Instance.GetWindowGroup(_name).Controller;

	/// <summary>
	/// A returned controller that is not a T makes the cast throw InvalidCastException, while a
	/// null result passes through as null.
	/// </summary>
	static T Child<T>(string _group) where T : XUiController => (T)Group(_group).GetChildByType<T>();

	/// <summary>
	/// The old bTouched is copied into bWasTouched before bTouched is set. A fresh crate therefore
	/// opens with bWasTouched false and bTouched true, and opening the same crate again gives
	/// bWasTouched true.
	/// </summary>
	static void OpenLoot(string _name, TileEntityLootContainer _te) {
		_te.bWasTouched = _te.bTouched;
		_te.bTouched = true;
		((XUiC_LootWindowGroup)Group("looting")).SetTileEntityChest(_name, _te);
		windows.Open("looting", true, false, true);
	}

	static void Looting(EntityPlayerLocal _player) {
		Console.WriteLine("== Loot search");
		// A single entry with a 2 s open time. Each TileEntityLootContainer has lootListIndex 0
		// unless set, so GetOpenTime returns 2 for every crate in this scenario.
		LootContainer.lootList = new[] { new LootContainer { openTime = 2f, soundOpen = "open_crate" } };
		XUiC_LootWindow lootWindow = Child<XUiC_LootWindow>("looting");
		Skill looting = _player.Skills.GetSkillByName("Looting");
		TileEntityLootContainer crate = new TileEntityLootContainer();
		// Crouching is set before the first opening, and Audio.Manager.Played gathers every sound
		// name broadcast so far.
		_player.IsCrouching = true;
		OpenLoot("crate", crate);
		Console.WriteLine($"crouching player opens a 2 s crate: sound played {string.Join(",", Audio.Manager.Played)}");
		// Frames of 0.5 s are stepped until something closes "timer", so the loop ends only when
		// the search finishes. Skills.Modifiers is empty, so any LootTime value passed through
		// ModifyValue stays at 2.
		while (windows.IsWindowOpen("timer")) {
			XUi.Instance.Update(0.5f);
			Console.WriteLine($"  frame: timer open {windows.IsWindowOpen("timer")} ({Labels(Group("timer"))}), contents shown {lootWindow.ViewComponent.IsVisible}");
		}
		Console.WriteLine($"contents: loot window open {lootWindow.IsOpen}, header {Labels(Child<XUiC_WindowNonPagingHeader>("looting"))}, Looting experience {looting.Experience}");
		windows.Close("looting");
		// This is the same crate, which OpenLoot now opens with bWasTouched true. One frame is
		// enough to see whether the contents appear without a timer.
		OpenLoot("crate", crate);
		XUi.Instance.Update(0.5f);
		Console.WriteLine($"same crate again: shown on first frame {lootWindow.IsOpen}, timer open {windows.IsWindowOpen("timer")}, Looting experience {looting.Experience}");
		windows.Close("looting");
		_player.IsCrouching = false;
		// Crouching is off and the container is marked as player storage. The loop runs to the end
		// so the experience print shows what a storage box adds, if anything.
		OpenLoot("storage box", new TileEntityLootContainer { bPlayerStorage = true });
		while (windows.IsWindowOpen("timer")) XUi.Instance.Update(0.5f);
		Console.WriteLine($"player storage searched: loot window open {lootWindow.IsOpen}, Looting experience {looting.Experience}");
		windows.Close("looting");
		TileEntityLootContainer attacked = new TileEntityLootContainer();
		OpenLoot("crate", attacked);
		XUi.Instance.Update(0.5f);
		// The attack is raised for one frame only, then reset to 0 so later searches do not see
		// the player as attacked.
		_player.hasBeenAttackedTime = 1;
		XUi.Instance.Update(0.5f);
		_player.hasBeenAttackedTime = 0;
		Console.WriteLine($"attacked during the search: timer open {windows.IsWindowOpen("timer")}, looting open {windows.IsWindowOpen("looting")}, crate touched {attacked.bTouched}");
		TileEntityLootContainer given = new TileEntityLootContainer();
		OpenLoot("crate", given);
		// The window closes one frame into the search. Reopening the same crate then shows whether
		// the countdown starts over.
		XUi.Instance.Update(0.5f);
		windows.Close("looting");
		Console.WriteLine($"closed before the end: crate touched {given.bTouched}");
		OpenLoot("crate", given);
		XUi.Instance.Update(0.5f);
		Console.WriteLine($"opened again: counts down again ({Labels(Group("timer"))})");
		windows.Close("looting");
	}

	/// <summary>
	/// Each call builds its own ItemValue, so no two stacks share one. Type 0 would count as empty,
	/// because IsEmpty treats type 0 or a count below 1 as empty.
	/// </summary>
	static ItemStack Stack(int _type, int _count) => new ItemStack(new ItemValue { type = _type }, _count);

	/// <summary>
	/// Each slot's stack is written as the class name and count, for example Stack(2, 3) gives
	/// medicalBandage x3, or as "empty" when IsEmpty holds.
	/// </summary>
	static string Slots(XUiController _grid) => string.Join(" | ", _grid.GetChildrenByType<XUiC_ItemStack>().Select(s => ((XUiC_ItemStack)s).ItemStack).Select(s => s.IsEmpty() ? "empty" : $"{ItemClass.GetForId(s.itemValue.type).Name} x{s.count}"));

	static void Backpack() {
		Console.WriteLine("== Backpack");
		XUiM_PlayerInventory inventory = XUi.Instance.PlayerInventory;
		// The currency type is set before the stacks, so the RefreshCurrency that
		// SetBackpackItemStacks runs already counts the 50 coins, up from an amount of 0.
		inventory.CurrencyItemType = 10;
		// The third slot gets a clone of ItemStack.Empty, so anything that later writes to this
		// slot's stack leaves the shared static Empty alone.
		inventory.SetBackpackItemStacks(new[] { Stack(2, 3), Stack(10, 50), ItemStack.Empty.Clone(), Stack(1, 1) });
		windows.Open("backpack", false, false, true);
		XUiController window = Group("backpack");
		XUiC_Backpack grid = Child<XUiC_Backpack>("backpack");
		Console.WriteLine($"opened: {Slots(grid)}; {Labels(window)}");
		grid.PlaceStack(2, Stack(2, 5));
		// The count is read from the inventory, not the grid. PlaceStack passes all slots to
		// UpdateBackend, which does nothing in the base grid, so the print shows whether the
		// backpack grid passes them on.
		Console.WriteLine($"player puts 5 bandages into slot 3: inventory slot 3 holds {inventory.GetBackpackItemStacks()[2].count} bandages");
		// If the press ends in SortStacks, bandage 3, coin 50, bandage 5, pistol 1 become pistol
		// 1, bandage 3, bandage 5, coin 50. Filled stacks are ordered by type, OrderBy keeps equal
		// types in their old order, and empty stacks go last.
		window.GetChildById("SortButton").Press();
		Console.WriteLine($"sort pressed: {Slots(grid)}");
		// GetBackpackItemStacks returns a copy, so editing stacks[3] changes nothing until
		// SetBackpackItemStacks stores it and recounts. The currency is the sum of all coin
		// stacks: 75 if the 50 coins sat in index 3, or 125 if they are elsewhere.
		ItemStack[] stacks = inventory.GetBackpackItemStacks();
		stacks[3] = Stack(10, 75);
		inventory.SetBackpackItemStacks(stacks);
		Console.WriteLine($"coins picked up: {Slots(grid)}; {Labels(window)}");
		windows.Close("backpack");
		windows.Open("backpack", false, false, true);
		// The same array is reused, so only index 3 changes. RefreshCurrency raises
		// OnCurrencyChanged only when the total differs from the last one, for example 75 to 20,
		// so this print shows whether a reopened window still follows the currency.
		stacks[3] = Stack(10, 20);
		inventory.SetBackpackItemStacks(stacks);
		Console.WriteLine($"closed, opened again, coins spent: {Labels(window)}");
		windows.Close("backpack");
	}

	/// <summary>
	/// This reads a non-public instance field of the runtime type. GetField returns null for a
	/// wrong name, or for a private field declared only on a base class, and GetValue then throws
	/// NullReferenceException.
	/// </summary>
	static T Field<T>(object _owner, string _name) => (T)_owner.GetType().GetField(_name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_owner);

	static void Assemble() {
		Console.WriteLine("== Assemble");
		ItemStack pistol = new ItemStack(new ItemValue { type = 1, Quality = 3, UseTimes = 25, MaxUseTimes = 100, Parts = new[] { new ItemValue { type = 2 }, new ItemValue { type = 10 } } }, 1);
		// The first backpack slot is overwritten with the pistol, so the assemble window has a
		// real slot controller to point back to.
		XUiC_ItemStack slot = (XUiC_ItemStack)Child<XUiC_Backpack>("backpack").GetChildByType<XUiC_ItemStack>();
		slot.ItemStack = pistol;
		// Both archetype windows are opened first, so the print after the assemble window opens
		// shows whether opening it closed them.
		windows.Open("windowArchetypesHeader", false, false, true);
		windows.Open("windowArchetypesPreview", false, false, true);
		// The item and its slot are stored on AssembleItem before Open, since the window is opened
		// with nothing else passed in.
		XUi.Instance.AssembleItem.CurrentItem = pistol;
		XUi.Instance.AssembleItem.CurrentItemStackController = slot;
		windows.Open(XUiC_AssembleWindowGroup.ID, true, false, true);
		XUiC_AssembleWindowGroup group = (XUiC_AssembleWindowGroup)Group(XUiC_AssembleWindowGroup.ID);
		XUiC_AssembleWindow window = Child<XUiC_AssembleWindow>(XUiC_AssembleWindowGroup.ID);
		XUiC_ItemPartStackGrid parts = Child<XUiC_ItemPartStackGrid>(XUiC_AssembleWindowGroup.ID);
		RenderTextureSystem preview = Field<RenderTextureSystem>(window, "previewSystem");
		Console.WriteLine($"opened: slot selected {slot.Selected}, {Labels(Child<XUiC_WindowNonPagingHeader>(XUiC_AssembleWindowGroup.ID))}, archetype header open {windows.IsWindowOpen("windowArchetypesHeader")}, preview window open {windows.IsWindowOpen("windowArchetypesPreview")}");
		Console.WriteLine($"parts grid: {Slots(parts)}, knows the window {parts.AssembleWindow == window}");
		Console.WriteLine($"window: {Labels(window)}");
		// RenderTextureSystem.SetTarget destroys the old Target and makes a new object with the
		// source's name. Target.name therefore matches the model, while the model itself can be
		// gone.
		Console.WriteLine($"preview holds {preview.Target.name} (alive {preview.Target != null}); spawned model destroyed {Field<GameObject>(window, "backpackItemModel") == null}");
		// An empty stack goes in first and the pistol goes back before the button, so the wire
		// harness press works on the pistol.
		group.ItemStack = ItemStack.Empty.Clone();
		Console.WriteLine($"empty stack: {Labels(window)}");
		group.ItemStack = pistol;
		window.GetChildById("wireHarness").Press();
		// "preview released" checks ParentGO, which RenderTextureSystem.Cleanup sets to null
		// together with Target.
		Console.WriteLine($"wire harness pressed: assemble open {windows.IsWindowOpen(XUiC_AssembleWindowGroup.ID)}, assemble item cleared {XUi.Instance.AssembleItem.CurrentItem == null}, windowCharacterPart open {windows.IsWindowOpen("windowCharacterPart")}, OverrideClose {XUiC_WindowSelector.OverrideClose}, preview released {preview.ParentGO == null}");
		// Both AssembleItem fields are set again because the print above checks whether the press
		// cleared them.
		XUi.Instance.AssembleItem.CurrentItem = pistol;
		XUi.Instance.AssembleItem.CurrentItemStackController = slot;
		windows.Open(XUiC_AssembleWindowGroup.ID, true, false, true);
		Console.WriteLine($"opened again: new preview of {preview.Target.name}");
		windows.Close(XUiC_AssembleWindowGroup.ID);
	}

	static void LookEditor() {
		Console.WriteLine("== Look editor");
		Archetype look = new Archetype { SkinColor = new Color(0.8f, 0.6f, 0.4f) };
		// The body slot has three colour entries of different forms: six-digit hex, the word Skin,
		// and three-digit hex. The variant selector steps through them by index 0 to 2.
		look.BaseSlots.Add(new UMASlot { Name = "body", Colors = { "FF8000", "Skin", "F80" }, Textures = { "body_d", "body_n", "body_s" } });
		look.BaseSlots.Add(new UMASlot { Name = "tattoo", EquipmentLayer = (EquipmentLayers)1, Colors = { "00FF00" }, Textures = { "tattoo_d" } });
		look.PreviewSlots.Add(new UMASlot { Name = "jacket", Colors = { "0000FF" }, Textures = { "jacket_d" } });
		// The archetype is stored under the same name as the current profile. GetArchetype gives
		// null for any other name.
		Archetypes.Instance.archetypes["Survivor"] = look;
		ProfileSDF.currentProfile = "Survivor";
		XUiController group = Group("lookEditor");
		XUiC_ColorPicker picker = Child<XUiC_ColorPicker>("lookEditor");
		XUiC_Selector variant = (XUiC_Selector)group.GetChildById("variantSelector");
		XUiC_ArchetypePreviewWindow preview = Child<XUiC_ArchetypePreviewWindow>("lookEditor");
		// Prints the group's labels and the picker's colour as Color32 channels after each step.
		Action<string> show = (_step) => {
			Color32 c = picker.SelectedColor;
			Console.WriteLine($"{_step}: {Labels(group)}, picker {c.r}, {c.g}, {c.b}");
		};
		windows.Open("lookEditor", true, false, true);
		show($"opened (playerWindow open {windows.IsWindowOpen("playerWindow")})");
		variant.Step(1);
		show("variant 2 (Skin)");
		variant.Step(1);
		show("variant 3 (F80)");
		// XUiC_Selector.Step clamps at 0, so stepping -2 from index 2 lands on 0. Each check below
		// steps one selector away and back, so the next check starts at index 0 everywhere.
		variant.Step(-2);
		Child<XUiC_LayerSelector>("lookEditor").Step(1);
		show("layer 2");
		Child<XUiC_LayerSelector>("lookEditor").Step(-1);
		Child<XUiC_SlotSelector>("lookEditor").Step(1);
		show("slot 2");
		Child<XUiC_SlotSelector>("lookEditor").Step(-1);
		picker.Pick(new Color(1f, 0.5f, 0f));
		Console.WriteLine($"picked (1, 0.5, 0): stored \"{look.BaseSlots[0].Colors[0]}\", changed {look.HasChanges}, preview redrawn {preview.Redraws} times");
		// Stepping away and back shows whether the picker is reloaded from the stored entry rather
		// than keeping the colour just picked.
		variant.Step(1);
		variant.Step(-1);
		show("stepped away and back");
		// Index 1 is the Skin entry. The print compares the archetype's SkinColor with that
		// entry's string.
		variant.Step(1);
		picker.Pick(new Color(0.2f, 0.4f, 0.6f));
		Color32 skin = look.SkinColor;
		Console.WriteLine($"picked on Skin: skin colour {skin.r}, {skin.g}, {skin.b}, entry stays \"{look.BaseSlots[0].Colors[1]}\"");
		variant.Step(-1);
		preview.archetypePreview.ShowClothing = true;
		// Step(0) leaves the index unchanged, since Max(0, i + 0) is i, but Raise still fires the
		// index and slot events. So it serves as a refresh after turning clothing on.
		Child<XUiC_SlotSelector>("lookEditor").Step(0);
		show("with clothing");
		picker.Pick(new Color(0f, 1f, 0f));
		// Both slot lists are printed, so it shows whether a pick with clothing shown lands in the
		// preview slot or the base slot.
		Console.WriteLine($"picked with clothing: preview slot \"{look.PreviewSlots[0].Colors[0]}\", base slot \"{look.BaseSlots[0].Colors[0]}\"");
		windows.Close("lookEditor");
		Console.WriteLine($"closed: playerWindow open {windows.IsWindowOpen("playerWindow")}");
	}

	/// <summary>
	/// The name, subtitle and icon come from the id; for example "A" gives Name "quest A" and Icon
	/// "icon_A". Storing by id replaces any class registered earlier under that id.
	/// </summary>
	static void AddQuestClass(string _id, params BaseReward[] _rewards) {
		QuestClass questClass = new QuestClass { ID = _id, Name = $"quest {_id}", SubTitle = $"subtitle {_id}", Icon = $"icon_{_id}" };
		questClass.Rewards.AddRange(_rewards);
		QuestClass.s_Quests[_id] = questClass;
	}

	static void QuestJournal(EntityPlayerLocal _player) {
		Console.WriteLine("== Quest journal");
		// A has a plain reward, a hidden reward, a reward given at quest start, and a chain to B.
		// B chains on to C, and C ends the chain.
		AddQuestClass("A", new BaseReward { ID = "xp500" }, new BaseReward { ID = "secret", HiddenReward = true }, new BaseReward { ID = "startKit", ReceiveStage = BaseReward.ReceiveStages.QuestStart }, new RewardQuest { ID = "B" });
		AddQuestClass("B", new BaseReward { ID = "gunPistol" }, new RewardQuest { ID = "C" });
		AddQuestClass("C", new BaseReward { ID = "ammo" });
		// CreateQuest runs after all three classes are registered.
		Quest quest = QuestClass.CreateQuest("A");
		_player.QuestJournal.quests.Add(quest);
		XUiController group = Group("quests");
		XUiC_QuestEntry row = (XUiC_QuestEntry)group.GetChildById("questRow1");
		row.Quest = _player.QuestJournal.quests[0];
		windows.Open("quests", false, false, true);
		// The row's press handler walks up its Parent chain to the first XUiC_QuestWindowGroup and
		// does nothing if there is none. So this relies on questRow1 sitting under that group.
		row.Press();
		XUi.Instance.Update(0.1f);
		Console.WriteLine($"row clicked: objectives {Child<XUiC_QuestObjectivesWindow>("quests").Quest.ID}, description {Child<XUiC_QuestDescriptionWindow>("quests").Quest.ID}");
		Console.WriteLine($"rewards window: {Labels(Child<XUiC_QuestRewardsWindow>("quests"))}");
		foreach (XUiC_QuestRewardEntry entry in Child<XUiC_QuestRewardList>("quests").GetChildrenByType<XUiC_QuestRewardEntry>()) {
			Console.WriteLine($"  reward row: {entry.Reward?.ID ?? "none"}{(entry.Reward is RewardQuest ? " (quest)" : "")}, chain {entry.ChainQuest}");
		}
		// With 24000 ticks a day and 1000 an hour, 27500 gives day 27500/24000+1 = 2, hour 27 % 24
		// = 3, and minutes 500*60/1000 = 30, so day 2, 3:30.
		quest.FinishTime = 27500;
		quest.CurrentState = Quest.QuestState.Completed;
		// The row is pressed again after each state change so the rewards window is filled anew
		// for that state.
		row.Press();
		Console.WriteLine($"completed on day 2, 3:30: {Labels(Child<XUiC_QuestRewardsWindow>("quests"))}");
		quest.CurrentState = Quest.QuestState.Failed;
		row.Press();
		Console.WriteLine($"failed: {Labels(Child<XUiC_QuestRewardsWindow>("quests"))}");
		windows.Close("quests");
	}

	static void QuestTracker(EntityPlayerLocal _player) {
		Console.WriteLine("== Quest tracker");
		// The four objectives are a yes/no one, a count to 10, an optional one, and a timed one
		// ending 90 s after the current Time.time.
		QuestClass.s_Quests["T"] = new QuestClass { ID = "T", Name = "Clear the town", SubTitle = "Tier 1", Icon = "ui_game_symbol_quest", Objectives = {
			new BaseObjective { Description = "Find the trader", ObjectiveValueType = BaseObjective.ObjectiveValueTypes.Boolean },
			new BaseObjective { Description = "Kill zombies", MaxValue = 10 },
			new BaseObjective { Description = "Loot a crate", Optional = true },
			new ObjectiveTime { Description = "Reach the bunker", EndTime = Time.time + 90f } } };
		QuestClass.s_Quests["U"] = new QuestClass { ID = "U", Name = "Fetch water", SubTitle = "Tier 1", Icon = "ui_game_symbol_water", Objectives = { new BaseObjective { Description = "Fill a jar" } } };
		Quest quest = QuestClass.CreateQuest("T");
		Quest other = QuestClass.CreateQuest("U");
		_player.QuestJournal.quests.AddRange(new[] { quest, other });
		// The TrackedQuest setter raises OnTrackedQuestChanged straight away, before the tracker
		// window is open.
		XUi.Instance.QuestTracker.TrackedQuest = quest;
		windows.Open("questTracker", false, false, true);
		XUi.Instance.Update(0.1f);
		XUiController window = Group("questTracker");
		// The rows are gathered once, so every later show prints these same controllers.
		XUiController[] rows = window.GetChildrenByType<XUiC_QuestTrackerObjectiveEntry>();
		Action<string> show = (_step) => {
			Console.WriteLine($"{_step}: {Labels(window)}");
			foreach (XUiController row in rows) Console.WriteLine($"  row: {Labels(row)}");
		};
		show("tracked");
		// The values are written directly and no change event is raised, so the print shows what
		// the rows read when they are printed.
		quest.Objectives[1].CurrentValue = 3;
		quest.Objectives[0].CurrentValue = 1;
		show("trader found, 3 zombies killed");
		for (int i = 0; i < 4; i++) {
			XUi.Instance.Update(0.3f);
			// Takes the fourth ", "-separated label of the timed row. This needs at least four
			// labels, and no label text that itself contains ", ".
			Console.WriteLine($"  time {Time.time:0.0}: timed row {Labels(rows[3]).Split(", ")[3]}");
		}
		// The optional objective is removed from T and U is emptied. The change is raised for the
		// untracked quest first, then for the tracked one, so the two prints show whether only the
		// tracked one refreshes the window.
		quest.Objectives.RemoveAt(2);
		other.Objectives.Clear();
		_player.QuestJournal.RaiseQuestChanged(other);
		XUi.Instance.Update(0.1f);
		Console.WriteLine($"another quest changed: {Labels(window)}");
		_player.QuestJournal.RaiseQuestChanged(quest);
		XUi.Instance.Update(0.1f);
		Console.WriteLine($"tracked quest changed: {Labels(window)}");
		XUi.Instance.QuestTracker.TrackedQuest = other;
		// The objective is added after the setter has already raised OnTrackedQuestChanged, so it
		// shows up only if the next Update reads the quest again.
		other.Objectives.Add(new BaseObjective { Description = "Boil the water", OwnerQuest = other });
		XUi.Instance.Update(0.1f);
		show("other quest tracked");
		// IsDead holds for any Health at or below 0. Health is not restored, because this is the
		// last scenario.
		_player.Health = 0;
		XUi.Instance.Update(0.1f);
		Console.WriteLine($"player died: {Labels(window)}");
		windows.Close("questTracker");
	}
}
