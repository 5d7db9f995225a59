using System;

// Starts the game on the Menu scene, then for each word presses that button and runs one second of
// frames, printing what the active scene shows after each.
Scenes.Open("Menu");
Scenes.Run(1);
Console.WriteLine(Scenes.Shown());
foreach (var word in args) {
    Scenes.Press(word);
    Scenes.Run(1);
    Console.WriteLine("[" + word + "] " + Scenes.Shown());
}
