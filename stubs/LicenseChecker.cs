/*
 * Stand-in for the maker's licence check (LicenseChecker in the Kernel namespace), which cannot be
 * had. It always refuses: the constructor throws, so every type whose static constructor creates
 * one becomes unusable and each use of it raises TypeInitializationException. There is no key,
 * setting or switch that lets it pass.
 */
using System;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// Licence check; this stand-in always refuses.
  /// </summary>
  public class LicenseChecker
  {
    /// <summary>
    /// Checks the licence and throws, because no licence can be validated here.
    /// </summary>
    public LicenseChecker()
    {
      throw new InvalidOperationException( "No valid licence: the licence check refuses." );
    }
  }
}
