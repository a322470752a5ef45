using UnityEngine;

/// <summary>
/// Links the objectives, rewards and description windows of the quest screen.
/// </summary>
public class XUiC_QuestWindowGroup : XUiController
{
    XUiC_QuestObjectivesWindow ow;
    XUiC_QuestRewardsWindow rw;
    XUiC_QuestDescriptionWindow dw;

    public override void Init()
    {
        base.Init();

        ow = (XUiC_QuestObjectivesWindow)this.GetChildByType<XUiC_QuestObjectivesWindow>();
        rw = (XUiC_QuestRewardsWindow)this.GetChildByType<XUiC_QuestRewardsWindow>();
        dw = (XUiC_QuestDescriptionWindow)this.GetChildByType<XUiC_QuestDescriptionWindow>();
    }

    /// <summary>
    /// All three windows receive the same entry, so they always show the same quest; a null entry
    /// clears each of them.
    /// </summary>
    public void SetQuest(XUiC_QuestEntry q)
    {
        ow.SetQuest(q);
        rw.SetQuest(q);
        dw.SetQuest(q);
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
