using System;
using System.IO;

/// <summary>
/// The start: builds the app's scene (or, given "basics" or "sequences", a DOTween example scene),
/// runs its first frames and prints the screen, then runs one command a line from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Player player = new Player(args.Length > 0 ? args[0] : "app", Path.Combine(AppContext.BaseDirectory, "data"));
        player.Frames(Player.SettleTime);
        Console.Write(player.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(player.Run(line));
        }
    }
}
