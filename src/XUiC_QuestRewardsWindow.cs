/*
 * Shows the title, subtitle and finish text of the quest picked from a quest entry, and passes
 * that quest to its child reward list. SetQuest sets CurrentQuest, which looks up the quest's
 * class and refreshes the bindings. It then hands the same quest to the reward list.
 * GetBindingValue supplies the text for the bound fields. Init must run before SetQuest so that
 * m_RewardList is found.
 */
using UnityEngine;

public class XUiC_QuestRewardsWindow : XUiController
{
    /// <summary>
    /// m_CurrentQuest is the player's quest instance; m_QuestClass is its definition, looked
    /// up by ID.
    /// </summary>
    Quest m_CurrentQuest;
    QuestClass m_QuestClass;
    XUiC_QuestEntry m_ActiveEntry;
    XUiC_QuestRewardList m_RewardList;

    public Quest CurrentQuest
    {
        get { return m_CurrentQuest; }
        set
        {
            m_CurrentQuest = value;
            // The class is looked up only for a non-null quest. The binding cases guard on
            // m_CurrentQuest and rely on both fields being set together here.
            m_QuestClass = m_CurrentQuest != null ? QuestClass.GetQuest(m_CurrentQuest.ID) : null;
            RefreshBindings(true);
        }
    }

    public override void Init()
    {
        base.Init();

        m_RewardList = (XUiC_QuestRewardList)this.GetChildByType<XUiC_QuestRewardList>();
    }

    // Called when the window is opened
    public override void OnOpen()
    {
        base.OnOpen();
        RefreshBindings(false);
    }

    public override bool GetBindingValue(ref string value, BindingItem binding)
    {
        switch (binding.FieldName)
        {
            case "questtitle":
                value = m_CurrentQuest == null ? string.Empty : m_QuestClass.Name;
                return true;
            case "questsubtitle":
                value = m_CurrentQuest == null ? string.Empty : m_QuestClass.SubTitle;
                return true;
            case "hasquest":
                value = (m_CurrentQuest != null).ToString();
                return true;
            case "noquest":
                value = (m_CurrentQuest == null).ToString();
                return true;
            case "finished":
                value = string.Empty;
                if(m_CurrentQuest != null)
                {
                    // A FinishTime of zero leaves the field empty.
                    if(m_CurrentQuest.FinishTime > 0UL)
                    {
                        ulong _time = m_CurrentQuest.FinishTime;
                        int _timeDays = GameUtils.WorldTimeToDays(_time);
                        int _timeHours = GameUtils.WorldTimeToHours(_time);
                        int _timeMinutes = GameUtils.WorldTimeToMinutes(_time);
                        // The leading text is the failed or the finished phrase, chosen by whether
                        // the state is Completed. It is followed by the day word and the day, hour
                        // and minute values converted from world time.
                        value = string.Format("{0}: {1} {2}, {3}, {4}.", m_CurrentQuest.CurrentState != Quest.QuestState.Completed ? Localization.Get("xuiquestqFailedDaySurvived", Localization.QuestPrefix) : Localization.Get("xuiquestqFinishDaySurvived", Localization.QuestPrefix), Localization.Get("xuiDay", string.Empty), _timeDays, _timeHours, _timeMinutes);
                    }
                }
                return true;
        }

        // Field names not handled above return false.
        return false;
    }

    public void SetQuest(XUiC_QuestEntry questEntry)
    {
        m_ActiveEntry = questEntry;
        if (m_ActiveEntry != null)
        {
            CurrentQuest = m_ActiveEntry.Quest;
            m_RewardList.Quest = m_ActiveEntry.Quest;
        }
        else
        {
            // With a null entry the reward list is not updated and keeps its previous quest.
            CurrentQuest = null;
        }
    }
}
