/*
 * One item's write outcome. The status can be set later, so a writer can raise it to Good once the
 * device confirms the item.
 */
namespace uDPI.DataTypes
{
    /// <summary>
    /// The outcome of writing one item.
    /// </summary>
    public class WriteResult
    {
        public WriteResult(string name, StatusCode statusCode, string diagnosticInfo)
        {
            Name = name;
            StatusCode = statusCode;
            DiagnosticInfo = diagnosticInfo;
        }

        public string Name { get; private set; }

        public StatusCode StatusCode { get; set; }

        public string DiagnosticInfo { get; private set; }

        /// <summary>
        /// Every status other than Good counts as bad.
        /// </summary>
        public bool IsStatusBad()
        {
            return StatusCode != StatusCode.Good;
        }
    }
}
