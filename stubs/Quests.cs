// Stand-in for the game's quest system: quest classes, quests made from them, rewards, objectives and the player's journal.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestClass {
	public static Dictionary<string, QuestClass> s_Quests = new Dictionary<string, QuestClass>();
	public string ID, Name, SubTitle, Icon;
	public List<BaseReward> Rewards = new List<BaseReward>();
	public List<BaseObjective> Objectives = new List<BaseObjective>();

	public static QuestClass GetQuest(string _id) => _id != null && s_Quests.TryGetValue(_id, out QuestClass questClass) ? questClass : null;

	// A new quest holding copies of the class's rewards and objectives, each owned by the new quest.
	public static Quest CreateQuest(string _id) {
		QuestClass questClass = GetQuest(_id);
		if (questClass == null) return null;
		Quest quest = new Quest { ID = _id };
		quest.Rewards.AddRange(questClass.Rewards.Select(r => r.Clone(quest)));
		quest.Objectives.AddRange(questClass.Objectives.Select(o => o.Clone(quest)));
		return quest;
	}
}

public class Quest {
	public string ID;
	public List<BaseReward> Rewards = new List<BaseReward>();
	public List<BaseObjective> Objectives = new List<BaseObjective>();
	public ulong FinishTime;
	public QuestState CurrentState = QuestState.InProgress;

	public bool Active => CurrentState == QuestState.InProgress;

	public enum QuestState {
		InProgress,
		Completed,
		Failed
	}
}

public class BaseReward {
	public string ID;
	public bool HiddenReward;
	public ReceiveStages ReceiveStage = ReceiveStages.QuestCompletion;
	public Quest OwnerQuest;

	public BaseReward Clone(Quest _owner) {
		BaseReward reward = (BaseReward)MemberwiseClone();
		reward.OwnerQuest = _owner;
		return reward;
	}

	public enum ReceiveStages {
		QuestStart,
		QuestCompletion
	}
}

// A reward that leads to the next quest: its ID names that quest.
public class RewardQuest : BaseReward {
}

public class BaseObjective {
	public Quest OwnerQuest;
	public string Description;
	public bool Optional;
	public ObjectiveValueTypes ObjectiveValueType = ObjectiveValueTypes.Number;
	public int MaxValue = 1;
	int currentValue;

	public event Action ValueChanged;

	public int CurrentValue {
		get => currentValue;
		set {
			currentValue = value;
			ValueChanged?.Invoke();
		}
	}

	public bool Complete => currentValue >= MaxValue;

	public virtual string StatusText => $"{currentValue}/{MaxValue}";

	public BaseObjective Clone(Quest _owner) {
		BaseObjective objective = (BaseObjective)MemberwiseClone();
		objective.OwnerQuest = _owner;
		objective.ValueChanged = null;
		return objective;
	}

	public enum ObjectiveValueTypes {
		Boolean,
		Number
	}
}

// An objective against the clock: its status text counts down to EndTime by Time.time.
public class ObjectiveTime : BaseObjective {
	public float EndTime;

	public override string StatusText {
		get {
			int left = Math.Max(0, (int)Math.Ceiling(EndTime - Time.time));
			return $"{left / 60}:{left % 60:00}";
		}
	}
}

public class QuestJournal {
	public List<Quest> quests = new List<Quest>();

	public event Action<Quest> QuestChanged;

	// The game raises this when one of the journal's quests changes.
	public void RaiseQuestChanged(Quest _quest) => QuestChanged?.Invoke(_quest);

	public void TriggerQuestChangedEvents() => quests.ForEach(RaiseQuestChanged);
}
