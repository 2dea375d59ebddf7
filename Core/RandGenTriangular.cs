/*
 * Produces deviates from a triangular distribution on [lowerBound_, upperBound_] that peaks at
 * mode_, by inverting the cumulative distribution at a uniform deviate from rand_. SetParameters
 * validates and orders the bounds and precomputes range_ and modeStd_, the mode's position scaled
 * to [0,1]. Next works on that standardized triangle and maps the result back to the real
 * interval. Constructors without parameters keep the field defaults, a symmetric triangle on
 * [-1,1] with mode 0. The Fill overloads call Next once per element.
 */
using System;

namespace CenterSpace.NMath.Core
{
  #region Triangular Random Number Generator

  /// <summary>
  /// Triangularly distributed deviate generator.
  /// </summary>
  public class RandGenTriangular : RandomNumberGenerator
  {
    #region Constructors

    /// <include file='code_examples.xml' path='docs/fcode[@file="RandGenTriangular.cs" and @name="Constructors"]/*'/>
    public RandGenTriangular()
      : base()
    {
      // Default uniform source that rand_ wraps; the delegate constructors supply their own.
      defaultRand_ = new RandGenMTwist();
      rand_ = new UniformRandomNumber(defaultRand_.NextDouble);
    }

    /// <summary>
    /// Constructs a NMath triangular deviate generator for a given
    /// lower bound, upper bound and mode.
    /// </summary>
    /// <param name="lb">
    /// The generated random numbers will never be less then this number.
    /// </param> 
    /// <param name="ub">
    /// The generated random numbers will never be greater then this number.
    /// </param>
    /// <param name="m">
    /// The distribution of generated random numbers will have its mode at
    /// this number, i.e. the greatest probabiliity of the deviate taking
    /// a certain value occurs at this number.
    /// </param>
    /// <exception cref="InvalidArgumentException">
    /// The upper bound, the lower bound and the mode must all be distinct.@
    /// The mode must be in between the upper and lower bound.@
    /// </exception>
    public RandGenTriangular(double lb, double ub, double m)
      : this()
    {
      // All validation happens in SetParameters, so invalid arguments throw before the object is
      // usable.
      SetParameters(lb, ub, m);
    }

    /// <summary>
    /// Constructs a triangular deviate generator from a user supplied base
    /// uniform deviate generator.
    /// </summary>
    /// <param name="rand">
    /// A uniform deviate random number generating delegate.
    /// </param>
    /// <seealso cref="CenterSpace.NMath.Core.RandomNumberGenerator.UniformRandomNumber"/>
    public RandGenTriangular(UniformRandomNumber rand)
      : base(rand)
    {
    }

