// Stand-in for the game's character looks: archetypes by profile, their UMA slots, and the current profile.
using System.Collections.Generic;
using UnityEngine;

public class Archetypes {
	public static Archetypes Instance = new Archetypes();
	public Dictionary<string, Archetype> archetypes = new Dictionary<string, Archetype>();

	public Archetype GetArchetype(string _name) => archetypes.TryGetValue(_name, out Archetype archetype) ? archetype : null;
}

public class Archetype {
	public List<UMASlot> BaseSlots = new List<UMASlot>();
	public List<UMASlot> PreviewSlots = new List<UMASlot>();
	public Color SkinColor, HairColor, EyeColor;
	public bool HasChanges;
}

public class UMASlot {
	public string Name;
	public EquipmentSlots EquipmentSlot;
	public EquipmentLayers EquipmentLayer;
	public List<string> Colors = new List<string>();
	public List<string> Textures = new List<string>();
}

public enum EquipmentSlots {
}

public enum EquipmentLayers {
}

public static class ProfileSDF {
	public static string currentProfile = string.Empty;

	public static string CurrentProfileName() => currentProfile;
}
