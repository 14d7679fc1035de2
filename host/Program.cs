using System;

/// <summary>
/// dotnet run --project host -- menu|testroom
/// Preferences are kept in the file that the environment variable GAME_PREFS names, or in
/// playerprefs.txt in the current folder.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "menu";
        string prefs = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "playerprefs.txt";
        if (scene == "menu") Scenes.Menu(prefs);
        else if (scene == "testroom") Scenes.TestRoom(prefs);
        else
        {
            Console.Error.WriteLine("usage: dotnet run --project host -- menu|testroom");
            return 2;
        }

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Commands.Run(line, Console.Out);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
        }
        return 0;
    }
}
