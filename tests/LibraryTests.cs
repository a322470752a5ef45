/*
 * Tests library helpers and small components on objects built directly rather than through
 * windows. They cover OrIfNullThen, the tick stamped on SNetPackageInfo, DamageBonusData, item
 * activation through a GameObject reference, forwarding of animator IK calls and a panel raised on
 * hover. HostTest still resets the statics first, and the tick test relies on that for its fresh
 * GameTimer.
 */
using System.Collections.Generic;
using UnityEngine;
using XMLData;
using XMLData.Item;
using Xunit;

public class LibraryTests : HostTest {
	[Fact]
	public void OrIfNullThen_GivesTheDefaultOnlyForNull() {
		GameObject fallback = new GameObject("fallback");
		GameObject given = new GameObject("given");
		Assert.Same(fallback, ((GameObject)null).OrIfNullThen(fallback));
		Assert.Same(given, given.OrIfNullThen(fallback));
		// After Destroy, UnityEngine.Object's == operator treats given as null, yet OrIfNullThen
		// is expected to return it. So the helper tests the plain reference, not destroyed-object
		// equality.
		UnityEngine.Object.Destroy(given);
		Assert.Same(given, given.OrIfNullThen(fallback));
	}

	[Fact]
	public void SNetPackageInfo_RecordsTheTickItWasBuiltAt() {
		GameTimer.Instance.ticks = 100;
		SNetPackageInfo first = new SNetPackageInfo((NetPackageType)3, 512);
		GameTimer.Instance.ticks = 250;
		SNetPackageInfo second = new SNetPackageInfo((NetPackageType)4, 64);
		Assert.Equal((100UL, (NetPackageType)3, 512), (first.tick, first.id, first.size));
		Assert.Equal(250UL, second.tick);
	}

	[Fact]
	public void DamageBonusData_KeepsWhatIsSet() {
		DamageBonusData bonus = new DamageBonusData { Head = new DataItem<float>(2.5f), Wood = new DataItem<float>(0.5f) };
		Assert.Equal(2.5f, bonus.Head.Value);
		Assert.Equal(0.5f, bonus.Wood.Value);
		Assert.Null(bonus.Metal);
		Assert.Empty(bonus.GetDisplayValues());
	}
}

public class ComponentTests : HostTest {
	class Avatar : IOnAnimatorIKCallback {
		public List<int> Layers = new List<int>();

		public void OnAnimatorIK(int _layerIndex) => Layers.Add(_layerIndex);
	}

	[Fact]
	public void ActivateItem_ShowsAndHidesTheTarget() {
		GameObject target = new GameObject("torch");
		OnActivateItemGameObjectReference activator = new GameObject("holder").AddComponent<OnActivateItemGameObjectReference>();
		activator.ActivateGameObjectTransform = target.transform;
		activator.ActivateItem(false);
		Assert.False(target.activeSelf);
		Assert.False(activator.IsActivated());
		activator.ActivateItem(true);
		Assert.True(target.activeSelf);
		Assert.True(activator.IsActivated());
	}

	[Fact]
	public void ActivateItem_DoesNothingWithoutALiveTarget() {
		OnActivateItemGameObjectReference activator = new GameObject("holder").AddComponent<OnActivateItemGameObjectReference>();
		activator.ActivateItem(true);
		Assert.False(activator.IsActivated());
		GameObject target = new GameObject("torch");
		activator.ActivateGameObjectTransform = target.transform;
		// Destroying the GameObject also makes its Transform compare equal to null, because a
		// component counts as destroyed once its gameObject does. SetActive(false) comes first, so
		// activeSelf staying false shows that ActivateItem(true) left the destroyed target alone.
		UnityEngine.Object.Destroy(target);
		target.SetActive(false);
		activator.ActivateItem(true);
		Assert.False(target.activeSelf);
		Assert.False(activator.IsActivated());
	}

	[Fact]
	public void AnimatorIK_ForwardsEachLayerToTheCallback() {
		GameObject body = new GameObject("body");
		OnAnimatorIKForwardCall forward = body.AddComponent<OnAnimatorIKForwardCall>();
		// Sent before any Callback is set, so it must pass without an exception and record
		// nothing; the later assert expects only layers 0 and 1.
		body.SendMessage("OnAnimatorIK", 0);
		Avatar avatar = new Avatar();
		forward.Callback = avatar;
		body.SendMessage("OnAnimatorIK", 0);
		body.SendMessage("OnAnimatorIK", 1);
		Assert.Equal(new[] { 0, 1 }, avatar.Layers);
	}

	[Fact]
	public void Hover_RaisesAndDropsThePanel() {
		GameObject panelObject = new GameObject("panel");
		UIPanel panel = panelObject.AddComponent<UIPanel>();
		panelObject.AddComponent<OnHoverMovePanel>();
		panelObject.SendMessage("OnHover", true);
		Assert.Equal(1, panel.depth);
		panelObject.SendMessage("OnHover", false);
		Assert.Equal(0, panel.depth);
	}
}
