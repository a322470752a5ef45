/*
 * Shows the quest tracked on the HUD with its title, subtitle, icon and an objective list sized by
 * objective count. While open it subscribes to tracked-quest and journal change events. These set
 * CurrentQuest or mark the window dirty, and Update then pushes the quest to the objective list
 * and refreshes the bindings. Update also marks the window dirty when it is visible while the
 * player is dead, or hidden while the player is alive. OnClose removes the handlers only while the
 * game is running.
 */
using UnityEngine;

public class XUiC_QuestTrackerWindow : XUiController
{
    /// <summary>
    /// Static, so it holds the window group ID of the most recently initialized instance.
    /// </summary>
    public static string ID = string.Empty;
    Quest m_CurrentQuest;
    QuestClass m_QuestClass;
    EntityPlayerLocal player;
    XUiC_QuestTrackerObjectiveList m_ObjectiveList;

    public Quest CurrentQuest
    {
        get { return m_CurrentQuest; }
        set
        {
            m_CurrentQuest = value;
            m_QuestClass = value != null ? QuestClass.GetQuest(m_CurrentQuest.ID) : null;
            RefreshBindings(true);
        }
    }

    public override void Init()
    {
        base.Init();

        ID = WindowGroup.ID;

        m_ObjectiveList = (XUiC_QuestTrackerObjectiveList)this.GetChildByType<XUiC_QuestTrackerObjectiveList>();
    }

    // This is where we update and poll stuff... don't forget to set isdirty to true to force a UI refresh.
    public override void Update(float _dt)
    {
        base.Update(_dt);

        // The player is fetched on the first Update and cached afterwards.
        if (player == null)
            player = (EntityPlayerLocal)XUiM_Player.GetPlayer(-1);

        // Dirty when visibility and life state disagree, visible while dead or hidden while alive,
        // so bindings such as nodeath are reread.
        if (ViewComponent.IsVisible && player.IsDead())
            IsDirty = true;
        else if (!ViewComponent.IsVisible && !player.IsDead())
            IsDirty = true;

        if (IsDirty)
        {
            m_ObjectiveList.Quest = m_CurrentQuest;
            RefreshBindings(true);
            IsDirty = false;
        }
    }

    // Called when the window is opened...
    public override void OnOpen()
    {
        base.OnOpen();

        XUi.Instance.QuestTracker.OnTrackedQuestChanged += OnTrackedQuestChanged;
        XUiM_Player.GetPlayer(-1).QuestJournal.QuestChanged += OnQuestChanged;
        // Fired right after subscribing so OnQuestChanged runs for the journal's current quests.
        XUiM_Player.GetPlayer(-1).QuestJournal.TriggerQuestChangedEvents();
        CurrentQuest = XUi.Instance.QuestTracker.TrackedQuest;
    }

    // Called when the window is closed...
    public override void OnClose()
    {
        base.OnClose();

        if (XUi.IsGameRunning())
        {
            XUi.Instance.QuestTracker.OnTrackedQuestChanged -= OnTrackedQuestChanged;
            XUiM_Player.GetPlayer(-1).QuestJournal.QuestChanged -= OnQuestChanged;
        }
    }

    private void OnTrackedQuestChanged()
    {
        CurrentQuest = XUi.Instance.QuestTracker.TrackedQuest;
        IsDirty = true;
    }

    private void OnQuestChanged(Quest _q)
    {
        // Only a change to the tracked quest itself, compared by reference, marks the window
        // dirty.
        if (CurrentQuest == _q) IsDirty = true;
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
            case "questicon":
                value = m_CurrentQuest == null ? string.Empty : m_QuestClass.Icon;
                return true;
            case "nodeath":
                // False when there is no quest, the game is not running, the player is not yet
                // cached, or the player is dead.
                bool shown = m_CurrentQuest != null && XUi.IsGameRunning() && player != null && 
                    !player.IsDead();
                value = shown.ToString();
                return true;
            case "noquest":
                value = (m_CurrentQuest == null).ToString();
                return true;
            case "questheight":
                if (m_CurrentQuest == null)
                    value = "0";
                else
                    value = (m_CurrentQuest.Objectives.Count * 27).ToString();
                return true;
        }

        return false;
    }
}
