// Stands in for the host program, which is not part of this project. It does the host's part and
// no more: as the client (or the configuration tool) it creates the workspace, loads ClientModule
// and opens each registered page the way a user would (WPF: Windows only); as the server it loads
// FaceMatchingPlugin, whose load hook starts the real-time alarm listener (runs under Mono too).
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using CALRIVEX.control.GUI.FMPanel.FaceMatching;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Extensions;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Pages;

namespace HostStandIn
{
    public static class Program
    {
        /// <summary>Usage: HostStandIn.exe [client|config|server] [entities.xml]</summary>
        [STAThread]
        public static int Main(string[] args)
        {
            string mode = args.Length > 0 ? args[0] : "client";
            string dataFile = args.Length > 1 ? args[1]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "entities.xml");
            Engine engine = new Engine(dataFile);

            if (mode == "server")
            {
                return RunServer();
            }
            ApplicationType type = mode == "config" ? ApplicationType.Administrator : ApplicationType.Client;
            return RunClient(new Workspace(engine, type));
        }

        /// <summary>The host's server: loads the plug-in's role and keeps it running until stopped.</summary>
        private static int RunServer()
        {
            FaceMatchingPlugin plugin = new FaceMatchingPlugin();
            plugin.Load();
            foreach (var entry in plugin.Logger.Entries)
            {
                Console.Error.WriteLine("{0}: {1} {2}", entry.Level, entry.Message, entry.Details);
            }
            Console.WriteLine("FaceMatchingPlugin loaded; the alarm listener runs until this process is stopped.");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>The host's client or configuration tool: loads the module and opens its pages.</summary>
        private static int RunClient(Workspace workspace)
        {
            ClientModule module = new ClientModule { Workspace = workspace };
            module.Load();
            Application app = new Application();
            foreach (CustomPageExtension extension in workspace.RootExtension.Extensions.OfType<CustomPageExtension>())
            {
                PageDescriptor descriptor = extension.CreateDescriptor();
                Page page = extension.CreatePage();
                new Window { Title = descriptor.Name, Content = page.View, Width = 1280, Height = 800 }.Show();
            }
            int code = app.Run();
            module.Unload();
            return code;
        }
    }
}
