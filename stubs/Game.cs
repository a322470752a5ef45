// Stand-in for the game itself: the world and its local player, skills, inventory, items, loot containers, sound, timers, texts and utilities.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManager {
	public static GameManager Instance;
	public GUIWindowManager windowManager = new GUIWindowManager();
	public World World;
}

public class World {
	public EntityPlayerLocal LocalPlayer;

	public EntityPlayerLocal GetLocalPlayer() => LocalPlayer;
}

public class EntityPlayer {
	public Skills Skills = new Skills();
	public QuestJournal QuestJournal = new QuestJournal();
	public bool IsCrouching;
	public int hasBeenAttackedTime;
	public int Health = 100;

	public bool IsDead() => Health <= 0;
}

public class EntityPlayerLocal : EntityPlayer {
}

public class Skills {
	public List<Skill> SkillList = new List<Skill>();
	// The player's modifiers: each effect's value is multiplied by its factor.
	public Dictionary<Skill.Effects, float> Modifiers = new Dictionary<Skill.Effects, float>();

	public Skill GetSkillByName(string _name) => SkillList.Find(s => s.Name == _name);

	public void ModifyValue(Skill.Effects _effect, ref float _value, object _source) {
		if (Modifiers.TryGetValue(_effect, out float factor)) _value *= factor;
	}
}

public class Skill {
	public string Name;
	public int Experience;

	public Skill(string _name) {
		Name = _name;
	}

	public void AddExperience(int _experience) => Experience += _experience;

	public enum Effects {
		LootTime
	}
}

public static class XUiM_Player {
	public static EntityPlayer GetPlayer(int _entityId) => GameManager.Instance.World.GetLocalPlayer();
}

public class XUiM_PlayerInventory {
	ItemStack[] backpack = new ItemStack[0];
	// The item type the currency is counted in.
	public int CurrencyItemType;

	public int CurrencyAmount { get; private set; }

	public event XUiEvent_BackpackItemsChanged OnBackpackItemsChanged;
	public event XUiEvent_CurrencyChanged OnCurrencyChanged;

	public ItemStack[] GetBackpackItemStacks() => (ItemStack[])backpack.Clone();

	public void SetBackpackItemStacks(ItemStack[] _stacks) {
		backpack = (ItemStack[])_stacks.Clone();
		OnBackpackItemsChanged?.Invoke();
		RefreshCurrency();
	}

	// Filled stacks first, by item type; empty ones last.
	public void SortStacks() => SetBackpackItemStacks(backpack.OrderBy(s => s.IsEmpty()).ThenBy(s => s.itemValue.type).ToArray());

	public void RefreshCurrency() {
		int amount = backpack.Where(s => !s.IsEmpty() && s.itemValue.type == CurrencyItemType).Sum(s => s.count);
		if (amount == CurrencyAmount) return;
		CurrencyAmount = amount;
		OnCurrencyChanged?.Invoke();
	}
}

public class XUiM_AssembleItem {
	public ItemStack CurrentItem;
	public XUiC_ItemStack CurrentItemStackController;
}

public class XUiM_QuestTracker {
	Quest trackedQuest;

	public event Action OnTrackedQuestChanged;

	public Quest TrackedQuest {
		get => trackedQuest;
		set {
			trackedQuest = value;
			OnTrackedQuestChanged?.Invoke();
		}
	}
}

public class ItemValue {
	public int type;
	public int Quality;
	public int UseTimes;
	public int MaxUseTimes;
	public ItemValue[] Parts = new ItemValue[0];

	public ItemValue Clone() => (ItemValue)MemberwiseClone();
}

public class ItemStack {
	public static ItemStack Empty = new ItemStack(new ItemValue(), 0);
	public ItemValue itemValue;
	public int count;

	public ItemStack(ItemValue _itemValue, int _count) {
		itemValue = _itemValue;
		count = _count;
	}

	public ItemStack Clone() => new ItemStack(itemValue.Clone(), count);

