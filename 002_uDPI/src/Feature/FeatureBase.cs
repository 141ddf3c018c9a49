namespace uDPI.Feature
{
    #region Using Directives.

    using System;
    using uDPI.DataTypes;
    using uDPI.Delegates;
    using uDPI.Device;
    using uDPI.Log;

    #endregion

    /// <summary>
    /// uDPI.Features.FeatureBase class is the base class for a features, it should be used to create a feature 
    /// derived class. FeatureBase provides the Name of the Feature, Method to get the read items for 
    /// the feature and also has a feature value changed event.
    /// </summary>
    public abstract class FeatureBase : IFeature, IDisposable
    {
        #region Events.
        /// <summary>
        /// The value changed delegate.
        /// </summary>
        protected FeatureValueChangedDelegate _FeatureValueChanged;

        /// <summary>
        /// UpdateFeatureValues - Updates the feature from the read results.
        /// </summary>
        /// <param name="readResults">the request.</param>
        public abstract void UpdateFeatureValues(DpiList<ReadResult> readResults);

        /// <summary>
        /// IsFeatumeEnabled - Checks whether the feature is enabled.
        /// </summary>
        /// <param name="name">Name of the feature.</param>
        /// <returns>boolean to indicate if feature is enabled.</returns>
        public abstract bool IsFeatureEnabled(string name);

        /// <summary>
        /// GetFeatureItems - Gets the items to read for the feature.
        /// </summary>
        /// <returns></returns>
        public abstract DpiList<ReadSpecifier> GetFeatureItems();

        #endregion

        #region Events.

        /// <summary>
        /// Gets the Name of the Feature.
        /// </summary>
        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// Event to notify deriving features about the value changed in a particular feature.This event
        /// subscribed by the featureManager and will be used to notify the featureValueChanged event.
        /// </summary>
        public event FeatureValueChangedDelegate FeatureValueChanged
        {
            add
            {
                this._FeatureValueChanged += value;
            }

            remove
            {
                this._FeatureValueChanged -= value;
            }
        }

        #endregion

        #region Data members

        /// <summary>
        /// declearing _Log member.
        /// </summary>
        protected ILogger _Log = null;

        /// <summary>
        /// declearing _device member.
        /// </summary>
        protected IDeviceBase _Device = null;
     
        /// <summary>
        /// declearing _Name member.
        /// </summary>
        protected string _Name = string.Empty;

        #endregion

        #region Constructor.

        /// <summary>
        /// Initializes a new instance of the FeatureBAse class.
        /// </summary>
        /// <param name="name">Name of the feature.</param>
        public FeatureBase(string name, IDeviceBase device, ILogger logger)
        {
            _Log = logger;
            _Name = name;
            _Device = device;
        }

        #endregion

        #region Methods.

        /// <summary>
        /// It is used to close an open resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposable)
        {
            if (disposable)
            {
                if (_Device != null)
                {
                    _Device = null;
                }
            }
        }

        #endregion
    }
}
