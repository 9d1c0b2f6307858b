using System;
using System.IO;

// Starts the game on the data folder given as the first argument (a new folder is a first start)
// and reads typed commands from standard input until "quit" or the end of input.
public static class Program
{
    public static void Main(string[] args)
    {
        string dataPath = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MultiTableTennis3D");
        Host host = new Host(dataPath);
        string line;
        while (!host.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Console.Write(host.command(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e));
            }
            Console.Out.Flush();
        }
    }
}
