using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenbeNo.Tests
{
    //Runs the built programs: the API replacement on a loopback port, and the device stand-in as a user starts it.
    public static class Phone
    {
        static readonly string Root = FindRoot();
        static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
        //The API replacement's seed file
        public static readonly string SeedFile = Path.Combine(Root, "stubs", "ZenbeNoApi", "seed.json");
        static Process api;
        public static string ApiUrl { get; private set; }

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "ZenbeNo.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }

        static string Program(string project, string assembly)
        {
            return Path.Combine(Root, "stubs", project, "bin", Configuration, "net10.0", assembly + ".dll");
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        //A fresh API replacement (fresh data from its seed, or from the given seed file) for the tests that follow
        public static void StartApi(string seed = null)
        {
            api?.Kill(true);
            var port = FreePort();
            var data = Directory.CreateTempSubdirectory("zenbeno-api").FullName;
            var start = new ProcessStartInfo("dotnet", $"\"{Program("ZenbeNoApi", "ZenbeNoApi")}\" --urls http://127.0.0.1:{port}" + (seed == null ? "" : $" --seed \"{seed}\""))
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = Path.Combine(Root, "stubs", "ZenbeNoApi"),
            };
            start.Environment["ZENBENO_API_DATA"] = Path.Combine(data, "api.db");
            api = Process.Start(start);
            api.OutputDataReceived += (s, e) => { };
            api.ErrorDataReceived += (s, e) => { };
            api.BeginOutputReadLine();
            api.BeginErrorReadLine();
            ApiUrl = $"http://127.0.0.1:{port}/api/";
            AppDomain.CurrentDomain.ProcessExit += (s, e) => api?.Kill(true);
            for (var i = 0; i < 600; i++)
            {
                try
                {
                    using (var client = new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new Exception("API replacement did not start");
        }

        //A new phone: its own data folder (no app data yet)
        public static string NewPhone()
        {
            return Directory.CreateTempSubdirectory("zenbeno-phone").FullName;
        }

        //Starts the program on the phone, types the commands, and answers all it printed
        public static string Run(string phone, params string[] commands)
        {
            if (ApiUrl == null)
                StartApi();
            var start = new ProcessStartInfo("dotnet", $"\"{Program("Device", "ZenbeNo.Device")}\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Environment["ZENBENO_DATA"] = phone;
            start.Environment["ZENBENO_API_URL"] = ApiUrl;
            using (var device = Process.Start(start))
            {
                var error = device.StandardError.ReadToEndAsync();
                foreach (var command in commands)
                    device.StandardInput.WriteLine(command);
                device.StandardInput.Close();
                var output = device.StandardOutput.ReadToEndAsync();
                if (!device.WaitForExit(120000))
                    device.Kill(true);
                return output.Result + error.Result;
            }
        }
    }
}
