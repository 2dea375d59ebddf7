namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// The order in which a one-dimensional array holds a matrix's elements.
  /// </summary>
  public enum StorageType
  {
    /// <summary>Column major, as FORTRAN stores arrays.</summary>
    FortranStyle,
    /// <summary>Row major, as C stores arrays.</summary>
    CStyle
  }
}
