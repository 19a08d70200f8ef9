// Stand-in for NGUI, the UI kit, which can't be had here: labels, sprites and buttons that hold
// their values and draw nothing.
using System;
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";

	// As if each character were 10 px wide and each line 20 px tall.
	public Vector2 printedSize {
		get {
			var lines = text.Split ('\n');
			return new Vector2 (lines.Max (l => l.Length) * 10, lines.Length * 20);
		}
	}
}

public class UISprite : MonoBehaviour
{
	public bool isAnchored;
	public Vector4 border;
	public int width;
	public int height;
}

public class UITooltip : MonoBehaviour
{
}

public class UIEventListener : MonoBehaviour
{
	public Action<GameObject> onClick;

	public static UIEventListener Get(GameObject go)
	{
		return go.GetComponent<UIEventListener> () ?? go.AddComponent<UIEventListener> ();
	}
}

public static class UICamera
{
	public static Camera mainCamera;
}
