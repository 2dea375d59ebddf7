/*
 * Solves a complex single-precision least-squares system once, in the constructor, and then serves
 * the results through read-only properties. The constructor copies A, optionally adding a leading
 * column of ones for an intercept, copies y into a work vector, and passes both to
 * DotNetBlas.LeastSquareCO, which returns the rank. The solution is then read from the leading
 * entries of the work vector. Fitted values are recomputed from the caller's A, and CalcResiduals
 * derives the residuals and their sum of squares from y.
 */
using System;
using CenterSpace.NMath.Kernel;

#pragma warning disable 1591

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Computes the linear least squares solution of A<EM>x</EM> = <EM>y</EM>.
  /// </summary>
  /// <remarks>
  /// <para>
  /// <c>FloatComplexLeastSquares</c> computes the solution <EM>x</EM> to
  /// the system A<EM>x</EM> = <EM>y</EM> that minimizes ||A<EM>x
  /// </EM> - <EM>y</EM>||<sub>2</sub>.
  /// </para>
  /// <para>
  /// If A is square and nonsingular, the solution is unique. In all other
  /// cases an infinite set of least squares solutions exist. In these
  /// cases, the solution with the fewest number of nonzero elements is chosen. This
  /// is known as the basic least squares solution.
  /// </para>
  /// <para>
  /// Once <c>FloatComplexLeastSquares</c> has computed the solution, the coefficient
  /// matrix A can be disposed of to save memory. All additional information
  /// <c>FloatComplexLeastSquares</c> has about A is preserved.
  /// </para>
  /// </remarks>
  public class FloatComplexLeastSquares
  {
    /// <summary>
    /// Column pivot array passed to the kernel, one entry per column of decomp_.
    /// </summary>
    int[] pivots_;
    /// <summary>
    /// Working copy of the coefficient matrix given to the kernel, so the caller's A is never
    /// passed to it.
    /// </summary>
    FloatComplexMatrix decomp_;
    FloatComplexVector yHat_;
    /// <summary>
    /// Right-hand side going in and solution coming out: it holds y before the kernel call, and X
    /// exposes its first decomp_.Cols entries afterwards.
    /// </summary>
    FloatComplexVector x_;

    int rank_;
    float tolerance_ = 0.0f;
    /// <summary>
    /// Starts at -1 and is replaced by CalcResiduals in the constructor, so a constructed instance
    /// never reports a negative value.
    /// </summary>
    double rss_ = -1;
    FloatComplexVector residuals_ = null;

    /// <summary>
    /// Constructor. Computes the least squares solution to
    /// A<em>x</em> = <em>y</em>.
    /// </summary>
    /// <param name="A">Coefficient matrix.</param>
    /// <param name="y">Response vector.</param>
    /// <exception cref="MismatchedSizeException">Thrown if the length of the
    /// response vector does not match the number of rows of the coefficient matrix. </exception>
    /// <exception cref="NMathException"> Thrown if the NMath Kernel
    /// least squares routine reports an illegal argument.</exception>
    public FloatComplexLeastSquares(FloatComplexMatrix A, FloatComplexVector y)
      : this(A, y, false, 0.0f)
    {
    }

    /// <summary>
    /// Constructor. Computes the least squares solution to
    /// A<em>x</em> = <em>y</em>.
    /// </summary>
    /// <param name="A">Coefficient matrix.</param>
    /// <param name="y">Response vector.</param>
    /// <param name="addIntercept">True if an intercept should be added.</param>
    /// <exception cref="MismatchedSizeException">Thrown if the length of the
    /// response vector does not match the number of rows of the coefficient matrix. </exception>
    /// <exception cref="NMathException"> Thrown if the NMath Kernel
    /// least squares routine reports an illegal argument.</exception>
    public FloatComplexLeastSquares(FloatComplexMatrix A, FloatComplexVector y, bool addIntercept)
      : this(A, y, addIntercept, 0.0f)
    {
    }

    /// <summary>
    /// Constructor. Computes the least squares solution to
    /// A<em>x</em> = <em>y</em>.
    /// </summary>
    /// <param name="A">Coefficient matrix.</param>
    /// <param name="y">Response vector.</param>
    /// <param name="tolerance">Tolerance for truncation.</param>
    /// <exception cref="MismatchedSizeException">Thrown if the length of the
    /// response vector does not match the number of rows of the coefficient matrix. </exception>
    /// <exception cref="NMathException"> Thrown if the NMath Kernel
    /// least squares routine reports an illegal argument.</exception>
    public FloatComplexLeastSquares(FloatComplexMatrix A, FloatComplexVector y,
      float tolerance) : this(A, y, false, tolerance)
    {
    }

    /// <summary>
    /// Constructor. Computes the least squares solution to
    /// A<em>x</em> = <em>y</em>.
    /// </summary>
    /// <param name="A">Coefficient matrix.</param>
    /// <param name="y">Response vector.</param>
    /// <param name="addIntercept">True if an intercept should be added.</param>
    /// <param name="tolerance">Tolerance for truncation.</param>
    /// <exception cref="MismatchedSizeException">Thrown if the length of the
    /// response vector does not match the number of rows of the coefficient matrix. </exception>
    /// <exception cref="NMathException"> Thrown if the NMath Kernel
    /// least squares routine reports an illegal argument.</exception>
    public FloatComplexLeastSquares(FloatComplexMatrix A, FloatComplexVector y,
      bool addIntercept, float tolerance)
    {
      if (A.Rows != y.Length)
        throw new MismatchedSizeException("Least Squares. Number of matrix rows not equal y vector length.");

      // A negative tolerance is clamped to zero.
      tolerance_ = (tolerance >= 0.0f) ? tolerance : 0.0f;

      if (addIntercept)
      {
        // With an intercept, column 0 is filled with ones and A is copied into columns 1 onward,
        // so X[0] becomes the intercept. Example: a 5x2 A becomes a 5x3 matrix.
        decomp_ = new FloatComplexMatrix(A.Rows, A.Cols + 1);
        decomp_.Col(0).Set(new Range(0, Position.End), new FloatComplex(1.0f, 0.0f));
        decomp_[Slice.All, new Range(1, Position.End)] = A;
      }
      else
        decomp_ = (FloatComplexMatrix) A.Clone();

      pivots_ = new int[decomp_.Cols];
      // The work vector needs room both for y (Rows entries) and for the solution (Cols entries).
      // Example: a 2x4 system gets length 4 with y in positions 0 and 1, and a 3x2 system gets
      // length 3 with X reading the first 2.
      x_ = new FloatComplexVector( decomp_.Rows > decomp_.Cols ? decomp_.Rows : decomp_.Cols  );
      // Copy y into x_
      x_[new Slice(0, y.Length)] = y;

      // Passes decomp_.Rows as the matrix's leading dimension, the work vector's length as the
      // right-hand side's, and one right-hand side.
      rank_ = DotNetBlas.LeastSquareCO(decomp_.Rows, decomp_.Cols, 1, decomp_.DataBlock, decomp_.Rows,
        x_.DataBlock, x_.Length, pivots_, tolerance_);

      // A negative return gives, by its magnitude, the position of the argument the kernel
      // rejected.
      if( rank_ < 0 )
      {
        string s = string.Format( "Please notify CenterSpace technical support with the following message:\n" +
          "Illegal argument {0} in DotNetBlas.LeastSquareCO.", -rank_ );
        throw new NMathException( s );
      }

      // Calculate yhat = A * x, adding the intercept term when one was fitted
      if (addIntercept)
      {
        // Fitted values use the caller's A with the solution entries after the intercept, and the
        // intercept is then added to each entry; decomp_ is not used here.
        yHat_ = NMathFunctions.Product(A, X[new Range(1, Position.End)]);
        for (int i = 0; i < yHat_.Length; i++)
          yHat_[i] += x_[0];
      }
      else
        yHat_ = NMathFunctions.Product(A, X);

      // Runs last, because it needs yHat_ to be computed.
      CalcResiduals( y );
    }

    /// <summary>
    /// The solution to the system.
    /// </summary>
    public FloatComplexVector X
    {
      // Returns a slice view of the work vector, so it shares storage with x_, and writes through
      // it change later reads of X.
      get { return x_[new Slice(0, decomp_.Cols)]; }
    }

    /// <summary>
    /// The computed values of <em>y</em> given the solution and the
    /// coefficient matrix A. This is A<em>x</em>.
    /// </summary>
    public FloatComplexVector Yhat
    {
      get { return yHat_; }
    }

    /// <summary>
    /// The computed rank of the coefficient matrix A.
    /// </summary>
    public int Rank
    {
      get { return rank_; }
    }

    /// <summary>
    /// The computed residual sum of squares.
    /// </summary>
    public float ResidualSumOfSquares
    {
      // Accumulated in double and narrowed to float when read.
      get { return (float) rss_; }
    }

    /// <summary>
    /// The vector of residuals (observed values - calculated values).
    /// </summary>
    public FloatComplexVector Residuals
    {
      get { return residuals_; }
    }

    /// <summary>
    /// The tolerance used in the decomposition of A.
    /// </summary>
    public float Tolerance
    {
      get { return tolerance_; }
    }

    /// <summary>
    /// Residual i is y[i] - Yhat[i], and the sum of squares adds each residual's squared modulus.
    /// Example: a residual of 3+4i contributes 25.
    /// </summary>
    private void CalcResiduals(FloatComplexVector y)
    {
      residuals_ = new FloatComplexVector( y.Length );
      rss_ = 0.0;
      FloatComplex r;
      for (int i = 0; i < y.Length; i++)
      {
        r = y[i] - yHat_[i];
        residuals_[i] = r;
        rss_ += r.Real*r.Real + r.Imag*r.Imag;
      }
    }
  }
}

#pragma warning restore 1591
