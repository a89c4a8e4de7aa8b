// Stand-in for the NGUI kit (small working replacement, no drawing): widgets keep their values,
// the grid lays out its tiles, AddChild makes live copies and Localization reads the game's table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;

	public float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 20;
	public int spacingX;
	public int spacingY;
}

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

/// <summary>Lays the active children out in rows of maxPerLine, sorted by name.</summary>
public class UIGrid : MonoBehaviour
{
	public int maxPerLine = 4;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	public void Reposition()
	{
		var tiles = transform.children.Where(t => t.gameObject.activeSelf).OrderBy(t => t.name, StringComparer.Ordinal).ToArray();
		for (int i = 0; i < tiles.Length; i++)
			tiles[i].localPosition = new Vector3(i % maxPerLine * cellWidth, -(i / maxPerLine) * cellHeight, 0);
	}

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}
}

public class UIScrollView : MonoBehaviour
{
	public void UpdatePosition() { }
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = "";
}

/// <summary>Drives the alpha of the widget beside it.</summary>
public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;

	void Update()
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = alpha;
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Engine.Clone(prefab, parent.transform);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}
}

public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public bool Execute()
	{
		MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m == null) return false;
		m.Invoke(target, null);
		return true;
	}
}

/// <summary>Reads Resources/Localization.txt beside the game: a KEY,Language,... table. language
/// selects a column by name; an unknown one keeps the current column.</summary>
public static class Localization
{
	static string[] languages;
	static Dictionary<string, string[]> table;
	static int column;

	static void Load()
	{
		if (table != null) return;
		string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt"));
		languages = lines[0].Split(',').Skip(1).ToArray();
		table = new Dictionary<string, string[]>();
		foreach (string line in lines.Skip(1).Where(l => l.Contains(',')))
		{
			string[] cells = line.Split(',');
			table[cells[0]] = cells.Skip(1).ToArray();
		}
	}

	public static string language
	{
		get { Load(); return languages[column]; }
		set
		{
			Load();
			int i = Array.IndexOf(languages, value);
			if (i >= 0) column = i;
		}
	}

	public static string Get(string key)
	{
		Load();
		string[] values;
		return table.TryGetValue(key, out values) && column < values.Length ? values[column] : key;
	}
}
