using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Computes derivatives of functions of one variable.
  /// </summary>
  public interface IDifferentiator : ICloneable
  {
    /// <summary>
    /// Returns the derivative of <paramref name="f"/> at <paramref name="x"/>.
    /// </summary>
    double Differentiate( OneVariableFunction f, double x );
  }
}
