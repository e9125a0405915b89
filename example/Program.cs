// The host's part, what Unity would do: makes the scene's object with StartUp and runs frames of
// 1/60 s of game time. Reads commands from standard input, one a line, each followed by one frame:
// click PATH, type PATH TEXT, key NAME, wait SECONDS, show. Ends at the end of input or on quit.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
	const float FRAME_TIME = 1f / 60;

	static void Main()
	{
		new GameObject("StartUp").AddComponent<StartUp>();
		string line;
		while (!Host.HasQuit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 3);
			int frames = 1;
			switch (words[0])
			{
				case "click":
					Click(words[1]);
					break;
				case "type":
					Find(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : string.Empty;
					break;
				case "key":
					Host.SetKeyUp(Enum.Parse<KeyCode>(words[1]));
					break;
				case "wait":
					frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FRAME_TIME);
					break;
				case "show":
					foreach (GameObject root in Host.Roots)
						Show(root, root.name);
					break;
			}
			for (int i = 0; i < frames && !Host.HasQuit; i++)
				Host.RunFrame(FRAME_TIME);
		}
	}

	static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		foreach (GameObject root in Host.Roots)
		{
			Transform current = root.name == names[0] ? root.transform : null;
			for (int i = 1; i < names.Length && current != null; i++)
			{
				Transform parent = current;
				current = null;
				for (int c = 0; c < parent.childCount && current == null; c++)
				{
					if (parent.GetChild(c).gameObject.name == names[i])
						current = parent.GetChild(c);
				}
			}
			if (current != null)
				return current.gameObject;
		}
		return null;
	}

	// A pointer click reaches only what is on screen.
	static void Click(string path)
	{
		GameObject go = Find(path);
		if (go == null || !go.activeInHierarchy)
		{
			Console.WriteLine("not on screen: " + path);
			return;
		}
		foreach (IPointerClickHandler handler in go.GetComponents<IPointerClickHandler>())
			handler.OnPointerClick(new PointerEventData());
	}

	// The stand-in's screen: active input fields, and active texts that are not empty or clear.
	static void Show(GameObject go, string path)
	{
		if (!go.activeInHierarchy)
			return;
		InputField input = go.GetComponents<InputField>().Length > 0 ? go.GetComponents<InputField>()[0] : null;
		Text text = go.GetComponents<Text>().Length > 0 ? go.GetComponents<Text>()[0] : null;
		if (input != null)
			Console.WriteLine(path + ": " + input.text);
		if (text != null && text.text != string.Empty && text.color.a > 0)
			Console.WriteLine(path + ": " + text.text);
		for (int i = 0; i < go.transform.childCount; i++)
		{
			GameObject child = go.transform.GetChild(i).gameObject;
			Show(child, path + "/" + child.name);
		}
	}
}
