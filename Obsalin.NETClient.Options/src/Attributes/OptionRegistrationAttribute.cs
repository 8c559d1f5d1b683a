using System;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Options.Attributes
{
  /// <summary>
  /// Attribute class to use on option panel model class.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class OptionRegistrationAttribute : Attribute
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="usedObsalinClients">Array of <see cref="DmsDesktopClient"/> informing which applications are supporting
    /// this option panel.</param>
    /// <param name="obsalinOption">Option affected by this option panel model.</param>
    public OptionRegistrationAttribute(DmsDesktopClient[] usedObsalinClients, ObsalinOptions obsalinOption)
    {
      this.ObsalinOption = obsalinOption;
      this.SupportedClients = usedObsalinClients;
    }

    /// <summary>
    /// Eloption affected by this option panel model.
    /// </summary>
    public ObsalinOptions ObsalinOption { get; private set; }

    /// <summary>
    /// Array of <see cref="DmsDesktopClient"/> informing which applications are supporting
    /// this option panel.
    /// </summary>
    public DmsDesktopClient[] SupportedClients { get; private set; }
  }
}
