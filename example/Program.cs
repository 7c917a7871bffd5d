// The host's part, for a try at the console: loads the Timer through its entry point, prints what
// it hands to the host, and reads lines from standard input:
//   config key=value ...        applies configuration values
//   command ID [key=value ...]  executes a host command
//   wait N                      waits N seconds
//   log                         prints the extension's own log
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Crestron.DeviceDrivers.EntityModel;
using Crestron.DeviceDrivers.EntityModel.Data;
using Crestron.DeviceDrivers.SDK;
using SOLNOTEC.SDK.Extension;

Assembly driver = Assembly.Load("SOLNOTEC");
Type type = driver.GetCustomAttribute<DriverAssemblyEntryPointAttribute>().EntryPoint;
DriverAssemblyEntryPoint entryPoint = (DriverAssemblyEntryPoint)Activator.CreateInstance(type);
using DriverController controller = entryPoint.CreateDriver(new DriverControllerCreationArgs(), new DriverImplementationResources());
controller.Entity.PropertyChanged += (id, value) => Console.WriteLine($"property {id} = {value}");
controller.Entity.EventRaised += id => Console.WriteLine($"event {id}");
controller.Entity.DefinitionChanged += () => Console.WriteLine("definition changed");

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    Dictionary<string, DriverEntityValue> values = words.Skip(words[0] == "command" ? 2 : 1)
        .Select(word => word.Split('=', 2))
        .ToDictionary(pair => pair[0], pair => new DriverEntityValue(Typed(pair.Length > 1 ? pair[1] : "")));
    switch (words[0])
    {
        case "config":
            ConfigurationItemErrors errors = controller.Configuration.ApplyConfigurationItems("Settings", values.ToDictionary(pair => pair.Key, pair => (DriverEntityValue?)pair.Value));
            Console.WriteLine(errors == null ? "ok" : string.Join(Environment.NewLine, errors.Select(error => $"error {error.Key}: {error.Value}")));
            break;
        case "command" when words.Length > 1:
            if (!controller.Entity.ExecuteCommand(words[1], values))
            {
                Console.WriteLine($"no command {words[1]}");
            }
            break;
        case "wait" when words.Length > 1:
            Thread.Sleep(TimeSpan.FromSeconds(double.Parse(words[1])));
            break;
        case "log":
            ((CPLLCSDKExtension)controller.Entity).onConsole = Console.WriteLine;
            break;
        default:
            Console.WriteLine($"unknown: {line}");
            break;
    }
}

static object Typed(string text)
{
    if (bool.TryParse(text, out bool flag))
    {
        return flag;
    }
    return long.TryParse(text, out long number) ? number : text;
}
