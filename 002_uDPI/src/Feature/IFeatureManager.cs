/*
 * Tracks named features. After Initialize, a caller subscribes to a list of features and gets back
 * a string id for Unsubscribe, or subscribes to all of them for an OperationMode. Events report
 * value changes and completed reads.
 */
using System;
using System.Collections.Generic;
using uDPI.Common;
using uDPI.Delegates;

namespace uDPI.Feature
{
    public interface IFeatureManager : IDisposable
    {
        bool Initialize();
        bool IsFeatureSetMatch(string expressionString);
        bool IsFeatureEnabled(string name);

        string Subscribe(List<string> features);

        void Unsubscribe(string subscriptionId);

        void SubscribeAll(OperationMode operationMode);

        event FeaturesReadCompleteDelegate FeaturesReadComplete;

        event FeatureValueChangedDelegate FeatureValueChanged;
    }
}
