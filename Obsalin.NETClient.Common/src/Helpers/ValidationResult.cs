namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Result of the validation of one value; an empty ErrorMessage means the value is valid.
    /// </summary>
    public class ValidationResult
    {
        public ValidationResult(string propertyName, object validatedValue, string errorMessage = null)
        {
            this.PropertyName = propertyName;
            this.ValidatedValue = validatedValue;
            this.ErrorMessage = errorMessage;
        }

        public string PropertyName { get; private set; }
        public object ValidatedValue { get; private set; }
        public string ErrorMessage { get; private set; }
    }
}
