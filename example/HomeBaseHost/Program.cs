using System;
using HomeBaseHost;

// The host's part of the engine: builds the home base scene, starts a new game, enters the home
// base, then runs one typed command a line from standard input and prints the screen after each.
HomeBaseScene scene = HomeBaseScene.Start();
Console.WriteLine(HomeBaseScene.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine($"> {line}");
    if (!scene.Run(line))
    {
        break;
    }
    Console.WriteLine(HomeBaseScene.Screen());
}
