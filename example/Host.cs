using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

/// <summary>
/// The host's part, which the engine plays in the game: it builds a level's scene as the level's
/// scene holds it, registers the prefabs, feeds the scene touches and engine messages, and prints
/// what changed on screen after each command.
/// </summary>
public class Host
{
	/// <summary>
	/// The screen's menus, each with the fields of GameplayGUI that it holds. All but the material
	/// menu start hidden.
	/// </summary>
	static readonly string[] menus =
	{
		"materialMenu mat1BS mat2BS mat3BS",
		"pauseMenu resumeBS backToMenuBS backToLevels restartLevel rateButton_v1 rateButton_v2 moreGamesRight hintBestTypePause hintInfoPauseBS",
		"hintMenu hintAll hintUse hintGet25 hintFree oldHint hintCancel hintCoins",
		"hintMenu2 hintAll2 hintUse2 hintGet252 hintFree2 hintCancel2 hintCoins2",
		"clearMenu clearYes clearCancel",
		"hintTypeMenu hintOptimalType hintBestType hintTypeCancel hintInfoBS hintInfo2BS",
		"hintInfoMenu hintInfoCancelBS infoText",
		"hintErrorBox hintErrorCancel hintErrorHint",
		"videoErrorPopup videoErrorCancel",
		"noCoinsPopup Buy25 noCoinsPopupCancel",
		"hintType2Menu hintBuildBS hintGhostBS",
		"qualitySetPopup qualityCancelButton",
		"matNovAv matNovAvCancel",
		"newMaterialPopup newMaterialOK",
		"newWorldPopup newWorldOK",
		"ThreeStarsSolution ThreeStarsSolutionCancel ThreeStarsSolutionYes",
		"IconsLeft iconsContainerControllerLeft",
		"IconsRight iconsContainerControllerRight",
	};

	/// <summary>
	/// Fields whose object has the name that the screen looks it up by
	/// </summary>
	static readonly Dictionary<string, string> objectNames = new Dictionary<string, string> { { "hintBestTypePause", "best hint" }, { "matNovAvCancel", "cancel" } };

	/// <summary>
	/// Child objects that the scripts look up by name, under the field that the path starts at
	/// </summary>
	static readonly string[] childPaths =
	{
		"hintBS/ver1/label", "hintBS/ver2/Icon", "hintBS/ver2/Extreme",
		"hintBestTypePause/ver1/Sprite", "hintBestTypePause/ver1/label", "hintBestTypePause/ver2/Sprite",
		"hintMenu/Icon_v1", "hintMenu/Icon_v2", "hintMenu2/Icon_v1", "hintMenu2/Icon_v2",
		"rateButton_v2/Label",
		"mat1BS/On", "mat1BS/Off/Sprite", "mat2BS/On", "mat2BS/Off/Sprite", "mat3BS/On", "mat3BS/Off/Sprite",
		"modeBS/BuildMode", "modeBS/DestroMode", "runTestBS/Run", "runTestBS/BackToEdit",
		"gridBS/GridOn", "gridBS/GridOff", "stressBS/StressOn", "stressBS/StressOff",
		"matNovAv/Background", "matNovAv/MenuBackground", "matNovAv/label", "matNovAvCancel/SpriteObject",
		"matNovAv/Mat2/Off/Sprite", "matNovAv/Mat3/Off/Sprite",
		"ThreeStarsSolution/Background", "ThreeStarsSolution/MenuBackground",
		"ThreeStarsSolutionYes/SpriteObject", "ThreeStarsSolutionCancel/SpriteObject",
		"iconsContainerControllerLeft/Icon", "iconsContainerControllerRight/Icon",
	};

	TextWriter output;
	Dictionary<GameObject, string> shown = new Dictionary<GameObject, string>();
	int levelsShown;

	public Host(TextWriter output)
	{
		this.output = output;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		PlayerLoop.sceneBuilder = BuildScene;
	}

