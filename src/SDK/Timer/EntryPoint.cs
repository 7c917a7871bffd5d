/*
 * Builds the driver the host loads: CreateDriver makes one Extension from the host's arguments and
 * resources, then pairs it with that same Extension's configuration controller in a
 * DriverController.
 */
using Crestron.DeviceDrivers.SDK;

[assembly: DriverAssemblyEntryPoint(typeof(SOLNOTEC.SDK.Timer.EntryPoint))]

namespace SOLNOTEC.SDK.Timer
{
    /// <summary>
    /// The host calls this to load the Timer.
    /// </summary>
    public class EntryPoint : DriverAssemblyEntryPoint
    {
        public override DriverController CreateDriver(DriverControllerCreationArgs args, DriverImplementationResources resources)
        {
            Extension extension = new Extension(args, resources);
            return new DriverController(extension, extension.ConfigurationController);
        }
    }
}
