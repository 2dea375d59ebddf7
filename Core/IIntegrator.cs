using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Computes definite integrals of functions of one variable.
  /// </summary>
  public interface IIntegrator : ICloneable
  {
    /// <summary>
    /// Returns the integral of <paramref name="function"/> from <paramref name="a"/> to
    /// <paramref name="b"/>.
    /// </summary>
    double Integrate( OneVariableFunction function, double a, double b );
  }
}
