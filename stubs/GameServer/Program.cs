// Stand-in for the game server: the console program. Listens on 127.0.0.1, port 7852 or the port
// given as the first argument, and logs each request on one line.
using System;
using System.Threading;

internal static class Program
{
    private static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 7852;
        new GameServer().Start(port);
        Console.WriteLine("game server stand-in listening on 127.0.0.1:{0}", port);
        Thread.Sleep(Timeout.Infinite);
    }
}
