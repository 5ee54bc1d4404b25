using System;

namespace SydaTia.Player
{
    public static class Program
    {
        /// <summary>
        /// Starts the game and reads one command a line until quit or the end of input.
        /// </summary>
        public static void Main(string[] args)
        {
            GameHost host = new GameHost();
            host.Boot();
            Console.Write(host.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("$ " + line);
                bool running = host.Command(line);
                Console.Write(host.Screen());
                if (!running)
                {
                    return;
                }
            }
            host.Command("quit");
        }
    }
}
