using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Options.Common
{
    /// <summary>
    /// Option Value Pair used for displaying 
    /// </summary>
  public class OptionValuePair
  {
    /// <summary>
    /// Option value pair - used for displaying differences 
    /// </summary>
    /// <param name="option">ObsalinOption </param>
    /// <param name="value">Option Value of ObsalinOption</param>
    public OptionValuePair(ObsalinOptions option, object value)
    {
      Option = option;
      Value = value;
    }

    /// <summary>
    /// ObsalinOption
    /// </summary>
    public ObsalinOptions Option { get; private set; }

    /// <summary>
    ///  Value of ObsalinOption
    /// </summary>
    public object Value { get; private set; }

  }
}
