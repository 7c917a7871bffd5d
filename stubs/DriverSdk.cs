// Stand-in for the Crestron Home driver SDK, which cannot be had here: only the members that the
// extension and the example host use. It carries values, hands property changes (batched), raised
// events and definition changes to the host, executes the commands the driver registers, and hands
// configuration values to the driver's apply delegate.
using System;
using System.Collections.Generic;
using Crestron.DeviceDrivers.EntityModel;
using Crestron.DeviceDrivers.EntityModel.Data;
using Crestron.DeviceDrivers.SDK.EntityModel;

namespace Crestron.DeviceDrivers.EntityModel.Data
{
    public readonly struct DriverEntityValue
    {
        public DriverEntityValue(object value) { Value = value; }
        public object Value { get; }
    }

    public class DriverEntityValueRange
    {
        private readonly long min, max, step;
        public DriverEntityValueRange(long min, long max, long step) { this.min = min; this.max = max; this.step = step; }
        public override string ToString() => $"{min}..{max} step {step}";
    }
}

namespace Crestron.DeviceDrivers.EntityModel
{
    public class ConfigurationItemErrors : Dictionary<string, string>
    {
        public ConfigurationItemErrors(IDictionary<string, string> errors) : base(errors) { }
    }

    public class DataDrivenConfigurationController
    {
        public enum ApplyConfigurationAction { Apply }

        public delegate ConfigurationItemErrors ApplyConfigurationItemsCallback(ApplyConfigurationAction action, string stepId, IDictionary<string, DriverEntityValue?> values);

        private readonly ApplyConfigurationItemsCallback apply;

        public DataDrivenConfigurationController(ApplyConfigurationItemsCallback apply) { this.apply = apply; }

        // The host applies the values of one step; null means no errors.
        public ConfigurationItemErrors ApplyConfigurationItems(string stepId, IDictionary<string, DriverEntityValue?> values)
            => apply(ApplyConfigurationAction.Apply, stepId, values);
    }
}

namespace Crestron.DeviceDrivers.SDK.EntityModel
{
    public sealed class PropertyChangeTracker
    {
        private readonly object changeLock = new object();
        private readonly List<KeyValuePair<string, object>> pending = new List<KeyValuePair<string, object>>();
        private readonly Action<string, object> deliver;
        private int depth;

        internal PropertyChangeTracker(Action<string, object> deliver) { this.deliver = deliver; }

        // Changes made inside a batch reach the host when the outermost batch ends.
        public IDisposable StartBatchedUpdate()
        {
            lock (changeLock) depth++;
            return new Batch(this);
        }

        internal void Changed(string id, object value)
        {
            lock (changeLock) pending.Add(new KeyValuePair<string, object>(id, value));
            Flush(0);
        }

        private void Flush(int end)
        {
            KeyValuePair<string, object>[] changes;
            lock (changeLock)
            {
                depth -= end;
                if (depth > 0) return;
                changes = pending.ToArray();
                pending.Clear();
            }
            foreach (KeyValuePair<string, object> change in changes) deliver(change.Key, change.Value);
        }

        private sealed class Batch : IDisposable
        {
            private PropertyChangeTracker tracker;
            public Batch(PropertyChangeTracker tracker) { this.tracker = tracker; }
            public void Dispose() { tracker?.Flush(1); tracker = null; }
        }
    }

    public abstract class ReflectedAttributeDriverEntity
    {
        private readonly Dictionary<string, Action<IDictionary<string, DriverEntityValue>>> commands = new Dictionary<string, Action<IDictionary<string, DriverEntityValue>>>();

        protected ReflectedAttributeDriverEntity()
        {
            PropertyChangeTracker = new PropertyChangeTracker((id, value) => PropertyChanged?.Invoke(id, value));
        }

        public event Action<string, object> PropertyChanged;
        public event Action<string> EventRaised;
        public event Action DefinitionChanged;

        public PropertyChangeTracker PropertyChangeTracker { get; }

        public void RaiseDefinitionChangedEvent() => DefinitionChanged?.Invoke();

        protected void NotifyPropertyChanged(string id, object value) => PropertyChangeTracker.Changed(id, value);

        protected void RaiseEvent(string id) => EventRaised?.Invoke(id);

        // A null handler removes the command.
        protected void RegisterCommand(string id, Action<IDictionary<string, DriverEntityValue>> execute)
        {
            lock (commands)
            {
                if (execute == null) commands.Remove(id);
                else commands[id] = execute;
            }
        }

        // The host executes a command; false when the driver has no such command.
        public bool ExecuteCommand(string id, IDictionary<string, DriverEntityValue> values)
        {
            Action<IDictionary<string, DriverEntityValue>> execute;
            lock (commands)
            {
                if (!commands.TryGetValue(id, out execute)) return false;
            }
            execute(values ?? new Dictionary<string, DriverEntityValue>());
            return true;
        }
    }
}

namespace Crestron.DeviceDrivers.SDK
{
    public class DriverControllerCreationArgs { }

    public class DriverImplementationResources { }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class DriverAssemblyEntryPointAttribute : Attribute
    {
        public DriverAssemblyEntryPointAttribute(Type entryPoint) { EntryPoint = entryPoint; }
        public Type EntryPoint { get; }
    }

    public abstract class DriverAssemblyEntryPoint
    {
        public abstract DriverController CreateDriver(DriverControllerCreationArgs args, DriverImplementationResources resources);
    }

    public sealed class DriverController : IDisposable
    {
        public DriverController(ReflectedAttributeDriverEntity entity, DataDrivenConfigurationController configuration)
        {
            Entity = entity;
            Configuration = configuration;
        }

        public ReflectedAttributeDriverEntity Entity { get; }
        public DataDrivenConfigurationController Configuration { get; }

        public void Dispose() => (Entity as IDisposable)?.Dispose();
    }
}
