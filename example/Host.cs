// The host's part: the phone's input, typed as commands, and what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	static readonly string[] takeovers = { "featured", "moreapps", "rateus", "customersupport", "privacypolicy", "offers", "rewardByAd" };

	/// <summary>Registers the scenes, offers each takeover once at a time and loads Splash.</summary>
	public static void Launch()
	{
		Scenes.Register();
		foreach (string t in takeovers) Muneris.Takeover.Takeovers.Offer(t, 1);
		Application.LoadLevel("Splash");
	}

	/// <summary>Runs one command, then one frame.</summary>
	public static void Do(string line)
	{
		int hash = line.IndexOf('#');
		if (hash >= 0) line = line.Substring(0, hash);
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		Console.WriteLine("> " + string.Join(" ", w));
		switch (w[0])
		{
			case "wait": Engine.RunSeconds(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
			case "click": Click(w); break;
			case "tap": Tap(w[1]); break;
			case "swipe": Swipe(w[1]); break;
			case "shake":
				Input.SetAcceleration(new Vector3(0, 0, -3));
				Engine.RunFrame();
				Input.SetAcceleration(new Vector3(0, 0, -1));
				break;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
			case "focus":
				foreach (GameObject go in Engine.Objects().ToArray()) go.SendMessage("OnApplicationFocus", w[1] == "on");
				break;
			case "network": Application.SetInternetReachable(w[1] == "on"); break;
			case "look": Look(); break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
		if (!Engine.QuitRequested) Engine.RunFrame();
	}

	static T[] OnScreen<T>() where T : Component
	{
		return Engine.Objects().Where(InView).Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();
	}

	/// <summary>Active, not a widget at alpha 0, and not in a panel moved out of view: one
	/// anchored a screen or more away, as the closed settings are, or the part of the slide
	/// panel, anchored to the right edge, that its offset leaves past that edge.</summary>
	static bool InView(GameObject g)
	{
		UIWidget w = g.GetComponent<UIWidget>();
		if (!g.activeInHierarchy || (w != null && w.alpha == 0)) return false;
		for (Transform child = g.transform, t = child; t != null; child = t, t = t.parent)
		{
			UIAnchor a = t.GetComponent<UIAnchor>();
			if (a == null) continue;
			if (Math.Abs(a.relativeOffset.x) >= 1 || Math.Abs(a.relativeOffset.y) >= 1) return false;
			if (t.name == "HomeSlidePanel" && a.relativeOffset.x + child.localPosition.x / Screen.width >= 0) return false;
		}
		return true;
	}

	static void Click(string[] w)
	{
		ButtonType type = (ButtonType)Enum.Parse(typeof(ButtonType), w[1]);
		ButtonAction action = (ButtonAction)Enum.Parse(typeof(ButtonAction), w[2]);
		ButtonScript button = OnScreen<ButtonScript>().FirstOrDefault(b => b.type == type && b.action == action && (w.Length < 4 || b.id == int.Parse(w[3])));
		if (button == null) Console.WriteLine("not on screen: " + w[1] + " " + w[2]);
		else button.SendMessage("OnClick");
	}

	static void Tap(string name)
	{
		GameObject go = Engine.Objects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		if (go == null) Console.WriteLine("not on screen: " + name);
		else go.SendMessage("OnClick");
	}

	/// <summary>One finger moves 200 pixels over three frames and lifts on the fourth.</summary>
	static void Swipe(string direction)
	{
		Vector2 step = direction == "up" ? new Vector2(0, 100) : direction == "down" ? new Vector2(0, -100)
			: direction == "left" ? new Vector2(-100, 0) : new Vector2(100, 0);
		Vector2 at = new Vector2(Screen.width / 2, Screen.height / 2);
		Input.SetTouch(TouchPhase.Began, at);
		for (int i = 0; i < 2; i++)
		{
			Engine.RunFrame();
			at = new Vector2(at.x + step.x, at.y + step.y);
			Input.SetTouch(TouchPhase.Moved, at);
		}
		Engine.RunFrame();
		Input.SetTouch(TouchPhase.Ended, at);
	}

	static void Look()
	{
		GameController game = OnScreen<GameController>().FirstOrDefault();
		Console.WriteLine("state " + (game == null ? "-" : game.currentGameState.ToString()));
		foreach (UILabel l in OnScreen<UILabel>()) Console.WriteLine("label " + l.name + ": " + l.text);
		foreach (UISprite s in OnScreen<UISprite>().Where(s => s.spriteName != "")) Console.WriteLine("sprite " + s.name + ": " + s.spriteName);
		foreach (ButtonScript b in OnScreen<ButtonScript>()) Console.WriteLine("button " + b.name + ": " + b.type + " " + b.action);
	}
}
