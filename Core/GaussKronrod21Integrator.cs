/*
 * Estimates the integral of a one-variable function over [lower, upper] with a 21-point
 * Gauss–Kronrod rule. The 10-point Gauss result and an error estimate come from the same function
 * evaluations. Integrate sets the interval's center and half-length and evaluates the function at
 * the center. It then computes the Gauss sum, which leaves five symmetric pair sums in
 * functionValues_, appends five Kronrod pair sums, and weights all ten plus the center to get the
 * returned value. GetErrorEstimates then rescales the difference between the two sums into
 * RelativeErrorEstimate, and each call overwrites these fields, so the properties describe the
 * last call only.
 */
using System;

namespace CenterSpace.NMath.Core
{
/// <summary>
/// Numerical integration using an embedded Gauss-Konrod quadrature rule.
/// </summary>
/// <remarks>
/// <para>
/// One of the most useful numerical rules is the Gauss quadrature formula.
/// When used with the appropriate weight function, Gauss quadrature can be
/// an extremely accurate rule for integrating a wide class of functions.
/// However, a disadvantage of the rule is that the function must be
/// evaluated at n interior abscissae to produce a result that is accurate to
/// 2n+1 degrees.  Since no interior points are shared between the two
/// estimates, no information obtained in the computation of the n-point
/// estimate can be used to form the 2n+1 estimate.  However, using the
/// Gauss-Konrod formulas, only n+1 additional function evaluations are
/// required and an error estimate is obtained along with an estimate that
/// is accurate to 3n+1 degrees.
/// </para>
/// <para>
/// This class calculates the Gauss-Konrod 21 point estimate accurate to
/// 31 degrees and its associated error estimate.  The absiccae used in the
/// estimates are shown below.
/// </para>
/// <code>
///                 -------------
///                |             |
/// ---------------|-------------|-----------------
/// -1       -0.9956 -0.8650  0    0.8650  0.9956 1
/// </code>
/// <para>
/// The 10 Gauss nodes are marked by the vertical dotted lines.  The 10
/// additional points used to calculate the 31 degree estimate are marked
/// by the dots.  The function is evaluated at the 21 points and the 10 point
/// Gauss estimate is calculated.
/// The two estimates are used to create an error estimate.
/// </para>
/// <para>
/// Hence, the 21 point estimates and the error estimate for
///
/// <i>Q</i> [ <i>a</i>, <i>b</i> ] <i>f</i> (<i>x</i>) <i>dx</i>
///
/// are:
///
/// <i>G<sub>10</sub></i> = (<i>b</i>-<i>a</i>)/2 [ <i>w<sub>1</sub></i>
/// (<i>f(x<sub>1</sub>)</i> + <i>f(x<sub>9</sub>)</i>) + <i>w<sub>2</sub></i>
/// (<i>f(x<sub>2</sub>)</i> + <i>f(x<sub>8</sub>)</i>) + ... +
/// <i>w<sub>5</sub></i> (<i>f(x<sub>5</sub>)</i> + <i>f(x<sub>6</sub>)</i>)
/// ]<br/>
/// <i>K<sub>21</sub></i> = <i>G<sub>10</sub></i> +
/// (<i>b</i>-<i>a</i>)/2 [ <i>w'<sub>1</sub></i>
/// (<i>f(x'<sub>1</sub>)</i> + <i>f(x'<sub>9</sub>)</i>) +
/// <i>w'<sub>2</sub></i> (<i>f(x'<sub>2</sub>)</i> +
/// <i>f(x'<sub>8</sub>)</i>) + ... +
/// <i>w'<sub>10</sub></i> (<i>f(x'<sub>5</sub>)</i> +
/// <i>f(x'<sub>6</sub>)</i>) ]<br/>
/// <i>E</i> = |<i>G<sub>10</sub></i> - <i>K<sub>21</sub></i>|
/// </para>
/// </remarks>
public class GaussKronrod21Integrator : IIntegrator, ICloneable
{
  /// <summary>
  /// Spacing of doubles at 1.0, which is 2^-52. RescaleError also uses double.Epsilon, which is the
  /// smallest positive double and not this value.
  /// </summary>
  static readonly double machineEpsilon = 2.220446049250313e-16;

  // store these so properties can access
  protected double relativeErrorEstimate_ = double.NaN;
  /// <summary>
  /// Rescaled difference between the Gauss and Kronrod results from the last Integrate call; NaN
  /// before any call.
  /// </summary>
  public double RelativeErrorEstimate
  {
    get { return relativeErrorEstimate_; }
  }

  /// <summary>
  /// The 10-point Gauss result from the last call; NaN before any call.
  /// </summary>
  protected double previousEstimate_ = double.NaN;
  public double PreviousEstimate
  {
    get { return previousEstimate_; }
  }