	/// <summary>
	/// Builds the named scene: a level's gameplay scene, or the menu, which is not part of this project.
	/// </summary>
	static void BuildScene(string level)
	{
		RegisterPrefabs();
		if (!LevelNameHelper.levels.ContainsKey(level))
		{
			Debug.Log(level + " scene: quitToLevels " + EndGameGUI.quitToLevels + ", playedLevel " + EndGameGUI.playedLevel);
			return;
		}

		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.transform.position = new Vector3(0, 0, -10);
		Camera.mainCamera = mainCamera.AddComponent<Camera>();
		// a pixel is 2 cm of the level
		Camera.mainCamera.orthographicSize = Screen.height / 100f;

		GameplayGUI gui = new GameObject("GameplayGUI").AddComponent<GameplayGUI>();
		Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
		foreach (FieldInfo field in typeof(GameplayGUI).GetFields())
		{
			Type type = field.FieldType;
			if (field.Name == "hintHelper" || (type != typeof(GameObject) && !type.IsSubclassOf(typeof(Component))))
			{
				continue;
			}
			string name;
			GameObject go = new GameObject(objectNames.TryGetValue(field.Name, out name) ? name : field.Name);
			objects[field.Name] = go;
			field.SetValue(gui, type == typeof(GameObject) ? (object)go : go.AddComponent(type));
			if (type == typeof(ButtonScript))
			{
				go.AddComponent<Collider>();
			}
		}
		foreach (string menu in menus)
		{
			string[] names = menu.Split(' ');
			if (!objects.ContainsKey(names[0]))
			{
				objects[names[0]] = new GameObject(names[0]);
			}
			objects[names[0]].SetActive(names[0] == "materialMenu");
			for (int i = 1; i < names.Length; i++)
			{
				objects[names[i]].transform.parent = objects[names[0]].transform;
			}
		}
		foreach (string path in childPaths)
		{
			int split = path.IndexOf('/');
			Child(objects[path.Substring(0, split)].transform, path.Substring(split + 1));
		}
		objects["costLabel"].AddComponent<exSpriteFont>();
		objects["myGridGO"].AddComponent<Renderer>();
		objects["hintBS"].AddComponent<HintHelper>();
		// a GUI unit is a pixel
		gui.guiCamera.orthographicSize = Screen.height / 2f;
		gui.engineUserInteraction.gameplayGUI = gui;
		gui.engineUserInteraction.gameObject.AddComponent<UnderConstructionSpritesManager>();

		GameObject finish = new GameObject("Finish");
		finish.AddComponent<Collider>();
		finish.AddComponent<ProgressController>().gameplayGUI = gui;
		GameObject failCollider = new GameObject("FailCollider");
		failCollider.AddComponent<Collider>();
		failCollider.AddComponent<FailColliderScript>();
		if (level == "Level1")
		{
			new GameObject("Tutorial").AddComponent<Tutorial>();
		}
	}

	/// <summary>
	/// The prefabs that the screen loads: blank placeholders but for the components the scripts use
	/// </summary>
	static void RegisterPrefabs()
	{
		GameObject endScreen = new GameObject("EndScreen");
		endScreen.AddComponent<EndGameGUI>();
		foreach (string path in new string[] { "Star1", "Star2", "Star3", "Failed", "IconsLeft/Icon", "IconsRight/Icon" })
		{
			Child(endScreen.transform, path);
		}
		endScreen.transform.FindChild("IconsLeft").gameObject.AddComponent<IconsContainerController>();
		endScreen.transform.FindChild("IconsRight").gameObject.AddComponent<IconsContainerController>();
		Resources.Register(endScreen);

		GameObject helpTexts = new GameObject("HelpTexts");
		foreach (FieldInfo field in typeof(HelpTexts).GetFields())
		{
			if (field.FieldType == typeof(GameObject))
			{
				Child(helpTexts.transform, field.Name);
			}
		}
		helpTexts.AddComponent<HelpTexts>();
		Resources.Register(helpTexts);

		Resources.Register(new GameObject("Music"));
	}

	/// <summary>
	/// The child at the path, made where missing; a label gets an exSpriteFont, a sprite or an Off
	/// face an exSprite.
	/// </summary>
	static Transform Child(Transform parent, string path)
	{
		foreach (string name in path.Split('/'))
		{
			Transform child = parent.FindChild(name);
			if (child == null)
			{
				child = new GameObject(name).transform;
				child.parent = parent;
				if (name.ToLower() == "label")
				{
					child.gameObject.AddComponent<exSpriteFont>();
				}
				else if (name == "Off" || name.StartsWith("Sprite"))
				{
					child.gameObject.AddComponent<exSprite>();
				}
			}
			parent = child;
		}
		return parent;
	}

