/*
 * Fits a single-precision linear system by least squares while the object is being constructed,
 * and keeps the results for read-only properties. The constructor copies the design matrix,
 * optionally with an all-ones intercept column in front, and copies y into a work vector long
 * enough for either dimension. It hands both to DotNetBlas.LeastSquareCO, takes the solution from
 * the work vector and keeps the returned rank. Fitted values are then recomputed from the caller's
 * A and the solution, and CalcResiduals derives the residuals and their sum of squares. Nothing is
 * solved again afterwards, so every property reflects the inputs as they were at construction.
 */
using System;
using CenterSpace.NMath.Kernel;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Single precision least squares solution to an over determined system of linear equations.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The method of least squares is a way of "solving" an over
  /// determined system of linear equations.  Consider the system of equations
  /// <c> Ax = y </c> where A is an m x n matrix, y is a vector of length
  /// m, and x is a vector of length n yet to be determined.  If A is not
  /// square then this system is over determined, because there are m
  /// equations in n unknowns and there are either more rows than columns
  /// in the matrix (m > n) or x is in the null space of A.
  /// </para>
  /// <para>
  /// For such over determined systems, no exact solution x exists, so the next
  /// best thing is to find a vector x that minimizes the normal of y - Ax, i.e.
  /// a vector x that comes as close as possible to solving the system Ax = y.
  /// </para>
  /// <para>
  /// Visually this corresponds to finding a line through a set of data points. Such lines are
  /// called regression lines, and the solution given by least squares is called
  /// the ordinary least squares line. A plot of Yhat vs. Y showing the data points used to compute the
  /// least squares line is called a regression line plot.
  /// </para>
  /// <para>
  /// Mathematically we are trying to minimize the vector function f(Ax) = ||y - Ax||.
  /// Among other things a little calculus shows that the solution must satisfy
  /// the system of consistent and over determined linear equations ATAx = ATy.
  /// The square matrix ATA is non-singular so that the solution x = (ATA`1ATy is unique,
  /// A`1 is the generalized inverse of A.  The generalized inverse is also called the
  /// Moore-Penrose inverse.  Computationally, the unique solution vector x is the solution
  /// to Ax = yHat, for a unique vector yHat in the column space of A that minimizes the length
  /// of the vector Ax - y.
  /// </para>
  /// <para>
  /// Given the underlying mathematics, LeastSquares is straightforward.
  /// Besides the least squares solution vector, the FloatLeastSquares class also
  /// provides some additional quanties that can be used to determine the
  ///	"value" or "significance" of the least squares solution.
  /// </para>
  /// <para>
  /// <list type="bullet">
  /// <item><description>
  /// <see cref="Yhat"/> which is the vector produced by multiplying <c>A</c> and the
  /// least squares solution vector <c>x</c>.
  /// </description></item>
  /// <item><description>
  /// <see cref="Residuals"/>, the difference between the Yhat and y vectors.
  /// </description></item>
  /// <item><description>
  /// <see cref="ResidualSumOfSquares"/>, the normal of the residuals vector (a measure of error).
  /// </description></item>
  /// <item><description>
  /// <see cref="Rank"/>, the rank of the design matrix A.
  /// </description></item>
  /// </list>
  /// </para>
  /// </remarks>
  public class FloatLeastSquares
  {
    /// <summary>
    /// Passed to the solver, with one slot for each column of the possibly intercept-extended
    /// matrix.
    /// </summary>
    private int[] pivots_;
    /// <summary>
    /// Working copy of the design matrix, with the ones column in front when an intercept is fit.
    /// The solver receives this copy, never the caller's A.
    /// </summary>
    private FloatMatrix decomp_;
    /// <summary>
    /// Clone of the caller's y, taken in the constructor.
    /// </summary>
    private FloatVector y_;
    /// <summary>
    /// Fitted values, computed from the caller's A rather than from decomp_.
    /// </summary>
    private FloatVector yHat_;
    /// <summary>
    /// Work vector of length max(rows, cols). It is seeded with y before solving and read
    /// afterwards through X, which exposes only its first Cols entries.
    /// </summary>
    private FloatVector x_;
    /// <summary>
    /// Value returned by LeastSquareCO; the constructor throws if it is negative.
    /// </summary>
    private int rank_;
    #region Constructors

    /// <overloads>
    /// <summary>Constructs a FloatLeastSquares object.</summary>
    /// </overloads>
    /// <summary>
    /// Construct a NMath FloatLeastSquares object.
    /// </summary>
    /// <param name="A">The design matrix.</param>
    /// <param name="y">The dependent vector of the least squares system.</param>
    public FloatLeastSquares( FloatMatrix A, FloatVector y )
      : this( A, y, false, 0.0F ) {}

    /// <summary>
    /// Construct a NMath FloatLeastSquares object.
    /// </summary>
    /// <param name="A">The design matrix.</param>
    /// <param name="y">The dependent vector of the least squares system.</param>
    /// <param name="addIntercept">
    /// Whether an intercept term should be explicitly
    /// fit.  If set to true, the design matrix includes
    /// an all one column corresponding to the intercept term.
    /// </param>
    public FloatLeastSquares( FloatMatrix A, FloatVector y, bool addIntercept )
      : this( A, y, addIntercept, 0.0F ) {}

    /// <summary>
    /// Construct a NMath FloatLeastSquares object.
    /// </summary>
    /// <param name="A">The design matrix.</param>
    /// <param name="y">The dependent vector of the least squares system.</param>
    /// <param name="tolerance">
    /// Tolerance.  Used to determine if <c>A</c>
    /// is full or reduced rank.
    /// </param>

    public FloatLeastSquares( FloatMatrix A, FloatVector y, float tolerance )
      : this( A, y, false, tolerance ) {}
    #endregion // Constructors

    /// <summary>
    /// Clamped to be non-negative by the constructor.
    /// </summary>
    private float tolerance_ = 0.0F;
    /// <summary>
    /// -1 until CalcResiduals runs, which the constructor always does; the sum is accumulated in
    /// double.
    /// </summary>
    private double rss_ = -1.0;
    private FloatVector residuals_ = null;

    /// <summary>
    /// Construct a NMath FloatLeastSquares object.
    /// </summary>
    /// <param name="A">The design matrix.</param>
    /// <param name="y">The dependent vector of the least squares system.</param>
    /// <param name="addIntercept">
    /// Whether an intercept term should be explicitly
    /// fit.  If set to true, the design matrix includes
    /// an all one column corresponding to the intercept term.
    /// </param>
    /// <param name="tolerance">
    /// Tolerance.  Used to determine if <c>A</c>
    /// is full or reduced rank.
    /// </param>
    public FloatLeastSquares( FloatMatrix A, FloatVector y, bool addIntercept, float tolerance )
    {
      // Each row of A pairs with one entry of y, so a mismatch throws before anything is copied.
      if (A.Rows != y.Length)
        throw new MismatchedSizeException( "Least Squares. Number of matrix rows not equal y vector length." );

      // A negative tolerance is replaced by 0, so the value passed to the solver is never
      // negative.
      tolerance_ = tolerance >= 0.0F ? tolerance : 0.0F;
      y_ = (FloatVector)y.Clone();

      if (addIntercept)
      {
        // Intercept case: column 0 is all ones and A fills the remaining columns. A 4 x 2 A
        // becomes 4 x 3, and X then has three entries with the intercept first.
        decomp_ = new FloatMatrix( A.Rows, A.Cols+1 );
        decomp_.Col( 0 ).Set( new Range( 0, Position.End ), 1.0F );
        decomp_[Slice.All,new Range(1,Position.End)] = A;
      }
      else
        decomp_ = (FloatMatrix)A.Clone();

      pivots_ = new int[ decomp_.Cols ];

      // The vector must hold y on input (Rows entries) and the solution on output (Cols entries),
      // so it takes the larger size. Example: a 10 x 3 system gives length 10 with y in all ten
      // slots.
      x_ = new FloatVector( decomp_.Rows > decomp_.Cols ? decomp_.Rows : decomp_.Cols );
      x_[new Slice(0,y.Length)] = y;

      // The solution is read from the first Cols entries of x_ afterwards, and the return value is
      // kept as the rank. A negative return gives the argument number that is reported in the
      // exception.
      rank_ = DotNetBlas.LeastSquareCO( decomp_.Rows, decomp_.Cols, 1,
        decomp_.DataBlock, decomp_.Rows, x_.DataBlock, x_.Length,
        pivots_, tolerance_ );
      if (rank_ < 0)
      {
          string message =
              String.Format(
              "Please notify CenterSpace technical support with the following message:\nIllegal argument {0} in DotNetBlas.LeastSquareCO.",
              -rank_ );
          throw new NMathException( message );
      }

      if (addIntercept)
      {
        // Fitted values use the caller's A and the coefficients after the intercept, then add
        // x_[0] to every row. Example: X = [1, 3] and a row of A equal to [4] give 3*4 + 1 = 13.
        yHat_ = NMathFunctions.Product( A, X[new Range(1,Position.End)] );
        for (int i=0; i<yHat_.Length; i++)
          yHat_[i] += x_[0];
      }
      else
        yHat_ = NMathFunctions.Product( A, X );
      // Residuals are measured against the y passed in, which holds the same values as the cloned
      // y_.
      CalcResiduals( y );
    }

    #region Properties

    /// <summary>
    /// The least squares solution vector <c>x</c> such that norm(<c>A</c> * <c>x</c> - <c>y</c>) is minimized.
    /// </summary>
    public FloatVector X { get { return x_[new Slice(0,decomp_.Cols)]; } }
    /// <summary>
    /// The vector of fitted values <c>yHat</c> equal to the matrix product
    /// <c>A</c> * <c>x</c>.
    /// </summary>
    public FloatVector Yhat { get { return yHat_; } }
    /// <summary>
    /// The rank of the design matrix <c>A</c>.
    /// </summary>

    public int Rank { get { return rank_; } }
    /// <summary>
    /// The residual sum of squares.
    /// </summary>
    /// <remarks>
    /// This is the normal of the error vector <c>e</c> = <c>y</c> - <c>yHat</c>.  It measures how
    /// accurately <c>x</c> fits <c>y</c>and because of the way <c>x</c> is computed it is the smallest
    /// possible residual sum of squares.
    /// </remarks>

    public float ResidualSumOfSquares { get { return (float)rss_; } }
    /// <summary>
    /// A vector of residuals.  
    /// </summary>
    public FloatVector Residuals { get { return residuals_; } }
    /// <summary>
    /// The tolerance used to determine the the rank of matrix <c>A</c>.
    /// </summary>

    public double Tolerance { get { return tolerance_; } }
    #endregion // Properties

    /// <summary>
    /// Residual i is y[i] - yHat[i], computed in double and stored as float, and its square is
    /// added to rss_. Example: y[i] = 3 and yHat[i] = 2.5 give 0.5 and add 0.25.
    /// </summary>
    private void CalcResiduals(FloatVector y)
    {
      residuals_ = new FloatVector( y.Length );
      rss_ = 0;
      double d;
      for (int i=0; i<y.Length; i++)
      {
          d = y[i] - yHat_[i];
          residuals_[i] = (float)d;
          rss_ += d * d;
      }
    }
  }
}
