namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// The matrix norm in which a condition number is computed.
  /// </summary>
  public enum NormType
  {
    /// <summary>The largest absolute column sum.</summary>
    OneNorm,
    /// <summary>The largest absolute row sum.</summary>
    InfinityNorm
  }
}
