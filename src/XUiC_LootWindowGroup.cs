/*
 * Delays showing a loot container's contents behind a countdown. OnOpen hides the loot window,
 * computes the countdown from the container's open time (scaled up when crouching, then adjusted
 * by the player's LootTime skill effect) and opens the "timer" window. Update counts down each
 * frame, refreshes the timer bar, and calls OpenContainer once the time runs out or the container
 * was already touched. If the local player's hasBeenAttackedTime is positive during the countdown,
 * both windows close. SetTileEntityChest must run before opening, because OnOpen, Update and
 * OnClose all read the stored container.
 */
using Audio;

public class XUiC_LootWindowGroup : XUiController
{
	private XUiC_LootWindow lootWindow;

	private XUiV_Label timerLabelView;

	private XUiC_WindowNonPagingHeader nonPagingHeader;

	private TileEntityLootContainer te;

	public static string ID = "";

	private string lootWindowName;

	private bool timerIsActive;

	private float timer;

	private XUiC_Timer timerElement;

	private UISprite hiddenIcon;

	private UILabel hiddenName;

	private UILabel hiddenClaimOwner;

	private bool hasClosed;

	private string title;

	private float maxTime;

	public override void Init()
	{
		base.Init();
		timer = 0f;
		lootWindow = (XUiC_LootWindow)GetChildByType<XUiC_LootWindow>();
		timerElement = (XUiC_Timer)XUi.Instance.GetChildByType<XUiC_Timer>();
		nonPagingHeader = (XUiC_WindowNonPagingHeader)GetChildByType<XUiC_WindowNonPagingHeader>();
	}

	public void SetTileEntityChest(string _lootContainerName, TileEntityLootContainer _te)
	{
		lootWindowName = _lootContainerName;
		te = _te;
		lootWindow.SetTileEntityChest(_lootContainerName, _te);
		title = Localization.Get("lootWindowGroup", string.Empty);
	}

	public override bool OpenBackpackOnOpen()
	{
		return true;
	}

	protected void OpenContainer()
	{
		// base.OnOpen runs here rather than in OnOpen, so the base open behaviour waits until the
		// countdown ends.
		base.OnOpen();
		lootWindow.ViewComponent.UiTransform.gameObject.SetActive(value: true);
		lootWindow.OpenContainer();
		if (nonPagingHeader != null)
		{
			nonPagingHeader.SetHeader(title);
		}
		lootWindow.ViewComponent.IsVisible = true;
		GameManager.Instance.windowManager.Close("timer");
		if (windowGroup.UseStackPanelAlignment)
		{
			XUi.Instance.RecenterWindowGroup(windowGroup);
		}
		timerIsActive = false;
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		if (GameManager.Instance.World != null && GameManager.Instance.World.GetLocalPlayer() != null && GameManager.Instance.World.GetLocalPlayer().hasBeenAttackedTime > 0 && timerIsActive)
		{
			GameManager.Instance.windowManager.Close("timer");
			timerIsActive = false;
			// Marks this as an attack interruption, so OnClose leaves bTouched alone.
			hasClosed = true;
			GameManager.Instance.windowManager.Close("looting");
		}
		else
		{
			if (!timerIsActive)
			{
				return;
			}
			// An already-touched container skips the rest of the countdown. The 10 Looting
			// experience is only given when the timer expired on an untouched container that is
			// neither player storage nor a backpack.
			if (te.bWasTouched || timer <= 0f)
			{
				if (!te.bWasTouched && !te.bPlayerStorage && !te.bPlayerBackpack)
				{
					EntityPlayer localPlayer = GameManager.Instance.World.GetLocalPlayer();
					Skill skillByName = localPlayer.Skills.GetSkillByName("Looting");
					if (skillByName != null)
					{
						skillByName.AddExperience(10);
					}
				}
				timer = 0f;
				OpenContainer();
			}
			else
			{
				if (timerElement != null)
				{
					// Fraction of the time still left. For example, maxTime 2 and timer 0.5 give
					// 0.25.
					float percent = timer / maxTime;
					timerElement.UpdateTimer(timer, percent);
				}
				// This uses UnityEngine.Time.deltaTime, not the _dt argument.
				timer -= UnityEngine.Time.deltaTime;
			}
		}
	}

	public override void OnOpen()
	{
		hasClosed = false;
		if (GameManager.Instance.windowManager.IsWindowOpen("yourclaims"))
		{
			GameManager.Instance.windowManager.Close("yourclaims");
		}
		lootWindow.ViewComponent.UiTransform.gameObject.SetActive(value: false);
		EntityPlayer localPlayer = GameManager.Instance.World.GetLocalPlayer();
		// For example, an open time of 1 second while crouching gives 1.5 seconds before the skill
		// modifier is applied.
		timer = (localPlayer.IsCrouching ? (te.GetOpenTime() * 1.5f) : te.GetOpenTime());
		localPlayer.Skills.ModifyValue(Skill.Effects.LootTime, ref timer, null);
		// Stored after the skill modifier, so the bar's fraction starts at 1.
		maxTime = timer;
		if (nonPagingHeader != null)
		{
			nonPagingHeader.SetHeader("lastOpened");
		}
		GameManager.Instance.windowManager.Open("timer", false, false, true);
		timerElement = (XUiC_Timer)XUi.Instance.GetChildByType<XUiC_Timer>();
		timerIsActive = true;
		if (LootContainer.lootList[te.lootListIndex] != null && LootContainer.lootList[te.lootListIndex].soundOpen != null)
		{
			Manager.BroadcastPlay(LootContainer.lootList[te.lootListIndex].soundOpen);
		}
	}

	public override void OnClose()
	{
		base.OnClose();
		if (timerIsActive)
		{
			GameManager.Instance.windowManager.Close("timer");
		}
		// Closing early on an untouched container, without an attack interruption, resets bTouched
		// to false.
		if (timer > 0f && !hasClosed && !te.bWasTouched)
		{
			te.bTouched = false;
		}
		te.SetModified();
		lootWindow.CloseContainer();
		lootWindow.ViewComponent.IsVisible = false;
		timerIsActive = false;
	}
}
