// Stand-in for NGUI, the UI toolkit the game draws its windows with: the widgets the scripts name.
using UnityEngine;

public class UIPanel : MonoBehaviour {
	public int depth;
}

public class UISprite : MonoBehaviour {
}

public class UILabel : MonoBehaviour {
}
