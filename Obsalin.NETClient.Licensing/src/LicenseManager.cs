/*
 * Hands out license validators: a validator of any validator interface checks, on each call, that
 * the provider holds a license for the interface's feature and throws a LicenseException if not.
 */
namespace Obsalin.NETClient.Licensing
{
  using System;
  using System.Runtime.Remoting.Messaging;
  using System.Runtime.Remoting.Proxies;

  using Obsalin.NETClient.Licensing.Common;
  using Obsalin.NETClient.Licensing.Exceptions;
  using Obsalin.NETClient.Licensing.Interfaces;

  /// <summary>
  /// Manages the license validators.
  /// </summary>
  public class LicenseManager : ILicenseManager, IDisposable
  {
    private readonly LicenseProvider _licenseProvider;

    public LicenseManager()
    {
      this._licenseProvider = new InstalledLicenseProvider();
    }

    public bool IsDisposed { get; private set; }

    /// <summary>
    /// Returns a validator of the given validator interface.
    /// </summary>
    public T GetLicenseValidator<T>() where T : class
    {
      if (IsDisposed)
      {
        throw new ObjectDisposedException(GetType().FullName);
      }

      return (T)new LicenseValidator(typeof(T), _licenseProvider).GetTransparentProxy();
    }

    public void Dispose()
    {
      if (!IsDisposed)
      {
        _licenseProvider.Dispose();
      }
      IsDisposed = true;
    }

    private class LicenseValidator : RealProxy
    {
      private readonly LicenseProvider _provider;
      private readonly LicenseContext _context;

      public LicenseValidator(Type validatorType, LicenseProvider provider)
        : base(validatorType)
      {
        this._provider = provider;
        this._context = new LicenseContext(validatorType.Name);
      }

      public override IMessage Invoke(IMessage msg)
      {
        var call = (IMethodCallMessage)msg;
        _provider.Refresh(_context);
        using (var license = _provider.GetLicense(_context))
        {
          if (license == null)
          {
            return new ReturnMessage(new LicenseException($"No license for {_context.Feature}."), call);
          }
        }
        var returnType = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
        return new ReturnMessage(returnType == typeof(bool) ? (object)true : null, null, 0, call.LogicalCallContext, call);
      }
    }
  }
}
