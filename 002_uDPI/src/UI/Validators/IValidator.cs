using uDPI.Common;
using uDPI.DataTypes;

namespace uDPI.UI.Validators
{
    public interface IValidator
    {
        /// <summary>
        /// Gets the name of the validator.
        /// </summary>
        /// <value>The name of the validator.</value>
        string Name { get; }

        /// <summary>
        /// Gets the <see cref="ValidatorDefinition"/>.
        /// </summary>
        /// <value>The definition.</value>
        ValidatorDefinition Definition { get; set; }

        DpiList<ReadSpecifier> GetValidatorItems();

        /// <summary>
        /// Updates the values.
        /// </summary>
        /// <param name="readResults">The read results.</param>
        void UpdateValues(DpiList<ReadResult> readResults);

        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns><c>True</c> if value is valid, <c>False</c> if value is invalid.</returns>
        bool IsValid(object value);
    }
}
