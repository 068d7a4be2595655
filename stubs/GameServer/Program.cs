// Stand-in for the game server: listens on the first address of server_list.json (or of the server list file given) and serves each client on its own thread.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;

static class Program
{
    static void Main(string[] args)
    {
        JsonElement server = JsonDocument.Parse(File.ReadAllText(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "server_list.json"))).RootElement[0];
        IPAddress ip = IPAddress.Parse(server.GetProperty("s_ip").GetString());
        int port = int.Parse(server.GetProperty("s_port").GetString());
        TcpListener listener = new TcpListener(ip, port);
        listener.Start();
        Console.WriteLine("GameServer listening on {0}:{1}", ip, port);
        while (true)
        {
            Socket client = listener.AcceptSocket();
            new Thread(new Session(client).Run) { IsBackground = true }.Start();
        }
    }
}