	public bool IsEmpty() => itemValue.type == 0 || count < 1;
}

public class ItemClass {
	public static Dictionary<int, ItemClass> list = new Dictionary<int, ItemClass>();
	public string Name;
	public string MeshFile;
	public XMLData.DataItem<string> CustomIcon;
	public string localizedName;

	public static ItemClass GetForId(int _type) => list.TryGetValue(_type, out ItemClass itemClass) ? itemClass : null;

	public string GetIconName() => Name;
}

public static class QualityInfo {
	static readonly Color[] tierColors = {
		new Color(0.5f, 0.5f, 0.5f), new Color(0.6f, 0.4f, 0.2f), new Color(1f, 0.5f, 0f),
		new Color(1f, 1f, 0f), new Color(0f, 1f, 0f), new Color(0f, 0.5f, 1f), new Color(0.6f, 0f, 1f)
	};

	public static Color GetQualityColor(int _quality) => tierColors[Math.Clamp(_quality, 0, tierColors.Length - 1)];
}

// An off-screen renderer: keeps its own copy of the target and renders nothing.
public class RenderTextureSystem {
	public GameObject ParentGO;
	public GameObject Target;

	public void Create(string _name, GameObject _target, Vector3 _targetPos, Vector3 _cameraPos, Vector2i _size, bool _ortho, float _scale) {
		ParentGO = new GameObject(_name);
		SetTarget(_target, _targetPos, true, _scale);
	}

	public void SetTarget(GameObject _target, Vector3 _targetPos, bool _resetRotation, float _scale) {
		UnityEngine.Object.Destroy(Target);
		Target = new GameObject(_target.name);
	}

	public void Cleanup() {
		UnityEngine.Object.Destroy(Target);
		UnityEngine.Object.Destroy(ParentGO);
		Target = null;
		ParentGO = null;
	}
}

public class LootContainer {
	public static LootContainer[] lootList = new LootContainer[0];
	public float openTime;
	public string soundOpen;
}

public class TileEntityLootContainer {
	public bool bWasTouched, bTouched, bPlayerStorage, bPlayerBackpack, bModified;
	public int lootListIndex;

	public float GetOpenTime() => LootContainer.lootList[lootListIndex].openTime;

	public void SetModified() => bModified = true;
}

namespace Audio {
	// A sound device: keeps what it was asked to play.
	public static class Manager {
		public static List<string> Played = new List<string>();

		public static void BroadcastPlay(string _soundName) => Played.Add(_soundName);
	}
}

public class GameTimer {
	public static GameTimer Instance = new GameTimer();
	public ulong ticks;
}

public enum NetPackageType {
}

public interface IOnAnimatorIKCallback {
	void OnAnimatorIK(int _layerIndex);
}

public static class Localization {
	public static string QuestPrefix = "quest";
	public static Dictionary<string, string> dictionary = new Dictionary<string, string>();

	public static string Get(string _key, string _prefix) => dictionary.TryGetValue(_key, out string text) ? text : _key;
}

// A plain world clock: 1000 ticks an hour, 24 hours a day, from day 1.
public static class GameUtils {
	public static int WorldTimeToDays(ulong _worldTime) => (int)(_worldTime / 24000UL) + 1;

	public static int WorldTimeToHours(ulong _worldTime) => (int)(_worldTime / 1000UL % 24UL);

	public static int WorldTimeToMinutes(ulong _worldTime) => (int)(_worldTime % 1000UL * 60UL / 1000UL);
}

public static class Utils {
	// Parses "r, g, b[, a]" in decimal channels.
	public static Color32 ParseColor32(string _text) {
		byte[] channels = _text.Split(',').Select(c => byte.Parse(c.Trim())).ToArray();
		return new Color32(channels[0], channels[1], channels[2], channels.Length > 3 ? channels[3] : (byte)255);
	}
}

public struct Vector2i {
	public int x, y;
}
