/*
 * Registers the scenes, keeps PlayerPrefs in a text file beside the program, then runs the scene
 * named by the first argument (Game if none) on commands read from standard input.
 */
using System;
using System.IO;
using UnityEngine;

Scenes.Register();
PlayerPrefs.path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
Host.Run(args.Length > 0 ? args[0] : "Game", Console.In);
