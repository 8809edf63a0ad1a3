// Plays the engine's part: dotnet run --project example -- VERSION PLATFORM SERVER_URL GAME_ID [test]
using System;
using UnityEngine;

Application.version = args[0];
Application.platform = Enum.Parse<RuntimePlatform>(args[1]);
FirstScene scene = new FirstScene(args[2], args[3], args.Length > 4 && args[4] == "test");
scene.Play();
Console.WriteLine(scene.VersionText.text);
