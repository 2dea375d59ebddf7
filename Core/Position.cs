namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Names a place in a vector or matrix dimension, for ranges and slices whose ends are given by
  /// position rather than index.
  /// </summary>
  public enum Position
  {
    /// <summary>The first index.</summary>
    Start,
    /// <summary>The first index; the same value as Start.</summary>
    Beginning = Start,
    /// <summary>The middle index.</summary>
    MidPoint,
    /// <summary>The last index.</summary>
    End
  }
}
