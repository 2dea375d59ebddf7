/*
 * Integrates a function over [a, b] by Romberg's method: trapezoid estimates with 1, 2, 4, ...
 * panels, refined by Richardson extrapolation through Neville's algorithm. Integrate keeps
 * function values for the finest grid of 2^maximumOrder_ panels in one vector and reads each
 * coarser grid through a strided view of it. Row n2 of tableau_ holds the trapezoid estimate with
 * 2^n2 panels in column 0 and its extrapolations in columns 1 to n2. The result, its error
 * estimate and the number of halvings stay in fields that the properties read until the next call.
 */
using System;

namespace CenterSpace.NMath.Core
{
  #region Romberg

  ///<summary>
  ///Computes the definite integral of a given one variable
  /// function within a specified interval using the Romberg 
  /// method.
  ///</summary>
  ///<body>
  ///<para>
  ///Romberg's method is an ingeneous application of the trapezoid rule 
  ///and Richardson extrapolation.  Basically, the trapezoid
  ///rule is recursively applied with an increasing number of panels. 
  /// Neville's algorithm for polynomial extrapolation is used to obtain
  /// a more accurate estimate of the integral from the rapidly converging 
  /// body of trapezoid rule results.
  ///</para>
  ///<para>
  ///The maximum number of panels used in the Romberg calulation is given
  /// by the <see cref="MaximumOrder"/> property.
  ///</para>
  ///</body>
  public class RombergIntegrator : IIntegrator, ICloneable
  {
    /// <summary>
    /// These defaults are static and settable through the Default properties, so a change affects
    /// only instances constructed later without explicit values.
    /// </summary>
    static int DEFAULT_MAX_ORDER = 20;
    static double DEFAULT_TOLERANCE = 1e-08;

    #region Constructors

    ///<include file='code_examples.xml' path='docs/fcode[@file="RombergIntegrator.cs" and @name="RombergIntegrator_Constructor"]/*' />
    public RombergIntegrator()
      : this(DEFAULT_TOLERANCE, DEFAULT_MAX_ORDER)
    { }

    /// <summary>
    /// Constructs a NMath <see cref="RombergIntegrator"/> with
    /// a specified error tolerance.
    /// </summary>
    /// <param name="tolerance">The relative error goal.</param>
    public RombergIntegrator(double tolerance)
      : this(tolerance, DEFAULT_MAX_ORDER)
    { }

    /// <summary>
    /// Constructs a NMath <see cref="RombergIntegrator"/> with
    /// a specified maximum order.
    /// </summary>
    /// <param name="maximumOrder">The maximum order of the integration algorithm.</param>
    public RombergIntegrator(int maximumOrder)
      : this(DEFAULT_TOLERANCE, maximumOrder)
    { }

