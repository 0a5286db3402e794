using System;
using UnityEngine;

// The start: the intro loads Level01, where the player presses play, pops the white die and the red
// die falls off the table. Prints the level's result.
Engine.SceneBuilder = Scenes.Build;
Engine.Load("Intro");
Engine.Run(2.5f);
Scenes.Click("PlayButton");
Engine.Run(1.5f);
Scenes.Tap("White_Game_Piece(Clone)");
Engine.Frame();
Scenes.Fall("Red_Game_Piece(Clone)");
Engine.Run(3);

Game_Controller game = GameObject.Find("GAME_CONTROLLER").GetComponent<Game_Controller>();
Console.WriteLine();
Console.WriteLine(Application.loadedLevelName + (game.levelWon ? " won" : " not won") + ": score " + game.playerScore
	+ ", best score " + PlayerPrefs.GetInt("PlayerHighScore_" + Application.loadedLevelName)
	+ ", MaxLevelReached " + PlayerPrefs.GetInt("MaxLevelReached"));
return game.levelWon ? 0 : 1;
