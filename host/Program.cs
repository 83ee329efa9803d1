// The start: boots the game and plays it from typed lines (see README), printing what the game
// logged and the text screen after each.
using System;
using System.IO;
using Host;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.GetFullPath("savedata");
        string remote = null;
        // Arguments are read as flag and value pairs: "--data d --remote r" sets both folders, an
        // unknown flag skips its value too, and a flag left without a value is ignored.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data")
                data = Path.GetFullPath(args[i + 1]);
            else if (args[i] == "--remote")
                remote = Path.GetFullPath(args[i + 1]);
        }
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        GameHost game = GameHost.Boot(data, remote);
        Show(game);
        string line;
        // The loop ends when the game has asked to quit or standard input is exhausted.
        while (!game.Quitted && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + line.Trim());
            float seconds;
            int nth = 1;
            switch (words[0])
            {
                case "tap":
                    // Everything after "tap" is the target, so names and labels may hold spaces.
                    string target = line.Trim().Substring(3).Trim();
                    int space = target.LastIndexOf(' ');
                    // The whole text is tried first; only if nothing matches is a trailing number
                    // read as which match to tap, so "tap Watch 2" taps an object named "Watch 2"
                    // if one shows, else the second visible "Watch".
                    if (!game.Tap(target) && !(space > 0 && int.TryParse(target.Substring(space + 1), out nth) && game.Tap(target.Substring(0, space), nth)))
                        Console.WriteLine("Nothing to tap: " + target);
                    break;
                case "back":
                    game.Back();
                    break;
                case "wait":
                    // Invariant culture makes "0.5" parse whatever the system locale is; a missing
                    // or bad number waits for nothing, but the screen is still printed.
                    if (words.Length > 1 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                        game.Wait(seconds);
                    break;
                case "focus":
                    game.Focus(words.Length < 2 || words[1] != "off");
                    break;
                case "quit":
                    game.Quit();
                    break;
                case "screen":
                    break;
                // Unknown commands print the help and skip the screen print.
                default:
                    Console.WriteLine("Commands: tap <name or text> [n], back, wait <seconds>, focus off|on, quit, screen");
                    continue;
            }
            Show(game);
        }
        if (!game.Quitted)
            game.Quit();
        foreach (string log in game.NewLog())
            Console.WriteLine("log: " + log);
        return 0;
    }

    private static void Show(GameHost game)
    {
        foreach (string log in game.NewLog())
            Console.WriteLine("log: " + log);
        Console.Write(game.Screen());
    }
}
