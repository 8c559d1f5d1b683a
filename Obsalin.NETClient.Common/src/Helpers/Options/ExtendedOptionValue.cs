namespace Obsalin.NETClient.Common.Helpers.Options
{
    /// <summary>
    /// An option value together with the option values table it was read from and the next higher table.
    /// </summary>
    public class ExtendedOptionValue
    {
        public ExtendedOptionValue(object value, string sourceTableName, int? sourceUserOptGroupId = null, string higherLevelSourceTableName = null, int? higherLevelSourceUserOptGroupId = null)
        {
            this.Value = value;
            this.SourceTableName = sourceTableName;
            this.SourceUserOptGroupId = sourceUserOptGroupId;
            this.HigherLevelSourceTableName = higherLevelSourceTableName;
            this.HigherLevelSourceUserOptGroupId = higherLevelSourceUserOptGroupId;
        }

        public object Value { get; private set; }
        public string SourceTableName { get; private set; }
        public int? SourceUserOptGroupId { get; private set; }
        public string HigherLevelSourceTableName { get; private set; }
        public int? HigherLevelSourceUserOptGroupId { get; private set; }
    }
}
