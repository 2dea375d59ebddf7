using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Base class of the exceptions the library throws for its own error conditions.
  /// </summary>
  [Serializable] public class NMathException : Exception
  {
    /// <summary>
    /// Creates an exception with the given message.
    /// </summary>
    public NMathException( string message ) : base( message ) {}
  }

  /// <summary>
  /// Thrown when an argument lies outside the values a method accepts.
  /// </summary>
  [Serializable] public class InvalidArgumentException : NMathException
  {
    /// <summary>
    /// Creates an exception with the given message.
    /// </summary>
    public InvalidArgumentException( string message ) : base( message ) {}
  }

  /// <summary>
  /// Thrown when text or a stream cannot be parsed into a vector or matrix.
  /// </summary>
  [Serializable] public class NMathFormatException : NMathException
  {
    /// <summary>
    /// Creates an exception with the given message.
    /// </summary>
    public NMathFormatException( string message ) : base( message ) {}
  }

  /// <summary>
  /// Thrown when the operands of an operation have sizes that do not fit together.
  /// </summary>
  [Serializable] public class MismatchedSizeException : NMathException
  {
    /// <summary>
    /// Creates an exception naming the operation and, if given, the sizes involved.
    /// </summary>
    public MismatchedSizeException( string operation, params int[] sizes )
      : base( sizes.Length == 0 ? operation : operation + ": sizes " + String.Join( ", ", sizes ) ) {}
  }

  /// <summary>
  /// Thrown when an operation that needs a square matrix is given another shape.
  /// </summary>
  [Serializable] public class MatrixNotSquareException : NMathException
  {
    /// <summary>
    /// Creates an exception naming the operation and the matrix's dimensions.
    /// </summary>
    public MatrixNotSquareException( string operation, int rows, int cols )
      : base( operation + ": matrix is " + rows + "x" + cols + ", not square" ) {}
  }
}