    /// <summary>
    /// Constructs a NMath <see cref="RombergIntegrator"/> with
    /// a specified error tolerance and maximum order.
    /// </summary>
    /// <param name="tolerance">The relative error goal.</param>
    /// <param name="maximumOrder">The maximum order of the integration algorithm.</param>
    public RombergIntegrator(double tolerance, int maximumOrder)
    {
      tolerance_ = tolerance;
      maximumOrder_ = maximumOrder;
      // Row and column 0 hold the one-panel trapezoid, so maximumOrder_ halvings need
      // maximumOrder_ + 1 of each.
      tableau_ = new DoubleMatrix(maximumOrder_ + 1, maximumOrder_ + 1);
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the default maximum order of the integration algorithm.
    /// </summary>
    /// <include file='codedoc_help.xml' path='//property[@name="DefaultMaxOrder"]/*'/>
    public static int DefaultMaxOrder
    {
      get { return DEFAULT_MAX_ORDER; }
      set { DEFAULT_MAX_ORDER = value; }
    }

    /// <summary>
    /// Gets or sets the default error tolerance.
    /// </summary>
    /// <include file='codedoc_help.xml' path='//property[@name="DefaultTolerance"]/*'/>
    public static double DefaultTolerance
    {
      get { return DEFAULT_TOLERANCE; }
      set { DEFAULT_TOLERANCE = value; }
    }

    /// <summary>
    /// Gets or sets the maximum order of the integration algorithm.
    /// </summary>
    /// <include file='codedoc_help.xml' path='//property[@name="MaximumOrder"]/*'/>
    public int MaximumOrder
    {
      get { return maximumOrder_; }
      set
      {
        maximumOrder_ = value;
        // Keeps the tableau one larger than the order in each dimension, as the constructor does,
        // and the last order within the rows and columns the resize keeps.
        tableau_.Resize(maximumOrder_ + 1, maximumOrder_ + 1);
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
    ///Returns a triangular matrix of [<i>m+1</i>,<i>m+1</i>] values
    ///after integrating with <i>m</i> panels.
    ///</summary>
    ///<body>
    ///<para>
    ///The Tableau data member contains the values computed
    ///in the Romberg integrations. The triangular structure of
    ///successive extrapolations is stored in an upper triangular matrix, e.g.
    ///after 3 iterations the returned matrix is:</para>
    ///<latex>
    ///\bm{R} = \begin{bmatrix}
    /// R_{0,0} &R_{0,1} &R_{0,2} &R_{0,3} \\
    /// 0     &R_{1,0} &R_{1,1} &R_{1,2} \\
    /// 0     &0     &R_{2,0} &R_{2,1} \\
    /// 0     &0     &0     &R_{3,0} 
    /// \end{bmatrix} 
    ///</latex>
    ///<para>where R<subscript>i,0</subscript> is the obtained by application of the Trapezoid
    /// rule with <i>i</i> panels. Successive columns of the matrix 
    ///are computed by a Neville's algorithm Richardson extrapolation.
    /// R<subscript>0,3</subscript> is,
    ///therefore, the best estimate of the integral.</para>
    ///</body>
    public DoubleMatrix Tableau
    {
      get
      {
        if(order_ < 0)
          return null;
        // The leading order_ + 1 by order_ + 1 block of tableau_, rows and columns 0 to order_.
        Slice r = new Slice(0, order_ + 1);
        return tableau_[r, r];
      }
    }

    /// <summary>
    /// Returns the error estimate associated with the last Romberg
    /// integration
    /// </summary>
    public double RombergErrorEstimate
    {
      get { return errorEstimate_; }
    }

    /// <summary>
    /// Returns the number of iterations taken in the last integration.
    /// </summary>
    /// <body>
    /// <para>
    /// This is, effectively, the order of the Romberg method. A value of
    /// -1 is returned if the integrator has not yet
    /// integrated a function.
    /// </para>
    /// </body>
    public int Order
    {
      get { return order_; }
    }

    /// <summary>
    /// Returns the best estimate via the Trapezoid
    /// method from the last integration.
    /// </summary>
    /// <body>
    /// <para>
    /// If tableau is the matrix returned by <see cref="Tableau"/>, then this
    /// property returns <c>tableau.array[Order,0]</c>.
    /// </para>
    /// </body>
    public double TrapezoidEstimate
    {
      // Column 0 of row order_: the trapezoid estimate with 2^order_ panels.
      get { return Estimate(0, order_); }
    }

    /// <summary>
    /// Returns the best estimate via the Simpson
    /// method from the last integration.
    /// </summary>
    /// <body>
    /// <para>
    /// If tableau is the matrix returned by <see cref="Tableau"/>, then this
    /// property returns <c>tableau.array[Order,1]</c>.
    /// </para>
    /// </body>
    public double SimpsonEstimate
    {
      // Column 1 of the last row. When no halving took place, that entry still holds the NaN the
      // tableau was filled with.
      get { return Estimate(1, order_); }
    }

    /// <summary>
    /// Returns the best estimate via the Romberg
    /// method from the last integration.
    /// </summary>
    /// <body>
    /// <para>
    /// If tableau is the matrix returned by <see cref="Tableau"/>, then this
    /// property returns <c>tableau.array[Order,Order]</c>.
    /// </para>
    /// </body>
    public double RombergEstimate
    {
      // The last diagonal entry, which is the value Integrate returned.
      get { return tableau_[order_, order_]; }
    }

    /// <summary>
    /// Returns true if the error estimate associated with the last estimate
    /// is less than the <see cref="Tolerance"/> of the intgrator.
    /// </summary>
    public bool ToleranceMet
    {
      // False before any integration, because errorEstimate_ starts as NaN.
      get { return errorEstimate_ <= tolerance_; }
    }
    #endregion

    #region Requirements

    /// <overloads>
    /// <summary>
    /// Integrates the given function between the given limits.
    /// </summary>
    /// </overloads>
    /// <section>
    /// <para>
    /// Integrates the given function between the given limits using the
    /// Romberg method.
    /// </para>
    /// </section>
    /// <summary>
    /// Integrates the given function between the given limits using
    /// Romberg's method.
    /// </summary>
    /// <remarks>
    /// The Romberg algorithm is applied with at most 2^<see cref="MaximumOrder"/> 
    /// panels. Its possible to terminate the Romberg method when the estimated error associated
    /// with the integral is sufficently small using the
    /// <see cref="Tolerance"/> property.
    ///
    /// </remarks>
    /// <param name="function">The wrapper of the function to integrate.</param>
    /// <param name="a">Lower limit.</param>
    /// <param name="b">Upper limit.</param>
    /// <return>The definite integral of the given function between the limits.</return>
    public double Integrate(
      OneVariableFunction function, double a, double b)
    {
      NMathFunctions.DoubleUnaryFunction f = function.Function;
      int n = 1;
      double del = b - a;
      double s;
      // The finest grid: maximumOrder_ 3 gives 8 panels and 9 stored function values, and the
      // default order 20 stores 2^20 + 1 values.
      int maxpanels = (int) Math.Pow( 2, maximumOrder_ );
      DoubleVector fpnts = new DoubleVector( maxpanels + 1 );
      fpnts[0] = f( a );
      // The endpoints are stored at both ends of the finest grid, which every strided view
      // includes.
      fpnts[fpnts.Length - 1] = f( b );
      // A fresh tableau filled with NaN on each call, so entries this call does not reach read as
      // NaN.
      tableau_ = new DoubleMatrix( maximumOrder_ + 1, maximumOrder_ + 1, double.NaN );
      tableau_[0, 0] = 0.5 * del * ( fpnts[0] + fpnts[fpnts.Length - 1] );
      // Set above any tolerance, a tolerance of 0 included, so that the loop does not stop before
      // the first halving.
      errorEstimate_ = double.MaxValue;
      int n2 = 0;
      int j,k;
      double ss = tableau_[0,0];
      // stride is the spacing, in fpnts indices, of the current grid. It halves on each pass until
      // it reaches 1 at the finest grid.
      int stride = maxpanels;
      DoubleVector panelPoints;
      // A Range held as a Slice. The later call Set(1, n - 1, 1) dispatches to the Range override
      // and therefore selects indices 1 through n - 1.
      Slice range = new Range( 0, 1 );
      for(;;)
      {
        // If Tolerance for n2th order estimate of integral
        // Or maximum number of iterations reached, stop and return
        // n2th order estimate
        if(errorEstimate_ <= tolerance_ || n2 == maximumOrder_)
        {
          // Stops once the estimate meets the tolerance or all maximumOrder_ halvings are done; ss
          // then holds the last diagonal entry.
          break;
        }
        n2++;
        // Doubling n while halving del and stride keeps n*del = b - a and n*stride = maxpanels.
        n <<= 1; // Start next iteration.
        del /= 2; // Start next trapezoid rule integration.
        stride /= 2;
        // View of the function points at the current panel spacing
        range.Set( 0, Position.End, stride );
        // With maximumOrder_ 3 and n = 2, stride 4 makes the view cover indices 0, 4 and 8 of
        // fpnts, so panelPoints has n + 1 entries.
        panelPoints = fpnts[range];
        for(j = 1; j <= n; j++)
        {
          // Writing through the view stores each value in fpnts at its place on the finest grid,
          // including the point at b when j = n.
          panelPoints[j] = f(a + j * del);
        }
        // Perform trapezoid rule
        s = 0.5 * (panelPoints[0] + panelPoints[n]);
        // Trapezoid rule: half of each endpoint plus the interior points 1 to n - 1, all
        // multiplied by del.
        range.Set( 1, n - 1, 1 );
        s += NMathFunctions.Sum( panelPoints[range] );
        // Second order estimate
        tableau_[n2, 0] = del * s;
        // Do Neville's algorithm
        double fac = 4.0;
        for(k = 1; k <= n2; k++)
        {
          // Each level removes the next power of the squared panel width, with fac equal to 4^k. k
          // = 1 gives Simpson's rule (4*T2 - T1)/3, and later levels use 16, 64 and so on.
          tableau_[n2, k] = ( fac * tableau_[n2, k - 1] - tableau_[n2 - 1, k - 1] ) / ( fac - 1.0 );
          fac *= 4.0;
        }
        ss = tableau_[n2, n2];
        // Compute error as maximum of the slopes along the upper and lower diagonal
        double d1 = Math.Abs(ss - tableau_[n2-1,n2-1] );
        // d1 compares the new diagonal entry with the previous row's diagonal, and d2 compares it
        // with the entry to its left. The larger one becomes the error estimate tested at the top
        // of the loop.
        double d2 = Math.Abs(ss-tableau_[n2,n2-1]);
        errorEstimate_ = d1 > d2 ? d1 : d2;
      }
      // order_ is the number of halvings, so row order_ is the last row filled.
      order_ = n2;
      return ss; // Return the best estimate
    }
    #endregion

    #region ICloneable Members

    /// <summary>
    /// Creates a deep copy of this NMath.Integrator.RombergIntegrator
    /// </summary>
    /// <returns>A deep copy of this NMath.Integrator.RomberIntegrator</returns>
    public object Clone()
    {
      RombergIntegrator r = new RombergIntegrator( tolerance_, maximumOrder_ );
      r.errorEstimate_ = errorEstimate_;
      r.order_ = order_;
      // Replaces the freshly allocated tableau with a clone of this one, so the last results
      // travel with the copy.
      r.tableau_ = (DoubleMatrix) tableau_.Clone();
      return r;
    }
    #endregion

    #region Private Members

    /// <summary>
    /// Reads row panels and column order, so the arguments come in the reverse order of the
    /// indexing.
    /// </summary>
    double Estimate(int order, int panels )
    {
      return tableau_[panels, order];
    }
    #endregion

    #region Fields

    int maximumOrder_;
    double tolerance_;
    double errorEstimate_ = double.NaN;
    int order_ = -1;
    DoubleMatrix tableau_ = null;
    #endregion
  }

  #endregion
}
