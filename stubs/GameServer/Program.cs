// A stand-in for the game server, not the real server: see GameServerStandIn.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        /// <summary>
        /// GameServer [port] [assetsPath] [playerFile] [answersOverlay]: the game on 127.0.0.1:port
        /// (default 9527), HTTP on port+1; assetsPath (default src/Assets) holds the data files it
        /// serves as the patch; playerFile defaults to the Player.json beside the program;
        /// answersOverlay (e.g. DaoChangFight.json) answers before Answers.json.
        /// </summary>
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 9527;
            string assetsPath = args.Length > 1 ? args[1] : "src/Assets";
            string playerFile = args.Length > 2 ? args[2] : Path.Combine(AppContext.BaseDirectory, "Player.json");
            var server = new GameServerStandIn(port, port + 1, Path.GetFullPath(assetsPath), Path.GetFullPath(playerFile));
            if (args.Length > 3)
            {
                server.AnswersOverlay = Path.GetFullPath(args[3]);
            }
            server.Start();
            Console.WriteLine("GameServer stand-in on 127.0.0.1:{0}, HTTP on 127.0.0.1:{1}; Ctrl+C stops it", port, port + 1);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