  /// <summary>
  /// Interval state set by InitialEstimate and read by Translate, by Integrate and by the error
  /// code. The half-length is negative when upper &lt; lower.
  /// </summary>
  protected double intervalHalfLength_;
  protected double intervalCenter_;
  protected double functionValueAtCenter_;
  /// <summary>
  /// Integrals of absolute values built from the pair sums, scaled by |half-length|. The first uses
  /// the values themselves, the second the values minus the mean; RescaleError uses both.
  /// </summary>
  protected double absFunctionEstimate_;
  protected double absScaledFunctionEstimate_;

  /// <summary>
  /// Only the positive half of each symmetric node set is stored, in decreasing order, and
  /// TranslateNodesToInterval mirrors it. In weightsGK21_, entries 0–4 weight the Gauss-node pair
  /// sums, 5–9 the Kronrod-node ones and the last the center, matching the order functionValues_ is
  /// filled. Static readonly fixes only the references, so changing these vectors' contents would
  /// affect every instance.
  /// </summary>
  protected readonly static DoubleVector
    nodesG10_ = new DoubleVector(
      0.9739065285171717,
      0.8650633666889845,
      0.6794095682990244,
      0.4333953941292472,
      0.14887433898163122 ),
    weightsG10_ = new DoubleVector(
      0.06667134430868814,
      0.1494513491505806,
      0.21908636251598204,
      0.26926671930999635,
      0.29552422471475287 ),
    nodesGK21_ = new DoubleVector(
      0.9956571630258081,
      0.9301574913557082,
      0.7808177265864169,
      0.5627571346686047,
      0.2943928627014602 ),
    weightsGK21_ = new DoubleVector(
      0.032558162307964725,
      0.07503967481091996,
      0.10938715880229764,
      0.13470921731147334,
      0.14773910490133849,
      0.011694638867371874,
      0.054755896574351995,
      0.0931254545836976,
      0.12349197626206584,
      0.14277593857706009,
      0.1494455540029169 );

  /// <summary>
  /// Pair sums f(c - h x) + f(c + h x): five for the Gauss nodes after GetGauss10PointEstimate, and
  /// ten once the Kronrod step appends its five.
  /// </summary>
  protected DoubleVector functionValues_;

  private NMathFunctions.DoubleUnaryFunction translate_;

  public GaussKronrod21Integrator()
  {
    // Bound to this instance, so Translate reads the interval fields that are current at call
    // time. Clone builds its copy through this constructor, so the copy gets its own binding.
    translate_ = new NMathFunctions.DoubleUnaryFunction( this.Translate );
  }

  public virtual double Integrate( OneVariableFunction function,
    double lower, double upper )
  {
    return InitialEstimate( function, lower, upper );
  }

  public virtual object Clone()
  {
    // Copies only the two reported results; the next Integrate call sets the interval state and
    // functionValues_.
    GaussKronrod21Integrator integrator = new GaussKronrod21Integrator();
    integrator.relativeErrorEstimate_ = relativeErrorEstimate_;
    integrator.previousEstimate_ = previousEstimate_;

    return integrator;
  }

  protected double InitialEstimate( OneVariableFunction function,
    double lower, double upper )
  {
    // For [0, 2] the half-length is 1 and the center 1, so node 0.5 maps to 1.5. Reversing the
    // limits negates the half-length, and with it the sign of both estimates.
    intervalHalfLength_ = 0.5 * (upper - lower);
    intervalCenter_ = 0.5 * (upper + lower);

    // evaluate the midpoint
    functionValueAtCenter_ = function.Function( intervalCenter_ );

    // store the G10 estimate
    previousEstimate_ = GetGauss10PointEstimate( function );

    // get K21 estimate
    double resultGK21 = Integrate( function, nodesGK21_, weightsGK21_ );

    // get error estimates
    GetErrorEstimates( lower, upper, resultGK21 );
    return resultGK21;
  }

  /// <summary>
  /// Must run after GetGauss10PointEstimate, which resets functionValues_ to its five Gauss pair
  /// sums. Called alone, it would find functionValues_ null or holding an earlier call's values.
  /// </summary>
  protected double Integrate( OneVariableFunction function,
    DoubleVector nodes, DoubleVector weights )
  {
    DoubleVector abscissae = TranslateNodesToInterval( nodes );
    abscissae.Transform( function.Function );

    // evaluate the f(x)'s and f(-x)'s
    int i = functionValues_.Length;
    // Grows functionValues_ by one entry per node pair. Each new entry sums a negative abscissa's
    // value with its mirror's: with 10 abscissae, index 0 pairs with 9, 1 with 8, and so on down
    // to 4 with 5.
    functionValues_.Resize( i + abscissae.Length / 2 );
    functionValues_[ new Range( i, Position.End ) ] =
      abscissae[ new Range( 0, abscissae.Length / 2 - 1 ) ] +
      abscissae[ new Range( abscissae.Length - 1, abscissae.Length / 2, -1 ) ];

    // sum the terms
    double result = weights[ weights.Length - 1 ] * functionValueAtCenter_;
    // The center weight is the last entry; the remaining weights line up one-to-one with
    // functionValues_.
    result += NMathFunctions.Dot(
      functionValues_, weights[ new Slice( 0, weights.Length - 1 ) ] );

    return intervalHalfLength_ * result;
  }

