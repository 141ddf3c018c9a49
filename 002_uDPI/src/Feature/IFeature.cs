using System;
using uDPI.Delegates;
using uDPI.DataTypes;
namespace uDPI.Feature
{
    public interface IExpression
    {
        bool Evaluate(string expression);
    }

    public interface IFeature : IDisposable
    {
        string Name { get; }
        bool IsFeatureEnabled(string name);

        // Update the value of the feature when the result is posted
        void UpdateFeatureValues(DpiList<ReadResult> readResults);
      
        // Get the items that needs to be read for the feature.
        DpiList<ReadSpecifier> GetFeatureItems();

        event FeatureValueChangedDelegate FeatureValueChanged;
    }
}
