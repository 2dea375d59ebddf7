/*
 * Estimates a first derivative from central differences at shrinking step sizes, extrapolated
 * toward step zero by Neville's algorithm. Differentiate fills tableau_ column by column: row 0 of
 * column i holds the central difference with step 0.1/1.4^i, and row j holds the j-th
 * extrapolation, which combines column i with column i - 1. It returns the entry with the smallest
 * error estimate seen so far. errorEstimate_, order_ and tableau_ then stay for the properties to
 * read until the next call. Tolerance and MaximumOrder may be changed between calls; setting
 * MaximumOrder also resizes the tableau.
 */
using System;

namespace CenterSpace.NMath.Core
{
  #region Ridders

  ///<summary>
  ///Estimates the derivative of a given order using
  ///Ridders' method.
  ///</summary>
  ///<body>
  ///<para>
  ///Ridders' method computes a tabular sequence of finite difference estimates. 
  /// A finite difference step size <i>h</i> is initally chosen. Successive 
  ///differentiation estimates D<subscript>i,0</subscript> are computed with
  ///step sizes <i>h</i>, <i>h</i> / <i>den</i>, 
  /// <i>h</i> / <i>den</i><superscript>2</superscript>, ... In this sequence 
  ///each new calculation of the first derivative is used to perform 
  ///a Neville's algorithm extrapolation of all previously computed
  ///D<subscript>i,j</subscript> in the sequence.
  ///The error estimate of the tableau of estimates is 
  ///returned in <see cref="ErrorEstimate"/>, the Tableau of estimates produced
  /// in the most recent call to <see cref="Differentiate(OneVariableFunction,double)"/> is 
  ///returned in <see cref="Tableau"/> and the maximum order of  
  ///the calculation in <see cref="Order"/>.
  ///</para>
  /// <para>
  /// The triangular structure of successive extrapolations produced by Neville's 
  /// algorithm is stored in an upper triangular matrix, e.g. after 4 iterations, the 
  /// variable  <see cref="Tableau"/> contains: 
  /// </para>
  /// <latex>
  /// \bm{D} = \begin{bmatrix}
  /// D_{0,0} & D_{0,1} &D_{0,2} & D_{0,3} \\
  /// 0     & D_{1,0} &D_{1,1} & D_{1,2} \\
  /// 0     & 0     &D_{2,0} & D_{2,1} \\
  /// 0     & 0     &0     & D_{3,0} 
  /// \end{bmatrix}
  /// </latex>
  ///<para>where D<subscript>i,0</subscript> is the value of the derivative at step 
  ///<i>h</i> / <i>den</i><superscript>i</superscript>. D<subscript>0,3</subscript> is,
  ///therefore, the best estimate of the derivative.</para>
  ///</body>
  public class RiddersDifferentiator : IDifferentiator, ICloneable
  {
    /// <summary>
    /// Initial step size h for the first central difference.
    /// </summary>
    const double STEP_SIZE = 0.1;
    /// <summary>
    /// Each column divides h by DECREASE, so the Neville factors are powers of DECREASE_SQUARED.
    /// </summary>
    const double DECREASE = 1.4;
    const double DECREASE_SQUARED = DECREASE*DECREASE;
    /// <summary>
    /// A new diagonal entry that differs from the previous one by more than SAFE times the best
    /// error ends the iteration.
    /// </summary>
    const int SAFE = 2;

    /// <summary>
    /// These defaults are static and settable through DefaultMaxOrder and DefaultTolerance, so a
    /// change affects every instance built later without explicit values.
    /// </summary>
    static int DEFAULT_MAX_ORDER = 30;
    static double DEFAULT_TOLERANCE = 1e-08;

    #region Constructors

    ///<include file='code_examples.xml' path='docs/fcode[@file="RiddersDifferentiator.cs" and @name="RiddersDifferentiator_Constructor"]/*' />
    public RiddersDifferentiator()
      : this(DEFAULT_TOLERANCE)
    { }

    /// <summary>
    /// Constructs a NMath <see cref="RiddersDifferentiator"/> with
    /// a specified estimate tolerance.
    /// </summary>
    /// <param name="tolerance">The relative error goal.</param>
    public RiddersDifferentiator(double tolerance)
      : this(tolerance, DEFAULT_MAX_ORDER)
    { }

    /// <summary>
    /// Constructs a NMath <see cref="RiddersDifferentiator"/> with
    /// a specified maximum order.
    /// </summary>
    /// <param name="maximumOrder">The maximum order of the differentiation algorithm.</param>
    public RiddersDifferentiator(int maximumOrder)
      : this(DEFAULT_TOLERANCE, maximumOrder)
    { }

