using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is one per process, as on a phone: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The host on a fresh engine, fed commands as a user types them.</summary>
public class Session
{
	/// <summary>A run past the acorn bank and the countdown, with the bank's 20 free acorns.</summary>
	public static readonly string[] RunStarted = { "level Game", "frames 2", "click 1650 843", "touch 5 5" };
	/// <summary>The tutorial after its five chained welcome prompts and "Ok, ready?".</summary>
	public static readonly string[] TutorialStarted = { "level Tutorial", "frames 31", "click 100 1000", "click 100 1000", "click 100 1000", "click 100 1000", "click 100 1000", "click 100 1000" };

	private readonly StringWriter output = new StringWriter();
	private readonly Host host;

	public Session(params string[] commands)
	{
		host = new Host(output);
		Run(commands);
	}

	public Session Run(params string[] commands)
	{
		foreach (string command in commands)
			host.Execute(command);
		return this;
	}

	public string Output { get { return output.ToString(); } }
	public string Level { get { return Application.loadedLevelName; } }

	/// <summary>The newest object of that name in the level, or null.</summary>
	public static GameObject Object(string name)
	{
		return Engine.objects.LastOrDefault(g => g.name == name);
	}

	public static T Get<T>(string name) where T : Component
	{
		return Object(name).GetComponent<T>();
	}

	public static string Text(string name)
	{
		return Get<GUIText>(name).text;
	}

	public static GameManager Manager { get { return Get<GameManager>("Game Manager"); } }
	public static TutorialManager Tutorial { get { return Get<TutorialManager>("Game Manager"); } }
}
