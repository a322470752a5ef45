/*
 * Tests the quest journal and quest tracker window groups. The journal tests register three quest
 * classes whose RewardQuest rewards chain A to B to C, and put a quest made from A into the local
 * player's journal. The tracker tests track one of two quests and read the tracker's labels and
 * objective rows. Those labels are checked as objectives, quest changes, tracking, the player's
 * health and the clock change.
 */
using System.Linq;
using Xunit;

public class QuestJournalTests : HostTest {
	readonly Quest quest;

	public QuestJournalTests() {
		AddClass("A", new BaseReward { ID = "xp" }, new BaseReward { ID = "secret", HiddenReward = true }, new BaseReward { ID = "kit", ReceiveStage = BaseReward.ReceiveStages.QuestStart }, new RewardQuest { ID = "B" });
		AddClass("B", new BaseReward { ID = "pistol" }, new RewardQuest { ID = "C" });
		AddClass("C", new BaseReward { ID = "ammo" });
		Localization.dictionary["xuiDay"] = "Day";
		quest = QuestClass.CreateQuest("A");
		player.QuestJournal.quests.Add(quest);
		Windows.Open("quests", false, false, true);
	}

	static void AddClass(string _id, params BaseReward[] _rewards) {
		QuestClass questClass = new QuestClass { ID = _id, Name = "title " + _id, SubTitle = "sub " + _id };
		questClass.Rewards.AddRange(_rewards);
		QuestClass.s_Quests[_id] = questClass;
	}

	static XUiC_QuestEntry Row => (XUiC_QuestEntry)Group("quests").GetChildById("questRow1");

	static XUiC_QuestRewardsWindow Rewards => Child<XUiC_QuestRewardsWindow>("quests");

	static XUiC_QuestRewardEntry[] RewardRows => Child<XUiC_QuestRewardList>("quests").GetChildrenByType<XUiC_QuestRewardEntry>().Cast<XUiC_QuestRewardEntry>().ToArray();

	/// <summary>
	/// The frame run after the press lets the asserts see the windows as they stand after their
	/// Update as well as after the press handlers.
	/// </summary>
	void Click(Quest _quest) {
		Row.Quest = _quest;
		Row.Press();
		XUi.Instance.Update(0.1f);
	}

	[Fact]
	public void ClickOnARow_GivesItsQuestToEachWindow() {
		Click(quest);
		Assert.Same(quest, Child<XUiC_QuestObjectivesWindow>("quests").Quest);
		Assert.Same(quest, Rewards.CurrentQuest);
		Assert.Same(quest, Child<XUiC_QuestDescriptionWindow>("quests").Quest);
	}

	[Fact]
	public void RewardsWindow_ShowsTheQuestAndWhenItEnded() {
		Click(quest);
		string[] fields = { "questtitle", "questsubtitle", "hasquest", "noquest", "finished" };
		Assert.Equal(new[] { "title A", "sub A", "True", "False", "" }, fields.Select(f => Label(Rewards, f)));
		quest.FinishTime = 27500;
		quest.CurrentState = Quest.QuestState.Completed;
		Click(quest);
		Assert.Equal("xuiquestqFinishDaySurvived: Day 2, 3, 30.", Label(Rewards, "finished"));
		quest.CurrentState = Quest.QuestState.Failed;
		Click(quest);
		Assert.Equal("xuiquestqFailedDaySurvived: Day 2, 3, 30.", Label(Rewards, "finished"));
		Rewards.SetQuest(null);
		Assert.Equal(new[] { "", "", "False", "True", "" }, fields.Select(f => Label(Rewards, f)));
	}

	[Fact]
	public void RewardList_HoldsTheShownRewardsOfTheWholeChain() {
		Click(quest);
		// Of A's own rewards, the hidden secret and the QuestStart kit are expected to be left
		// out. B's and C's rewards follow, flagged ChainQuest, while B's RewardQuest to C gets no
		// row of its own.
		Assert.Equal(new[] { "xp", "B", "pistol", "ammo" }, RewardRows.Select(r => r.Reward.ID));
		Assert.Equal(new[] { false, false, true, true }, RewardRows.Select(r => r.ChainQuest));
	}

	[Fact]
	public void RewardList_LeavesSpareRowsEmptyAndCutsWhatDoesNotFit() {
		Click(QuestClass.CreateQuest("C"));
		Assert.Equal(new[] { "ammo", null, null, null }, RewardRows.Select(r => r.Reward?.ID));
		// The list has four rows, so adding food at the end of C's rewards makes the chain longer
		// than fits. food is expected to be cut, leaving the same four rows as before.
		QuestClass.s_Quests["C"].Rewards.Add(new BaseReward { ID = "food" });
		Click(quest);
		Assert.Equal(new[] { "xp", "B", "pistol", "ammo" }, RewardRows.Select(r => r.Reward.ID));
	}
}

public class QuestTrackerTests : HostTest {
	readonly Quest quest, other;

