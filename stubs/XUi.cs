// Stand-in for the game's XUi window system: controllers, views, window groups, bindings, the window manager and the host's start and frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public delegate void XUiEvent_OnPressEventHandler(XUiController _sender, OnPressEventArgs _e);
public delegate void XUiEvent_SelectedSlotChanged(int _index);
public delegate void XUiEvent_SelectedLayerChanged(int _index);
public delegate void XUiEvent_SelectedIndexChanged(int _index);
public delegate void XUiEvent_SelectedColorChanged(Color _color);
public delegate void XUiEvent_BackpackItemsChanged();
public delegate void XUiEvent_CurrencyChanged();

public class OnPressEventArgs : EventArgs {
}

public class OnCountChangedEventArgs : EventArgs {
}

public class BindingItem {
	public string FieldName;
}

public class XUiView {
	public string ID;
	public bool IsVisible;
	public Transform UiTransform = new GameObject("view").transform;
}

public class XUiV_Label : XUiView {
	public string Text;
	public BindingItem Binding;
}

public class XUiV_Texture : XUiView {
	public Vector2i Size;
}

public class XUiWindowGroup {
	public string ID;
	public bool UseStackPanelAlignment;
	public XUiController Controller;
}

public class XUiController {
	public XUiController Parent;
	public List<XUiController> Children = new List<XUiController>();
	public XUiView ViewComponent;
	public XUiWindowGroup WindowGroup;
	public bool IsDirty;

	public event XUiEvent_OnPressEventHandler OnPress;

	public XUiWindowGroup windowGroup => WindowGroup;

	// The host raises this when the player clicks the controller's view.
	public void Press() => OnPress?.Invoke(this, new OnPressEventArgs());

	public virtual void Init() {
		foreach (XUiController child in Children) child.Init();
	}

	public virtual void OnOpen() {
		ViewComponent.IsVisible = true;
		foreach (XUiController child in Children) child.OnOpen();
		IsDirty = true;
		RefreshBindings(false);
	}

	public virtual void OnClose() {
		ViewComponent.IsVisible = false;
		foreach (XUiController child in Children) child.OnClose();
	}

	public virtual void Update(float _dt) {
		foreach (XUiController child in Children) child.Update(_dt);
	}

	public virtual bool GetBindingValue(ref string value, BindingItem binding) => false;

	public virtual bool OpenBackpackOnOpen() => false;

	IEnumerable<XUiController> Below() => Children.SelectMany(child => child.Below().Prepend(child));

	public XUiController GetChildByType<T>() => Below().FirstOrDefault(c => c is T);

	public XUiController[] GetChildrenByType<T>() => Below().Where(c => c is T).ToArray();

	public XUiController GetChildById(string _id) => Below().FirstOrDefault(c => c.ViewComponent.ID == _id);

	// Labels of this controller, which the host reads to see what it shows: below it, but not below a child that has a controller class of its own.
	public IEnumerable<XUiV_Label> OwnLabels() => Children.Where(c => c.GetType() == typeof(XUiController)).SelectMany(c => c.OwnLabels().Prepend(c.ViewComponent as XUiV_Label)).Where(l => l != null);

	public void RefreshBindings(bool _forceAll = false) {
		foreach (XUiV_Label label in OwnLabels().Where(l => l.Binding != null)) {
			string value = null;
			for (XUiController c = this; c != null; c = c.Parent) {
				if (c.GetBindingValue(ref value, label.Binding)) {
					label.Text = value;
					break;
				}
			}
		}
	}
}

public class GUIWindow {
}

public class GUIWindowManager {
	readonly List<string> open = new List<string>();

	public void Open(string _windowName, bool _bModal, bool _bIsNotEscClosable = false, bool _bCloseAllOpenWindows = true) {
		if (open.Contains(_windowName)) return;
		open.Add(_windowName);
		XUi.Instance?.GetWindowGroup(_windowName)?.Controller.OnOpen();
	}

	public void Close(string _windowName) {
		if (open.Remove(_windowName)) XUi.Instance?.GetWindowGroup(_windowName)?.Controller.OnClose();
	}

	public bool IsWindowOpen(string _windowName) => open.Contains(_windowName);

	public bool CloseAllOpenWindows(GUIWindow _windowToLeaveOpen) {
		List<string> closing = open.ToList();
		closing.ForEach(Close);
		return closing.Count > 0;
	}
}

public class XUi {
	public static XUi Instance;
	public List<XUiWindowGroup> WindowGroups = new List<XUiWindowGroup>();
	public XUiM_PlayerInventory PlayerInventory = new XUiM_PlayerInventory();
	public XUiM_AssembleItem AssembleItem = new XUiM_AssembleItem();
	public XUiM_QuestTracker QuestTracker = new XUiM_QuestTracker();

	public static bool IsGameRunning() => GameManager.Instance != null && GameManager.Instance.World != null;

	public XUiWindowGroup GetWindowGroup(string _id) => WindowGroups.Find(g => g.ID == _id);

	public XUiController GetChildByType<T>() => WindowGroups.Select(g => g.Controller is T ? g.Controller : g.Controller.GetChildByType<T>()).FirstOrDefault(c => c != null);

	public void RecenterWindowGroup(XUiWindowGroup _group) {
	}

	// The host's start: reads the window layouts into groups of controllers and views, then inits each group.
	public static XUi Load(string _path = null) {
		Instance = new XUi();
		XDocument layout = XDocument.Load(_path ?? Path.Combine(AppContext.BaseDirectory, "Config", "XUi", "windows.xml"));
		foreach (XElement element in layout.Root.Elements("window_group")) {
			XUiWindowGroup group = new XUiWindowGroup { ID = (string)element.Attribute("name") };
			group.Controller = Build(element, null, group);
			Instance.WindowGroups.Add(group);
		}
		Instance.WindowGroups.ForEach(g => g.Controller.Init());
		return Instance;
	}

	static XUiController Build(XElement _element, XUiController _parent, XUiWindowGroup _group) {
		string className = (string)_element.Attribute("controller");
		XUiController controller = className == null ? new XUiController() : (XUiController)Activator.CreateInstance(typeof(XUi).Assembly.GetType(className, true));
		string text = (string)_element.Attribute("text");
		switch (_element.Name.LocalName) {
		case "label":
			bool bound = text != null && text.StartsWith("{") && text.EndsWith("}");
			controller.ViewComponent = new XUiV_Label { Text = text, Binding = bound ? new BindingItem { FieldName = text.Trim('{', '}') } : null };
			break;
		case "texture":
			controller.ViewComponent = new XUiV_Texture();
			break;
		default:
			controller.ViewComponent = new XUiView();
			break;
		}
		controller.ViewComponent.ID = (string)_element.Attribute("name");
		controller.Parent = _parent;
		controller.WindowGroup = _group;
		foreach (XElement child in _element.Elements()) controller.Children.Add(Build(child, controller, _group));
		return controller;
	}

	// The host's frame: advances the clock and updates each open window group.
	public void Update(float _dt) {
		Time.deltaTime = _dt;
		Time.time += _dt;
		foreach (XUiWindowGroup group in WindowGroups.ToList()) {
			if (GameManager.Instance.windowManager.IsWindowOpen(group.ID)) group.Controller.Update(_dt);
		}
	}
}