    /// <summary>
    /// Constructs a NMath triangular deviate generator for a given
    /// lower bound, upper bound and mode.
    /// </summary>
    /// <param name="lb">
    /// The generated random numbers will never be less then this number.
    /// </param> 
    /// <param name="ub">
    /// The generated random numbers will never be greater then this number.
    /// </param>
    /// <param name="m">
    /// The distribution of generated random numbers will have its mode at
    /// this number, i.e. the greatest probabiliity of the deviate taking
    /// a certain value occurs at this number.
    /// </param>
    /// <param name="rand">
    /// A uniform deviate random number generating delegate.
    /// </param>
    /// <exception cref="InvalidArgumentException">
    /// The upper bound, the lower bound and the mode must all be distinct.@
    /// The mode must be in between the upper and lower bound.@
    /// </exception>
    public RandGenTriangular(double lb, double ub,
      double m, UniformRandomNumber rand)
      : this(lb, ub, m)
    {
      // The chained constructor already created a RandGenMTwist and validated the parameters; this
      // replaces only the source of uniform deviates.
      rand_ = rand;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the lower bound of the generated distribution.
    /// </summary>
    public double LowerBound
    {
      get { return lowerBound_; }
    }

    /// <summary>
    /// Gets the upper bound of the generated distribution.
    /// </summary>
    public double UpperBound
    {
      get { return upperBound_; }
    }

    /// <summary>
    /// Gets the mode of the generated distribution.
    /// </summary>
    public double Mode
    {
      get { return mode_; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Sets the lower bound, upper bound and mode of the generated random
    /// numbers.
    /// </summary>
    /// <param name="lb">
    /// The generated random numbers will never be less then this number.
    /// </param> 
    /// <param name="ub">
    /// The generated random numbers will never be greater then this number.
    /// </param>
    /// <param name="m">
    /// The distribution of generated random numbers will have its mode at
    /// this number, i.e. the greatest probabiliity of the deviate taking
    /// a certain value occurs at this number.
    /// </param>
    /// <exception cref="InvalidArgumentException">
    /// The upper bound, the lower bound and the mode must all be distinct.@
    /// The mode must be in between the upper and lower bound.@
    /// </exception>
    public void SetParameters(double lb, double ub, double m)
    {
      // Distinctness is checked before the bounds are ordered, so it holds whichever bound is
      // given first. It also keeps range_ non-zero and modeStd_ strictly between 0 and 1.
      if(ub == lb || ub == m || m == lb)
      {
        string msg = String.Format("Lower bound, {0}, upper bound, {1}, and mode, {2}, must all be distinct.",
          lb, ub, m);
        throw new InvalidArgumentException(msg);
      }
      // Reversed bounds are swapped rather than rejected, so (4, 0, 1) is read as lower bound 0,
      // upper bound 4 and mode 1.
      if(ub < lb)
      {
        double tmp = ub;
        ub = lb;
        lb = tmp;
      }
      // The mode is checked against the ordered bounds; since all three values are distinct, it
      // lies strictly inside the interval.
      if(m < lb || m > ub)
      {
        string msg = String.Format("Mode, {0}, must be between the lower bound, {1}, and the upper bound, {2}.",
          m, lb, ub);
        throw new InvalidArgumentException(msg);
      }
      lowerBound_ = lb;
      upperBound_ = ub;
      mode_ = m;
      range_ = upperBound_ - lowerBound_;
      // modeStd_ places the mode on [0,1]: lower bound 0, upper bound 4 and mode 1 give range_ 4
      // and modeStd_ 0.25.
      modeStd_ = (mode_ - lowerBound_)/range_;
    }

    #endregion

    #region Requirements

    /// <overloads>
    /// <summary>
    /// Returns the next deviate.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Returns the next triangular distributed deviate.
    /// </summary>
    /// <requirements>
    /// LowerBound&lt;=x&lt;=UpperBound where x is a deviate from this function.
    /// </requirements>
    public double Next()
    {
      // u at or below modeStd_ falls on the rising side of the standardized triangle, whose
      // cumulative distribution is y*y/modeStd_, so y = sqrt(modeStd_*u). Above it, the falling
      // side gives y = 1 - sqrt((1 - modeStd_)(1 - u)). With modeStd_ 0.25 on [0,4]: u = 0.16
      // gives y = 0.2 and the deviate 0.8, u = 0.25 gives exactly the mode 1, and u = 1 gives the
      // upper bound 4.
      double u = rand_();
      double y;
      if(u <= modeStd_)
        y = Math.Sqrt(modeStd_*u);
      else
        y = 1 - Math.Sqrt((1 - modeStd_)*(1 - u));
      // Scales the standardized value back onto the requested interval.
      return lowerBound_ + range_*y;
    }

    /// <overloads>
    /// <summary>
    /// Fills an array with random deviates from this distribution.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Fills the given array with triangular distributed deviates.
    /// </summary>
    /// <requirements>
    /// LowerBound&lt;=x&lt;=UpperBound where x is a deviate from this function.
    /// </requirements>
    /// <param name="v">Array to fill with deviates.</param>
    public override void Fill(float[] v)
    {
      for(int i = 0; i < v.Length; i++)
        v[i] = (float) Next();
    }

    /// <summary>
    /// Fills the given array with triangular distributed deviates.
    /// </summary>
    /// <requirements>
    /// LowerBound&lt;=x&lt;=UpperBound where x is a deviate from this function.
    /// </requirements>
    /// <param name="v">Array to fill with deviates.</param>
    public override void Fill(double[] v)
    {
      for(int i = 0; i < v.Length; i++)
        v[i] = Next();
    }

    /// <summary>Fills the given array; each element takes two deviates, the real part first.</summary>
    public override void Fill(FloatComplex[] v)
    {
      for(int i = 0; i < v.Length; i++)
        v[i] = new FloatComplex((float) Next(), (float) Next());
    }

    /// <summary>Fills the given array; each element takes two deviates, the real part first.</summary>
    public override void Fill(DoubleComplex[] v)
    {
      for(int i = 0; i < v.Length; i++)
        v[i] = new DoubleComplex(Next(), Next());
    }
    #endregion

    #region Fields

    /// <summary>
    /// Null only when the object is built from a delegate alone.
    /// </summary>
    RandGenMTwist defaultRand_;
    /// <summary>
    /// The defaults agree with each other: range_ = 1 - (-1) = 2 and modeStd_ = (0 - (-1))/2 = 0.5.
    /// </summary>
    double lowerBound_ = -1.0, upperBound_ = 1.0,
      mode_ = 0.0, modeStd_ = 0.5, range_ = 2.0;
    #endregion
  }

  #endregion
}