    /// <summary>
    /// Constructs a NMath <see cref="RiddersDifferentiator"/> with
    /// a specified estimate tolerance and maximum order.
    /// </summary>
    /// <param name="tolerance">The relative error goal.</param>
    /// <param name="maximumOrder">The maximum order of the differentiation algorithm.</param>
    public RiddersDifferentiator(double tolerance, int maximumOrder)
    {
      tolerance_ = tolerance;
      maximumOrder_ = maximumOrder;
      // Column i uses rows 0 to i, so a maximumOrder_ by maximumOrder_ matrix holds every column
      // the loop can reach.
      tableau_ = new DoubleMatrix(maximumOrder_, maximumOrder_);
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the default maximum order of the differentiation algorithm.
    /// </summary>
    /// <include file='codedoc_help.xml' path='//property[@name="DefaultMaxOrder"]/*'/>
    public static int DefaultMaxOrder
    {
      get { return DEFAULT_MAX_ORDER; }
      set { DEFAULT_MAX_ORDER = value; }
    }

    /// <summary>
    /// Gets or sets the default estimate tolerance.
    /// </summary>
    /// <include file='codedoc_help.xml' path='//property[@name="DefaultTolerance"]/*'/>
    public static double DefaultTolerance
    {
      get { return DEFAULT_TOLERANCE; }
      set { DEFAULT_TOLERANCE = value; }
    }

    /// <summary>
    /// Gets or sets the maximum order of the differentiation algorithm.
    /// </summary>
    /// <include file='codedoc_help.xml' path='//property[@name="MaximumOrder"]/*'/>
    public int MaximumOrder
    {
      get { return maximumOrder_; }
      set
      {
        maximumOrder_ = value;
        // Keeps the tableau sized to the new order, since Differentiate indexes up to
        // maximumOrder_ - 1 in both dimensions, and the last order within the columns it keeps.
        tableau_.Resize(maximumOrder_, maximumOrder_);
        if(order_ > maximumOrder_)
          order_ = maximumOrder_;
      }
    }

    /// <summary>
    /// Gets or sets the relative error goal.
    /// </summary>
    /// <include file='codedoc_help.xml' path='//property[@name="Tolerance"]/*'/>
    public double Tolerance
    {
      get { return tolerance_; }
      set { tolerance_ = value; }
    }

    ///<summary>
    ///Returns the tableau of estimates as an upper triangular matrix.
    ///</summary>
    ///<body>
    ///<para>
    ///The Tableau data member contains the values computed
    ///in the last derivative estimate. The triangular structure of
    ///successive extrapolations is stored in an upper triangular matrix, e.g.
    ///after 4 iterations the returned matrix is:</para>
    ///<latex>
    ///\bm{D} = \begin{bmatrix}
    /// D_{0,0} &D_{0,1} &D_{0,2} &D_{0,3} \\
    /// 0     &D_{1,0} &D_{1,1} &D_{1,2} \\
    /// 0     &0     &D_{2,0} &D_{2,1} \\
    /// 0     &0     &0     &D_{3,0} 
    /// \end{bmatrix} 
    ///</latex>
    ///<para>where D<subscript>i,0</subscript> is the value of the derivative at step 
    ///<i>h</i> / <i>den</i><superscript>i</superscript>. D<subscript>0,3</subscript> is,
    ///therefore, the best estimate of the derivative.</para>
    ///</body>
    public DoubleMatrix Tableau
    {
      get
      {
        // Before the first call order_ is -1, and no tableau is returned.
        if(order_ < 1)
          return null;
        // The leading order_ by order_ block of tableau_, which covers the columns filled by the
        // last call.
        Slice r = new Slice(0, order_);
        return tableau_[r, r];
      }
    }

    /// <summary>
    /// Returns the number of iterations taken in the last derivative estimate.
    /// </summary>
    /// <body>
    /// <para>
    /// This is, effectively, the order of the extrapolation. A value of
    /// -1 is returned if the derivative has not yet been computed.
    /// </para>
    /// </body>
    public int Order
    {
      get { return order_; }
    }

    /// <summary>
    /// Returns the error estimate associated with the
    /// best derivative estimate computed in the last
    /// call to one of the <see cref="Differentiate(OneVariableFunction,double)"/> methods.
    /// </summary>
    /// <include file='codedoc_help.xml' path='//property[@name="ErrorEstimate"]/*'/>
    /// <include file='codedoc_help.xml' path='//apilink[@name="Romberg.ErrorEstimate"]/*'/>
    public double ErrorEstimate
    {
      get { return errorEstimate_; }
    }

    /// <summary>
    /// Returns true if the error estimate associated with the last estimate
    /// is less than the <see cref="Tolerance"/> of the differentiator.
    /// </summary>
    public bool ToleranceMet
    {
      // errorEstimate_ starts as NaN, and every comparison with NaN is false, so this is false
      // before the first call.
      get { return errorEstimate_ <= tolerance_; }
    }
    #endregion
    #region Requirements


    /// <overloads>
    /// <summary>
    /// Differentiates the given function.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Computes the first derivative of a given function <i>f</i> at a point <i>x</i>
    /// using Ridders' method of rational function extrapolation.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The number of function evaluations used in Ridders' method is 
    /// 2 * <see cref="MaximumOrder"/>. 
    /// </para>
    ///<para>
    ///The error estimate of the Ridders tableau of estimates is 
    ///returned in <see cref="ErrorEstimate"/>, the array of estimates produced
    /// in the most recent call to <see cref="Differentiate(OneVariableFunction,double)"/> is 
    ///returned in <see cref="Tableau"/> and the maximum number of iterations
    /// used in the calculation in <see cref="Order"/>.
    ///</para>
    /// </remarks>
    /// <param name="f">The function to differentitate.</param>
    /// <param name="x">The point at which to compute the first derivative.</param>
    /// <return>The first derivative of the given function at the point.</return> 
    public double Differentiate(OneVariableFunction f, double x)
    {
      double err, best;
      // Central differences (f(x+h) - f(x-h))/(2h) start at h = 0.1.
      double h = STEP_SIZE;

      // Compute first estimate at h
      tableau_[0, 0] = ( f.Function( x + h ) - f.Function( x - h ) ) / ( 2 * h );
      // dd holds the best estimate so far. With MaximumOrder 1 the loop never runs, and this first
      // central difference is returned with errorEstimate_ at double.MaxValue.
      double dd = tableau_[0, 0];
      // Starting at the largest double lets the first extrapolation always become the best
      // estimate.
      errorEstimate_ = double.MaxValue;
      // The first column alone is filled until the loop adds more.
      order_ = 1;
      // Example: for f(x) = x*x every central difference is exactly 2x, so at i = 1 the
      // extrapolation gives 2x with error 0. With a positive tolerance the call then returns with
      // order_ 2.
      for(int i = 1; i < maximumOrder_; i++)
      {
        // order_ counts filled columns, and each column costs two function evaluations, so a call
        // makes 2*order_ evaluations.
        order_ = i + 1;
        h /= DECREASE;
        // Compute estimate at new smaller step size
        tableau_[0, i] = ( f.Function( x + h ) - f. Function( x - h ) ) / ( 2 * h );
        // fac restarts at 1.96 for every column.
        double fac = DECREASE_SQUARED;
        // Do Neville's algorithm extrapolation.
        for(int j = 1; j <= i; j++)
        {
          // Each level removes the next even power of h from the error, with fac equal to 1.96^j.
          // For j = 1 the entry is (1.96*D[0,i] - D[0,i-1])/0.96.
          tableau_[j, i] = ( tableau_[j - 1, i]*fac - tableau_[j - 1, i - 1] ) / ( fac - 1 );
          fac *= DECREASE_SQUARED;

          // The error of a new entry is the larger of its differences from its two parents. The <=
          // test lets a later entry with equal error replace the best one.
          err = Math.Max( System.Math.Abs( tableau_[j, i] - tableau_[j - 1, i] ),
            Math.Abs( tableau_[j, i] - tableau_[j - 1, i - 1] ) );
          if(err <= errorEstimate_)
          {
            errorEstimate_ = err;
            dd = tableau_[j, i];
          }
        }
        // We used two new function evaluations in this loop
        // Have we reached Tolerance, or has the error grown
        // so that further steps will not help.
        if( tolerance_ > 0 &&
          ( Math.Abs( tableau_[i, i] - tableau_[i-1, i-1] ) > SAFE * errorEstimate_ || // error is growing
          errorEstimate_ <= tolerance_ )
          ) 
          return dd; // we are close enough or the error is growing
      }
      // Reached when no early return fired, which includes every call with a non-positive
      // tolerance, after all maximumOrder_ columns have been computed.
      return dd; // return best estimate
    }

    #endregion

    #region ICloneable Members

    /// <summary>
    /// Creates a deep copy of this NMath.Differentiator.RiddersDifferentiator
    /// </summary>
    /// <returns>A deep copy of this NMath.Differentiator.RiddersDifferentiator</returns>
    public object Clone()
    {
      // Built with the tolerance only, which allocates a tableau of the default order. That
      // tableau is replaced by a clone of this one and maximumOrder_ is copied, so the copy
      // matches this object's order.
      RiddersDifferentiator z = new RiddersDifferentiator( tolerance_ );
      z.order_ = order_;
      z.errorEstimate_ = errorEstimate_;
      z.maximumOrder_ = maximumOrder_;
      z.tableau_ = (DoubleMatrix) tableau_.Clone();
      return z;
    }
    #endregion

    #region Fields

    int maximumOrder_;
    double tolerance_;
    DoubleMatrix tableau_ = null;
    /// <summary>
    /// NaN until the first call sets it.
    /// </summary>
    double errorEstimate_ = double.NaN;
    /// <summary>
    /// -1 until a call fills at least two columns; Tableau returns null while it is below 1.
    /// </summary>
    int order_ = -1;
    #endregion
  }

  #endregion
}
