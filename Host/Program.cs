// The host: plays the Unity player's part for the game's scripts, reading the player's input from standard input.
using System;

namespace Host
{
    static class Program
    {
        static void Main()
        {
            Session session = new Session(Console.Out);
            session.Start();
            string line;
            while (!session.Ended && (line = Console.ReadLine()) != null) session.Execute(line);
            session.Quit();
        }
    }
}
