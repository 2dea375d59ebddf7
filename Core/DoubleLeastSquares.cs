/*
 * Solves a least-squares problem once, inside the constructor. It copies the matrix (optionally
 * with a leading column of ones for an intercept), places y at the front of a vector as long as
 * the larger matrix dimension, and calls DotNetBlas.LeastSquareCO. That call returns the rank and
 * leaves the coefficients at the front of the vector. The constructor then forms fitted values
 * from the caller's matrix and those coefficients, and from them the residuals and their sum of
 * squares. The properties only read these stored results.
 */
using System;

using CenterSpace.NMath.Kernel;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Provides methods for computing the least squares solution of overdetermined
  /// systems.
  /// </summary>
  /// <remarks>
  /// <para>
  /// In statistics, the most basic problem is to fit a model to a set of
  /// observed data. For linear models, the adjustable parameters in the model
  /// can be determined by solving an overdetermined set of linear equations.
  /// Left multiplying the matrix of observations results in a smaller system
  /// of equations which can then be easily solved by back-substitution.
  /// </para>
  /// <para>
  /// The <see cref="DoubleLeastSquares" /> Constructors compute the solution of an
  /// overdetermined linear system.
  /// </para>
  /// </remarks>
  public class DoubleLeastSquares
  {
    #region Public Constructors

    /// <undoc />
    public DoubleLeastSquares( DoubleMatrix A, DoubleVector y )
      : this( A, y, false, 0.0 )
    {
    }

    /// <undoc />
    public DoubleLeastSquares( DoubleMatrix A, DoubleVector y, bool addIntercept )
      : this( A, y, addIntercept, 0.0 )
    {
    }

    /// <undoc />
    public DoubleLeastSquares( DoubleMatrix A, DoubleVector y, double tolerance )
      : this( A, y, false, tolerance )
    {
    }

    /// <overloads>
    /// Constructs a <see cref="DoubleLeastSquares" /> from a given matrix <i>A</i>
    /// and array of dependent data.
    /// </overloads>
    /// <summary>
    /// Constructs a <see cref="DoubleLeastSquares" /> from a given matrix <i>A</i>
    /// and array of dependent data.
    /// </summary>
    /// <param name="A"><i>MxN</i> matrix corresponding to the independent
    /// variables.</param>
    /// <param name="y">Vector of length <i>M</i> corresponding to the dependent
    /// variable.</param>
    /// <param name="addIntercept">
    /// If <see langword="true"/>, the solution will be fitted with an intercept term.
    /// The system (<i>A</i>,<i>y</i>) is modified by prepending a column of 1s to the
    /// independent variables.
    /// <para>
    /// If <see langword="false"/>, the solution will not include a constant term. If
    /// you want the solution to including a constant term, you can still use this
    /// constructor by first prepending a column of 1s to <i>A</i> yourself.
    /// </para>
    /// </param>
    /// <param name="tolerance">Tolerance used when calculating the rank of the
    /// matrix. If <i>tolerance</i> is less than or equal to 0.0, then
    /// <i>tolerance</i> is calculated as
    /// <code>
    /// tolerance = DBL_EPSILON * 2^k
    /// </code>
    /// is used, where <i>k</i> is the result of
    /// <code>
    /// FREXP( MAX(m,n,norm(A)), k )
    /// </code>
    /// <c>DBL_EPSILON</c> is the C constant defined in <c>float.h</c>.
    /// Otherwise,<i>tolerance</i> should be a small, non-negative number used in
    /// determining an estimate of the rank of the matrix. The algorithm uses this
    /// tolerance value to determine which diagonal elements of <i>a</i> and which
    /// columns of <i>q</i> should be treated as all 0's. The algorithm decomposes
    /// the product <i>aq</i> into <i>[t|0]</i> where <i>t</i> is a lower
    /// triangular matrix. When computing the <i>i</i>th column of <i>t</i>, if
    /// the diagonal element exceeds KMAX, the maximum norm of all the elements of
    /// <i>aq</i>, by no more than the tolerance, then the <i>i</i>th column is
    /// essentially a linear combination of the preceding columns. The rank is the
    /// number of steps completed in the triangularization.
    /// </param>
    public DoubleLeastSquares( DoubleMatrix A, DoubleVector y, bool addIntercept, double tolerance )
    {
      // The number of observations must match. A mismatch throws before any work is done.
      if( A.Rows != y.Length )
        throw new MismatchedSizeException(
          "Least Squares. Number of matrix rows not equal y vector length." );

      // Negative tolerances are stored as 0.0, which the parameter documentation treats as a
      // request for the computed default.
      tolerance_ = (tolerance >= 0.0) ? tolerance : 0.0;
      y_ = (DoubleVector) y.Clone();

      // make a copy of A
      if( addIntercept )
      {
        // Column 0 becomes all ones and the remaining columns hold A. A 4x2 A therefore yields a
        // 4x3 matrix whose first coefficient is the intercept.
        decomp_ = new DoubleMatrix( A.Rows, A.Cols + 1 );
        decomp_.Col( 0 ).Set( new Range( 0, Position.End ), 1.0 );
        decomp_[ Slice.All, new Range( 1, Position.End ) ] = A;
      }
      else
      {
        // decomp_ is the matrix handed to the solver, while the fitted values below are computed
        // from A itself.
        decomp_ = (DoubleMatrix) A.Clone();
      }

      // One pivot slot per column of the matrix being solved.
      pivots_ = new int[ decomp_.Cols ];

      // Size of x solution vector, based on the Lapack LS driver.
      int maxSize = (decomp_.Rows > decomp_.Cols) ? decomp_.Rows : decomp_.Cols;

      // Example: a 10x3 system gives length 10, and a 2x3 system gives length 3. Either way, y and
      // the solution both fit in this vector.
      x_ = new DoubleVector( maxSize );

      // Put y data in x solution vector.
      x_[ new Slice( 0, y.Length ) ] = y;

      // Passes rows, columns, one right-hand side, the matrix with the row count as its leading
      // dimension, and the right-hand-side vector with its length. A negative return gives the
      // position of an illegal argument.
      rank_ = DotNetBlas.LeastSquareCO(
        decomp_.Rows, decomp_.Cols, 1,
        decomp_.DataBlock, decomp_.Rows,
        x_.DataBlock, x_.Length,
        pivots_, tolerance_ );

      if( rank_ < 0 )
      {
        string msg = string.Format(
          "Please notify CenterSpace technical support with the following message:\n" +
          "Illegal argument {0} in DotNetBlas.LeastSquareCO.", -rank_ );
        throw new NMathException( msg );
      }

      // Calculate Yhat, handle intercept term.
      if( addIntercept )
      {
        // With an intercept, A lacks the ones column, so coefficients 1 onward multiply A and
        // x_[0] is added to each fitted value. For example, coefficients [2, 3] and an A row of
        // [4] give 3*4 + 2 = 14.
        yHat_ = NMathFunctions.Product( A, X[ new Range( 1, Position.End ) ] );
        for( int i = 0; i < yHat_.Length; i++ )
          yHat_[ i ] += x_[ 0 ];
      }
      else
      {
        yHat_ = NMathFunctions.Product( A, X );
      }

      // Must run after yHat_ is set, because the residuals are y minus the fitted values.
      CalcResiduals( y );
    }

    #endregion Public Constructors

    #region Public Properties

    /// <summary>
    /// The least squares solution.
    /// </summary>
    public DoubleVector X
    {
      // Only the first column-count entries of x_ form the solution. Entries beyond them are not
      // part of it.
      get { return x_[ new Slice( 0, decomp_.Cols ) ]; }
    }

    /// <summary>
    /// The least squares fits.
    /// </summary>
    public DoubleVector Yhat
    {
      get { return yHat_; }
    }

    /// <summary>
    /// The rank of the system.
    /// </summary>
    public int Rank
    {
      get { return rank_; }
    }

    /// <summary>
    /// The residual sums of squares.
    /// </summary>
    public double ResidualSumOfSquares
    {
      get { return rss_; }
    }

    /// <summary>
    /// The least squares residuals.
    /// </summary>
    public DoubleVector Residuals
    {
      get { return residuals_; }
    }

    /// <summary>
    /// The tolerance value used when solving the system.
    /// </summary>
    public double Tolerance
    {
      get { return tolerance_; }
    }

    #endregion Public Properties

    #region Private Methods

    private void CalcResiduals( DoubleVector y )
    {
      // Example: y = [1, 2] with fits [1.5, 1.5] gives residuals [-0.5, 0.5] and a sum of squares
      // of 0.5.
      residuals_ = new DoubleVector( y.Length );
      rss_ = 0.0;

      double dif;
      for( int i = 0; i < y.Length; i++ )
      {
        dif = y[ i ] - yHat_[ i ];
        residuals_[ i ] = dif;
        rss_ += dif * dif;
      }
    }

    #endregion

    #region Private Data

    private int[] pivots_;

    private DoubleMatrix decomp_;

    private DoubleVector y_;

    private DoubleVector yHat_;

    private DoubleVector x_;

    private int rank_;

    private double tolerance_ = 0.0;

    /// <summary>
    /// Stays at -1 only until CalcResiduals runs, which the constructor always does once the solver
    /// succeeds.
    /// </summary>
    private double rss_ = -1.0;

    private DoubleVector residuals_ = null;

    #endregion
  }
}
