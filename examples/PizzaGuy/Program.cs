// The host's part that Unity plays: the title scene first, then a line of typed input at a time.
using System;

Scenes.Start("Title");
Console.WriteLine(Scenes.Describe());
// Stops at the end of input or once a frame has asked to quit.
for (string line; !Scenes.quit && (line = Console.ReadLine()) != null;)
{
    Console.WriteLine(!Scenes.Play(line) ? $"can't read \"{line}\", skipped" : Scenes.quit ? "quit" : Scenes.Describe());
}
