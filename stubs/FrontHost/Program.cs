// Stand-in for iikoFront: hands a plugin a console log and this terminal, loads it, and unloads it after a line of input.
using System;
using System.Linq;
using System.Reflection;
using Resto.Front.Api;

namespace FrontHost
{
    public sealed class Program : ILog, IOperationService
    {
        private readonly Guid terminalId = Guid.NewGuid();
        private readonly string[] args;

        public Program(string[] args)
        {
            this.args = args;
        }

        // FrontHost.exe <plugin dll> <terminal name> <restaurant name> <department code>
        public static void Main(string[] args)
        {
            var host = new Program(args);
            PluginContext.Log = host;
            PluginContext.Operations = host;
            var pluginType = Assembly.LoadFrom(args[0]).GetTypes().Single(type => type.IsClass && typeof(IFrontPlugin).IsAssignableFrom(type));
            using ((IFrontPlugin)Activator.CreateInstance(pluginType))
            {
                Console.In.ReadLine();
            }
        }

        public void Info(string message)
        {
            Console.WriteLine("INFO  " + message);
        }

        public void Warn(string message)
        {
            Console.WriteLine("WARN  " + message);
        }

        public void Error(string message)
        {
            Console.WriteLine("ERROR " + message);
        }

        public void Error(string message, Exception exception)
        {
            Error(message + " " + exception);
        }

        public Guid GetHostAgentId()
        {
            return terminalId;
        }

        public Terminal GetHostTerminal()
        {
            return new Terminal { Id = terminalId, Name = args[1] };
        }

        public Restaurant GetHostRestaurant()
        {
            return new Restaurant { Name = args[2], DepartmentCode = args[3] };
        }
    }
}
