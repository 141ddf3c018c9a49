using uDPI.Common;
using uDPI.DataTypes;
using uDPI.Device;
using uDPI.Log;

namespace uDPI.UI.Validators
{
    /// <summary>
    /// Gives concrete validators the device and the logger; each validator keeps its own typed
    /// definition. The name is taken from the definition once, at construction.
    /// </summary>
    public abstract class ValidatorBase : IValidator
    {
        protected ILogger _Log = null;
        protected IClientDevice _Device = null;
        private string _Name = null;

        public ValidatorBase(ValidatorDefinition definition, IClientDevice device, ILogger logger)
        {
            _Name = definition == null ? null : definition.Name;
            _Device = device;
            _Log = logger;
        }

        public string Name
        {
            get { return _Name; }
        }

        public abstract ValidatorDefinition Definition { get; set; }

        public abstract DpiList<ReadSpecifier> GetValidatorItems();

        public abstract void UpdateValues(DpiList<ReadResult> readResults);

        public abstract bool IsValid(object value);
    }
}
