using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine that builds the example's scenes.</summary>
public abstract class EngineTest
{
	protected EngineTest()
	{
		Engine.Reset();
		Engine.SceneBuilder = Scenes.Build;
		IAP.paidForTests = false;
		Facebook.FB.cancelledForTests = false;
	}

	protected static bool Logged(string text)
	{
		return Engine.Log.Any(line => line.Contains(text));
	}

	protected static void Send(string message)
	{
		GameObject.Find("GAME_CONTROLLER").SendMessage(message);
	}

	/// <summary>Loads a level, sets it up as its scene would, and runs its first frame.</summary>
	protected static Game_Controller Level(string level = "Level01", Action<Game_Controller> setup = null)
	{
		Engine.Load(level);
		Game_Controller game = GameObject.Find("GAME_CONTROLLER").GetComponent<Game_Controller>();
		if (setup != null)
			setup(game);
		Engine.Frame();
		return game;
	}

	/// <summary>Level01 after a click on play, once the intro has rolled out.</summary>
	protected static Game_Controller Started(Action<Game_Controller> setup = null)
	{
		Game_Controller game = Level("Level01", setup);
		Scenes.Click("PlayButton");
		Engine.Run(1.2f);
		return game;
	}

	protected static void Tap(string die)
	{
		Scenes.Tap(die);
		Engine.Frame();
	}

	protected static void Press(KeyCode key)
	{
		Engine.Press(key);
		Engine.Frame();
	}
}
