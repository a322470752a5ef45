/*
 * Fills a fixed set of reward entry child controllers with the rewards a quest grants on
 * completion, together with those of each quest it chains into through RewardQuest rewards.
 * Setting Quest only marks the list dirty. The next Update walks the chain, collects the visible
 * completion-stage rewards and assigns them to entries in order, then sets the leftover entries to
 * null. Init must run first so the entry list holds the children.
 */
using System.Collections.Generic;

public class XUiC_QuestRewardList : XUiController
{
    Quest _quest;
    bool isDirty;

    /// <summary>
    /// Filled once in Init, and its length caps how many rewards are shown; any rewards beyond it
    /// are dropped.
    /// </summary>
    List<XUiController> entryList = new List<XUiController>();

    public Quest Quest
    {
        get { return _quest; }
        set
        {
            _quest = value;
            isDirty = true;
        }
    }

    public override void Init()
    {
        base.Init();
        XUiController[] childrenByType = this.GetChildrenByType<XUiC_QuestRewardEntry>();
        for (int i = 0; i < childrenByType.Length; i++)
        {
            if (childrenByType[i] != null)
            {
                entryList.Add(childrenByType[i]);
            }
        }
    }

    public override void Update(float _dt)
    {
        if (isDirty)
        {
            if (_quest != null)
            {
                List<BaseReward> _rewards = new List<BaseReward>();
                Quest _chainQuest = _quest;
                // Each pass follows the RewardQuest found in the current quest, and the last one
                // wins if there are several. The loop ends at a quest that has none.
                while (_chainQuest != null)
                {
                    Quest _nextQuest = null;
                    for (int i = 0; i < _chainQuest.Rewards.Count; i++)
                    {
                        if (_chainQuest.Rewards[i] is RewardQuest)
                        {
                            _nextQuest = QuestClass.CreateQuest(_chainQuest.Rewards[i].ID);
                        }
                        if (!_chainQuest.Rewards[i].HiddenReward && _chainQuest.Rewards[i].ReceiveStage == BaseReward.ReceiveStages.QuestCompletion)
                        {
                            // RewardQuest rewards are listed only for the selected quest. In later
                            // chain quests they are skipped, so each next quest in the chain does
                            // not appear again as a reward.
                            if (_chainQuest == _quest || !(_chainQuest.Rewards[i] is RewardQuest))
                            {
                                _rewards.Add(_chainQuest.Rewards[i]);
                            }
                        }
                    }
                    _chainQuest = _nextQuest;
                }

                int entryCount = entryList.Count;
                int rewardsCount = _rewards.Count;
                int rewardIndex = 0;
                // Entries were gathered by XUiC_QuestRewardEntry type in Init, so rewardIndex
                // advances in step with i.
                for (int i = 0; i < entryCount; i++)
                {
                    if (entryList[rewardIndex] is XUiC_QuestRewardEntry)
                    {
                        // With 5 entries and 3 rewards, entries 0–2 get rewards 0–2 and entries
                        // 3–4 get null. ChainQuest marks rewards whose OwnerQuest is not the
                        // selected Quest.
                        if (i < rewardsCount)
                        {
                            ((XUiC_QuestRewardEntry)entryList[rewardIndex]).Reward = _rewards[i];
                            ((XUiC_QuestRewardEntry)entryList[rewardIndex]).ChainQuest = _rewards[i].OwnerQuest != Quest;
                            rewardIndex++;
                        }
                        else
                        {
                            ((XUiC_QuestRewardEntry)entryList[rewardIndex]).Reward = null;
                            rewardIndex++;
                        }
                    }
                }
            }
            else
            {
                int entryCount = entryList.Count;
                for (int i = 0; i < entryCount; i++)
                {
                    if (entryList[i] is XUiC_QuestRewardEntry)
                    {
                        ((XUiC_QuestRewardEntry)entryList[i]).Reward = null;
                    }
                }
            }
            // Cleared only after the entries are written, so the rebuild runs once per Quest
            // assignment.
            isDirty = false;
        }
        base.Update(_dt);
    }
}