	/// <summary>
	/// Runs a command line, then prints what changed on screen.
	/// </summary>
	public void Run(string line)
	{
		string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		output.WriteLine("> " + line);
		try
		{
			switch (words[0])
			{
				case "tap":
					Tap(string.Join(" ", words, 1, words.Length - 1));
					break;
				case "drag":
					Drag(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3]), float.Parse(words[4]));
					break;
				case "send":
					Send(string.Join(" ", words, 1, words.Length - 2), words[words.Length - 1]);
					break;
				case "wait":
					Wait(float.Parse(words[1]));
					break;
				case "level":
					Application.LoadLevel(words[1]);
					PlayerLoop.Frame();
					break;
				default:
					throw new FormatException();
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			output.WriteLine("commands: tap NAME | drag X1 Y1 X2 Y2 | send NAME MESSAGE | wait SECONDS | level NAME");
			return;
		}
		if (PlayerLoop.levelsLoaded != levelsShown)
		{
			// what a level sets up just after it opens, such as the new material popup
			Wait(0.2f);
		}
		Print();
	}

	/// <summary>
	/// A touch on a button: the object of that name, or of that field of the screen
	/// </summary>
	void Tap(string name)
	{
		GameObject target = GameObject.Find(name);
		GameObject screen = GameObject.Find("GameplayGUI");
		FieldInfo field = typeof(GameplayGUI).GetField(name);
		Component button = screen != null && field != null ? field.GetValue(screen.GetComponent<GameplayGUI>()) as Component : null;
		if (target == null && button != null)
		{
			target = button.gameObject;
		}
		if (target == null || !target.activeInHierarchy || target.collider == null || !target.collider.enabled)
		{
			output.WriteLine(name + " is not on screen to be touched");
			return;
		}
		target.SendMessage("OnMouseDown");
		PlayerLoop.Frame();
		target.SendMessage("OnMouseUpAsButton");
		PlayerLoop.Frame();
	}

	/// <summary>
	/// A touch moved across the screen, in pixels from the bottom left corner, over a few frames
	/// </summary>
	void Drag(float x1, float y1, float x2, float y2)
	{
		const int steps = 4;
		for (int step = 0; step <= steps; step++)
		{
			Input.SetMouse(new Vector3(x1 + (x2 - x1) * step / steps, y1 + (y2 - y1) * step / steps, 0), true);
			PlayerLoop.Frame();
			Print();
		}
		Input.SetMouse(new Vector3(x2, y2, 0), false);
		// the release, and a frame for what the scripts updated before it to catch up
		PlayerLoop.Frame();
		PlayerLoop.Frame();
	}

	void Send(string name, string message)
	{
		GameObject target = GameObject.Find(name);
		if (target == null)
		{
			output.WriteLine(name + " is not in the scene, or hidden");
			return;
		}
		target.SendMessage(message);
		PlayerLoop.Frame();
	}

	void Wait(float seconds)
	{
		for (float waited = 0; waited < seconds - 0.001f; waited += Time.deltaTime)
		{
			PlayerLoop.Frame();
		}
	}

	void Print()
	{
		if (PlayerLoop.levelsLoaded != levelsShown)
		{
			levelsShown = PlayerLoop.levelsLoaded;
			shown.Clear();
			output.WriteLine("scene " + Application.loadedLevelName);
		}
		Dictionary<GameObject, string> now = new Dictionary<GameObject, string>();
		foreach (GameObject go in PlayerLoop.Objects())
		{
			if (go.activeInHierarchy)
			{
				now[go] = Describe(go);
			}
		}
		foreach (KeyValuePair<GameObject, string> item in now)
		{
			string before;
			if (!shown.TryGetValue(item.Key, out before))
			{
				output.WriteLine("+ " + item.Value);
			}
			else if (before != item.Value)
			{
				output.WriteLine("~ " + item.Value);
			}
		}
		foreach (KeyValuePair<GameObject, string> item in shown)
		{
			if (!now.ContainsKey(item.Key))
			{
				output.WriteLine("- " + item.Value);
			}
		}
		shown = now;
	}

	/// <summary>
	/// The object's path, then what it shows: label text, tint, grid alpha, a disabled collider,
	/// scale and a camera's position
	/// </summary>
	static string Describe(GameObject go)
	{
		string text = go.name;
		for (Transform parent = go.transform.parent; parent != null; parent = parent.parent)
		{
			text = parent.name + "/" + text;
		}
		exSpriteFont font = go.GetComponent<exSpriteFont>();
		if (font != null)
		{
			text += " \"" + font.text.Replace("\n", "\\n") + "\"" + Tint(font.botColor);
		}
		exSprite sprite = go.GetComponent<exSprite>();
		if (sprite != null)
		{
			text += Tint(sprite.color);
		}
		if (go.renderer != null)
		{
			text += " alpha " + Math.Round(go.renderer.materials[0].color.a, 2);
		}
		if (go.collider != null && !go.collider.enabled)
		{
			text += " untouchable";
		}
		if (go.transform.localScale.x != 1)
		{
			text += " scale " + Math.Round(go.transform.localScale.x, 2);
		}
		if (go.GetComponent<Camera>() != null)
		{
			text += " at " + go.transform.position;
		}
		return text;
	}

	static string Tint(Color color)
	{
		return color.r == 1 && color.g == 1 && color.b == 1 ? "" : " tint " + color.r + " " + color.g + " " + color.b;
	}
}