  protected double Translate( double x )
  {
    return intervalCenter_ + intervalHalfLength_ * x;
  }

  protected double GetGauss10PointEstimate( OneVariableFunction function )
  {
    DoubleVector abscissae = TranslateNodesToInterval( nodesG10_ );
    abscissae.Transform( function.Function );

    // Assigning a new vector discards the previous call's pair sums, so Integrate appends to a
    // fresh five-element list.
    functionValues_ =
      abscissae[ new Range( 0, (abscissae.Length)/2 - 1 ) ] +
      abscissae[ new Range( abscissae.Length - 1, (abscissae.Length)/2, -1 ) ];

    // The center is not a 10-point Gauss node, so functionValueAtCenter_ plays no part in this
    // sum.
    return NMathFunctions.Dot(
      weightsG10_, functionValues_ ) * intervalHalfLength_;
  }

  protected double RescaleError( double error )
  {
    // Rescales |G10 - K21| against absScaledFunctionEstimate_ as scale * min(1, (200 * error /
    // scale)^1.5). With scale 1, an error of 0.001 becomes about 0.089, while 0.01 gives 2^1.5 > 1
    // and is capped at 1. A zero error or a zero scale skips this step.
    error = Math.Abs( error );

    if ( (absScaledFunctionEstimate_ != 0.0) && (error != 0.0) )
    {
      double dprec = Math.Pow( 
        200.0 * error / absScaledFunctionEstimate_, 1.50 );

      if ( dprec < 1.0 )
        error = absScaledFunctionEstimate_ * dprec;
      else
        error = absScaledFunctionEstimate_;
    }

    // Then sets a floor of 50 machine epsilons times absFunctionEstimate_, about 1.1e-14 when that
    // estimate is 1. It applies only when the estimate is large enough that the floor is not below
    // the smallest positive double.
    if ( absFunctionEstimate_ > 
      double.Epsilon / (50.0 * machineEpsilon) )
    {
      double dErrorBnd = 50.0 * machineEpsilon * absFunctionEstimate_;

      if ( dErrorBnd > error )
        error = dErrorBnd;
    }

    return error;
  }

  private DoubleVector TranslateNodesToInterval( DoubleVector nodes )
  {
    // flip the nodes around 0 and reverse the order
    DoubleVector abscissae = new DoubleVector( 2 * nodes.Length );
    // For five nodes this yields -n0..-n4, then n4..n0. Because the stored nodes decrease, the ten
    // abscissae ascend, and index k mirrors index 9 - k.
    abscissae[ new Range( 0, nodes.Length - 1 ) ] = -nodes;
    abscissae[ new Range( nodes.Length, Position.End ) ] =
      nodes[ new Range( Position.End, Position.Start, -1 ) ];
    // transform nodes to interval
    abscissae.Transform( translate_ );

    return abscissae;
  }

  private void GetErrorEstimates( double lower, double upper,
    double resultGK21 )
  {
    // absFunctionEstimate_ is estimate of integral of absval of function
    DoubleVector absFunctionValues =
      functionValues_.Apply( NMathFunctions.AbsFunction );
    // Estimates the integral of |f| from the K21 weights: the center term plus each pair sum's
    // absolute value, times |half-length|. It is therefore non-negative for either order of the
    // limits.
    absFunctionEstimate_ =
      weightsGK21_[ weightsGK21_.Length - 1 ] * Math.Abs(
        functionValueAtCenter_ );
    absFunctionEstimate_ += NMathFunctions.Dot( absFunctionValues,
      weightsGK21_[ new Slice( 0, weightsGK21_.Length - 1 ) ] );
    absFunctionEstimate_ *= Math.Abs( intervalHalfLength_ );

    // absScaledFunctionEstimate_ is estimate of integral of absval of
    // function minus its mean value
    double meanValue = 0.5 * resultGK21 / intervalHalfLength_;
    // meanValue is K21 / (upper - lower), the function's average over the interval; twice it is
    // subtracted from each pair sum of two values, and once from the center value, before absolute
    // values are taken. If lower equals upper it is NaN, yet for finite function values the error
    // still comes out 0. Both estimates are 0, so RescaleError skips the scaling for a zero error
    // and the floor for a zero absFunctionEstimate_.
    DoubleVector scaledAbsFunctionValues = functionValues_ - 2.0 * meanValue;
    scaledAbsFunctionValues.Transform( NMathFunctions.AbsFunction );
    absScaledFunctionEstimate_ =
      weightsGK21_[ weightsGK21_.Length - 1 ] * Math.Abs(
        functionValueAtCenter_ - meanValue );
    absScaledFunctionEstimate_ += NMathFunctions.Dot(
      scaledAbsFunctionValues,
      weightsGK21_[ new Slice( 0, weightsGK21_.Length - 1 ) ] );
    absScaledFunctionEstimate_ *= Math.Abs( intervalHalfLength_ );

    // rescale the error estimate
    relativeErrorEstimate_ =
      RescaleError( previousEstimate_ - resultGK21 );
  }
}
}
