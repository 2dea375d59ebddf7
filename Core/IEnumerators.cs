using System.Collections;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Enumerates float elements without boxing each one.
  /// </summary>
  public interface IFloatEnumerator : IEnumerator
  {
    /// <summary>The current element.</summary>
    new float Current { get; }
  }

  /// <summary>
  /// Enumerates double elements without boxing each one.
  /// </summary>
  public interface IDoubleEnumerator : IEnumerator
  {
    /// <summary>The current element.</summary>
    new double Current { get; }
  }

  /// <summary>
  /// Enumerates FloatComplex elements without boxing each one.
  /// </summary>
  public interface IFloatComplexEnumerator : IEnumerator
  {
    /// <summary>The current element.</summary>
    new FloatComplex Current { get; }
  }

  /// <summary>
  /// Enumerates DoubleComplex elements without boxing each one.
  /// </summary>
  public interface IDoubleComplexEnumerator : IEnumerator
  {
    /// <summary>The current element.</summary>
    new DoubleComplex Current { get; }
  }
}
