// The log server run on its own: `dotnet run --project stubs/LogServer [-- PORT]` prints its address, then each file received.
namespace LogServer
{
    using System;
    using System.Threading;

    public static class Program
    {
        public static void Main(string[] args)
        {
            using (var server = new Server(args.Length > 0 ? int.Parse(args[0]) : 0))
            {
                server.FileReceived += line => Console.WriteLine("received " + line);
                Console.WriteLine("log server at " + server.Address + " (set " + Server.AddressVariable + " to it)");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