	public QuestTrackerTests() {
		QuestClass.s_Quests["T"] = new QuestClass { ID = "T", Name = "Clear the town", SubTitle = "Tier 1", Icon = "icon_town", Objectives = {
			new BaseObjective { Description = "Find the trader", ObjectiveValueType = BaseObjective.ObjectiveValueTypes.Boolean },
			new BaseObjective { Description = "Kill zombies", MaxValue = 10 },
			new BaseObjective { Description = "Loot a crate", Optional = true },
			new ObjectiveTime { Description = "Reach the bunker", EndTime = 90f } } };
		QuestClass.s_Quests["U"] = new QuestClass { ID = "U", Name = "Fetch water", Icon = "icon_water", Objectives = { new BaseObjective { Description = "Fill a jar" } } };
		quest = QuestClass.CreateQuest("T");
		other = QuestClass.CreateQuest("U");
		player.QuestJournal.quests.AddRange(new[] { quest, other });
		XUi.Instance.QuestTracker.TrackedQuest = quest;
		Windows.Open("questTracker", false, false, true);
		XUi.Instance.Update(0.1f);
	}

	static XUiController Window => Group("questTracker");

	static XUiController[] Rows => Window.GetChildrenByType<XUiC_QuestTrackerObjectiveEntry>();

	[Fact]
	public void Window_ShowsTheTrackedQuestAndFollowsTheGame() {
		string[] fields = { "questtitle", "questsubtitle", "questicon", "noquest", "questheight", "nodeath" };
		// The expected heights are 108 for four objectives, 81 for three and 27 for one, which
		// matches 27 per objective row.
		Assert.Equal(new[] { "Clear the town", "Tier 1", "icon_town", "False", "108", "True" }, fields.Select(f => Label(Window, f)));
		quest.Objectives.RemoveAt(3);
		// A change raised for the untracked quest leaves the height at 108 even though an
		// objective was removed. Only the change raised for the tracked quest brings 81.
		player.QuestJournal.RaiseQuestChanged(other);
		XUi.Instance.Update(0.1f);
		Assert.Equal("108", Label(Window, "questheight"));
		player.QuestJournal.RaiseQuestChanged(quest);
		XUi.Instance.Update(0.1f);
		Assert.Equal("81", Label(Window, "questheight"));
		XUi.Instance.QuestTracker.TrackedQuest = other;
		XUi.Instance.Update(0.1f);
		Assert.Equal(("Fetch water", "27"), (Label(Window, "questtitle"), Label(Window, "questheight")));
		Assert.Equal("Fill a jar", Label(Rows[0], "questdescription"));
		player.Health = 0;
		XUi.Instance.Update(0.1f);
		Assert.Equal("False", Label(Window, "nodeath"));
	}

	[Fact]
	public void Rows_ShowEachObjective() {
		string[] fields = { "hasobjective", "questdescription", "optional", "statustext", "questicon", "questhexcolor" };
		string[][] shown = Rows.Select(r => fields.Select(f => Label(r, f)).ToArray()).ToArray();
		Assert.Equal(new[] { "True", "Find the trader", "", "", "ui_game_symbol_x", "[FF8000]" }, shown[0]);
		Assert.Equal(new[] { "True", "Kill zombies", "", "0/10", "", "[FF8000]" }, shown[1]);
		Assert.Equal("(xuiquestOptional)", shown[2][2]);
		Assert.Equal("1:30", shown[3][3]);
		// There is a fifth row although the quest has four objectives. The spare row shows no
		// objective and white.
		Assert.Equal(new[] { "False", "", "", "", "", "[FFFFFF]" }, shown[4]);
		quest.Objectives[0].CurrentValue = 1;
		Assert.Equal(("ui_game_symbol_check", "[00FF00]"), (Label(Rows[0], "questicon"), Label(Rows[0], "questhexcolor")));
		quest.CurrentState = Quest.QuestState.Failed;
		quest.Objectives[0].CurrentValue = 0;
		Assert.Equal(("", "[FFFFFF]"), (Label(Rows[0], "questicon"), Label(Rows[0], "questhexcolor")));
	}

	[Fact]
	public void TimedRow_FollowsTheClockEveryHalfSecond() {
		XUi.Instance.Update(1.8f);
		// The constructor's frame left Time.time at 0.1 and this frame brings it to 1.9. 90 − 1.9
		// = 88.1 rounds up to 89 s, which shows as 1:29.
		Assert.Equal("1:29", Label(Rows[3], "statustext"));
		XUi.Instance.Update(0.3f);
		// At 2.2, ObjectiveTime would give ceil(87.8) = 88 s, or 1:28, yet the label still reads
		// 1:29. So the row has not refreshed since 1.9; by 2.5 it has.
		Assert.Equal("1:29", Label(Rows[3], "statustext"));
		XUi.Instance.Update(0.3f);
		Assert.Equal("1:28", Label(Rows[3], "statustext"));
	}
}
