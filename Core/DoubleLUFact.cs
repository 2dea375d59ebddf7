/*
 * LU factorization with partial pivoting, P A = L U, of a square DoubleMatrix, for the solve, inverse,
 * determinant and condition-number functions in NMathFunctions. L (unit lower triangle) and U
 * share one compact copy of A; pivots_[k] is the row exchanged with row k at step k. A zero pivot
 * is kept, so a singular A gives a zero determinant and non-finite solutions.
 */
using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// LU factorization of a square DoubleMatrix with partial pivoting.
  /// </summary>
  public class DoubleLUFact
  {
    private DoubleMatrix lu_;
    private int[] pivots_;
    private bool oddSwaps_;
    private double oneNorm_ = double.NaN;
    private double infinityNorm_ = double.NaN;

    /// <summary>
    /// Factors A, which must be square. When computeNorms is true the one and infinity norms of
    /// A are kept for ConditionNumber.
    /// </summary>
    public DoubleLUFact( DoubleMatrix A, bool computeNorms )
    {
      if ( A.Rows != A.Cols )
        throw new MatrixNotSquareException( "LU factorization", A.Rows, A.Cols );
      int n = A.Rows;
      lu_ = (DoubleMatrix) A.Clone();
      pivots_ = new int[n];
      if ( computeNorms )
      {
        oneNorm_ = Norm( A, NormType.OneNorm );
        infinityNorm_ = Norm( A, NormType.InfinityNorm );
      }
      for ( int k = 0; k < n; k++ )
      {
        int p = k;
        for ( int i = k + 1; i < n; i++ )
          if ( Math.Abs( lu_[i, k] ) > Math.Abs( lu_[p, k] ) ) p = i;
        pivots_[k] = p;
        if ( p != k )
        {
          oddSwaps_ = !oddSwaps_;
          for ( int j = 0; j < n; j++ )
          {
            double t = lu_[k, j];
            lu_[k, j] = lu_[p, j];
            lu_[p, j] = t;
          }
        }
        if ( Math.Abs( lu_[k, k] ) == 0 ) continue;
        for ( int i = k + 1; i < n; i++ )
        {
          lu_[i, k] = lu_[i, k] / lu_[k, k];
          for ( int j = k + 1; j < n; j++ )
            lu_[i, j] = lu_[i, j] - lu_[i, k] * lu_[k, j];
        }
      }
    }

    /// <summary>
    /// Solves A x = b.
    /// </summary>
    public DoubleVector Solve( DoubleVector b )
    {
      int n = lu_.Rows;
      if ( b.Length != n )
        throw new MismatchedSizeException( "LU solve", n, b.Length );
      DoubleVector x = (DoubleVector) b.Clone();
      for ( int k = 0; k < n; k++ )
      {
        double t = x[k];
        x[k] = x[pivots_[k]];
        x[pivots_[k]] = t;
      }
      for ( int i = 0; i < n; i++ )
        for ( int j = 0; j < i; j++ )
          x[i] = x[i] - lu_[i, j] * x[j];
      for ( int i = n - 1; i >= 0; i-- )
      {
        for ( int j = i + 1; j < n; j++ )
          x[i] = x[i] - lu_[i, j] * x[j];
        x[i] = x[i] / lu_[i, i];
      }
      return x;
    }

    /// <summary>
    /// Solves A X = B column by column.
    /// </summary>
    public DoubleMatrix Solve( DoubleMatrix B )
    {
      if ( B.Rows != lu_.Rows )
        throw new MismatchedSizeException( "LU solve", lu_.Rows, lu_.Cols, B.Rows, B.Cols );
      DoubleMatrix X = new DoubleMatrix( B.Rows, B.Cols );
      for ( int j = 0; j < B.Cols; j++ )
      {
        DoubleVector x = Solve( B.Col( j ) );
        for ( int i = 0; i < B.Rows; i++ )
          X[i, j] = x[i];
      }
      return X;
    }

    /// <summary>
    /// The inverse of A, solved against the identity.
    /// </summary>
    public DoubleMatrix Inverse()
    {
      int n = lu_.Rows;
      DoubleMatrix I = new DoubleMatrix( n, n );
      for ( int i = 0; i < n; i++ )
        I[i, i] = 1.0;
      return Solve( I );
    }

    /// <summary>
    /// The product of U's diagonal, negated for an odd number of row exchanges.
    /// </summary>
    public double Determinant()
    {
      double det = oddSwaps_ ? -1.0 : 1.0;
      for ( int i = 0; i < lu_.Rows; i++ )
        det = det * lu_[i, i];
      return det;
    }

    /// <summary>
    /// The condition number of A in the given norm, the norm of A times the norm of its inverse.
    /// The inverse is formed exactly, so estimate gives the same value. Needs the norms kept by
    /// the constructor.
    /// </summary>
    public double ConditionNumber( NormType norm, bool estimate )
    {
      if ( double.IsNaN( oneNorm_ ) )
        throw new NMathException( "The factorization was made without the norms of A." );
      return ( norm == NormType.OneNorm ? oneNorm_ : infinityNorm_ ) * Norm( Inverse(), norm );
    }

    // The one norm is the infinity norm of the transpose, a view that shares A's block.
    private static double Norm( DoubleMatrix A, NormType norm )
    {
      return norm == NormType.OneNorm ? A.Transpose().InfinityNorm() : A.InfinityNorm();
    }
  }
}
