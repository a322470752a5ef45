using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Resets the host's static state, sets up a world with a local player and loads the layouts, as the game does at start.
public abstract class HostTest {
	protected readonly EntityPlayerLocal player = new EntityPlayerLocal();

	protected HostTest() {
		Time.time = 0f;
		Time.deltaTime = 0f;
		GameTimer.Instance = new GameTimer();
		GameManager.Instance = new GameManager { World = new World { LocalPlayer = player } };
		ItemStack.Empty = new ItemStack(new ItemValue(), 0);
		ItemClass.list.Clear();
		QuestClass.s_Quests.Clear();
		Localization.dictionary.Clear();
		Archetypes.Instance = new Archetypes();
		LootContainer.lootList = new LootContainer[0];
		Audio.Manager.Played.Clear();
		XUiC_WindowSelector.OverrideClose = false;
		XUi.Load();
	}

	protected static GUIWindowManager Windows => GameManager.Instance.windowManager;

	protected static XUiController Group(string _name) => XUi.Instance.GetWindowGroup(_name).Controller;

	protected static T Child<T>(string _group) where T : XUiController => (T)Group(_group).GetChildByType<T>();

	// What the label bound to _field below _controller shows.
	protected static string Label(XUiController _controller, string _field) => _controller.OwnLabels().First(l => l.Binding?.FieldName == _field).Text;
}
