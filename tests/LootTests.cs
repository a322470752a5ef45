/*
 * Tests searching a loot container. A helper opens the looting window group as the game does, and
 * the tests then drive XUi.Instance.Update frames. They check the timer window, the opening sound,
 * when the loot window becomes visible, the container's touched flags and the experience the
 * looting skill receives.
 */
using Xunit;

public class LootTests : HostTest {
	readonly Skill looting = new Skill("Looting");

	public LootTests() {
		player.Skills.SkillList.Add(looting);
		LootContainer.lootList = new[] { new LootContainer { openTime = 2f, soundOpen = "open_crate" } };
		Localization.dictionary["lootWindowGroup"] = "Loot";
	}

	XUiC_LootWindow LootWindow => Child<XUiC_LootWindow>("looting");

	// As the game opens a container.
	static void Open(TileEntityLootContainer _te) {
		// bWasTouched keeps the state from before this opening, so a search closed early can put
		// bTouched back; the test on closing early expects exactly that.
		_te.bWasTouched = _te.bTouched;
		_te.bTouched = true;
		((XUiC_LootWindowGroup)Group("looting")).SetTileEntityChest("crate", _te);
		Windows.Open("looting", true, false, true);
	}

	static void RunUntilTimerCloses() {
		// Runs at most 20 frames of 0.5 s, ten seconds of game time. A timer that never closes
		// therefore ends the loop, and the following asserts fail instead of the test hanging.
		for (int i = 0; i < 20 && Windows.IsWindowOpen("timer"); i++) XUi.Instance.Update(0.5f);
	}

	[Fact]
	public void Search_CountsDownThenShowsTheContentsAndGivesExperience() {
		player.IsCrouching = true;
		Open(new TileEntityLootContainer());
		XUi.Instance.Update(0.5f);
		Assert.True(Windows.IsWindowOpen("timer"));
		Assert.Equal(("3.0", "1.00"), (Label(Group("timer"), "time"), Label(Group("timer"), "percent")));
		Assert.Equal(new[] { "open_crate" }, Audio.Manager.Played);
		Assert.False(LootWindow.ViewComponent.IsVisible);
		Assert.False(LootWindow.IsOpen);
		RunUntilTimerCloses();
		Assert.True(LootWindow.ViewComponent.IsVisible);
		Assert.True(LootWindow.IsOpen);
		Assert.Equal("Loot", Label(Child<XUiC_WindowNonPagingHeader>("looting"), "header"));
		Assert.Equal(10, looting.Experience);
	}

	[Fact]
	public void TouchedContainer_OpensOnTheFirstFrameWithoutExperience() {
		TileEntityLootContainer crate = new TileEntityLootContainer { bTouched = true };
		Open(crate);
		XUi.Instance.Update(0.1f);
		Assert.True(LootWindow.IsOpen);
		Assert.False(Windows.IsWindowOpen("timer"));
		Assert.Equal(0, looting.Experience);
	}

	[Fact]
	public void PlayerStorage_TakesTheModifiedTimeAndGivesNoExperience() {
		player.Skills.Modifiers[Skill.Effects.LootTime] = 0.5f;
		Open(new TileEntityLootContainer { bPlayerStorage = true });
		XUi.Instance.Update(0.5f);
		// 1.0 matches the container's openTime of 2 scaled by the LootTime modifier of 0.5.
		Assert.Equal("1.0", Label(Group("timer"), "time"));
		RunUntilTimerCloses();
		Assert.True(LootWindow.IsOpen);
		Assert.Equal(0, looting.Experience);
	}

	[Fact]
	public void Attack_CancelsTheSearchAndKeepsTheContainerTouched() {
		TileEntityLootContainer crate = new TileEntityLootContainer();
		Open(crate);
		XUi.Instance.Update(0.5f);
		player.hasBeenAttackedTime = 1;
		XUi.Instance.Update(0.5f);
		Assert.False(Windows.IsWindowOpen("timer"));
		Assert.False(Windows.IsWindowOpen("looting"));
		Assert.True(crate.bTouched);
	}

	[Fact]
	public void ClosingBeforeTheEnd_LeavesTheContainerUntouched() {
		TileEntityLootContainer crate = new TileEntityLootContainer();
		Open(crate);
		XUi.Instance.Update(0.5f);
		Windows.Close("looting");
		Assert.False(crate.bTouched);
		Assert.False(Windows.IsWindowOpen("timer"));
		Open(crate);
		XUi.Instance.Update(0.5f);
		Assert.True(Windows.IsWindowOpen("timer"));
		Assert.False(LootWindow.IsOpen);
	}
}
