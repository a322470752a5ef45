/*
 * Groups the quest objectives, rewards and description windows and forwards a selected quest entry
 * to all three. Init finds each child window by type, so SetQuest must be called after Init. The
 * Update, OnOpen and OnClose overrides only call the base.
 */
using UnityEngine;

public class XUiC_QuestWindowGroup : XUiController
{
    XUiC_QuestObjectivesWindow objectivesWindow;
    XUiC_QuestRewardsWindow rewardsWindow;
    XUiC_QuestDescriptionWindow descriptionWindow;

    public override void Init()
    {
        base.Init();

        objectivesWindow = (XUiC_QuestObjectivesWindow)this.GetChildByType<XUiC_QuestObjectivesWindow>();
        rewardsWindow = (XUiC_QuestRewardsWindow)this.GetChildByType<XUiC_QuestRewardsWindow>();
        descriptionWindow = (XUiC_QuestDescriptionWindow)this.GetChildByType<XUiC_QuestDescriptionWindow>();
    }

    public void SetQuest(XUiC_QuestEntry questEntry)
    {
        // The three windows receive the same entry, including null, in this order.
        objectivesWindow.SetQuest(questEntry);
        rewardsWindow.SetQuest(questEntry);
        descriptionWindow.SetQuest(questEntry);
    }

    public override void Update(float _dt)
    {
        base.Update(_dt);
    }

    public override void OnOpen()
    {
        base.OnOpen();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

}
