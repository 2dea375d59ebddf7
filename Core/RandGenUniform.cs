/*
 * Produces uniform deviates on [lowerBound_, upperBound_] by scaling and shifting the values of
 * rand_. Every path that changes a bound keeps lowerBound_ at or below upperBound_ and recomputes
 * intervalLength_, which Next uses to scale each draw. SetRange rejects equal bounds, while the
 * property setters swap a bound that arrives on the wrong side. Next clamps its result to the
 * bounds, and the Fill overloads call it once per element.
 */
using System;

namespace CenterSpace.NMath.Core
{
  #region Uniform Random Number Generator

  /// <summary>
  /// Uniformly distributed deviate generator.
  /// </summary>
  public class RandGenUniform : RandomNumberGenerator
  {
    #region Constructors

    /// <include file='code_examples.xml' path='docs/fcode[@file="RandGenUniform.cs" and @name="Constructors"]/*'/>
    public RandGenUniform()
      : base()
    {
      // Default uniform source; the delegate constructors replace it.
      defaultRand_ = new RandGenMTwist();
      rand_ = new UniformRandomNumber(defaultRand_.NextDouble);
    }

    /// <summary>
    /// Constructs a NMath uniform deviate generator for a given range.
    /// </summary>
    /// <param name="lowerBound">
    /// The generated random numbers will never be less then this number.
    /// </param> 
    /// <param name="upperBound">
    /// The generated random numbers will never be greater then this number.
    /// </param>
    /// <exception cref="InvalidArgumentException">
    /// The upper and lower bounds must be distinct.
    /// </exception>
    public RandGenUniform(double lowerBound, double upperBound)
      : this()
    {
      SetRange(lowerBound, upperBound);
    }

    /// <summary>
    /// Constructs a uniform deviate generator from a user supplied base
    /// uniform deviate generator.
    /// </summary>
    /// <param name="rand">
    /// A uniform deviate random number generating delegate.
    /// </param>
    public RandGenUniform(UniformRandomNumber rand)
      : base(rand)
    {
    }

    /// <summary>
    /// Constructs a NMath uniform deviate generator for a given
    /// range and user supplied base uniform deviate generator.
    /// </summary>
    /// <param name="rand">
    /// A uniform deviate random number generating delegate.
    /// </param> 
    /// <param name="lowerBound">
    /// The generated random numbers will never be less then this number.
    /// </param> 
    /// <param name="upperBound">
    /// The generated random numbers will never be greater then this number.
    /// </param>
    /// <exception cref="InvalidArgumentException">
    /// The upper and lower bounds must be distinct.
    /// </exception>
    public RandGenUniform(double lowerBound, double upperBound,
      UniformRandomNumber rand)
      : this(lowerBound, upperBound)
    {
      // The chained constructor already validated the range and created a RandGenMTwist; only the
      // source of uniform deviates is replaced.
      rand_ = rand;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the lower bound of the generated distribution.
    /// </summary>
    /// <remarks>
    /// If the new lower bound is higher than the current upper bound,
    /// it becomes the upper bound and the old upper bound becomes the lower bound.
    /// </remarks>
    public double LowerBound
    {
      get { return lowerBound_; }
      set
      {
        // A new lower bound above the current upper bound is swapped in: with bounds [0, 1],
        // setting LowerBound to 3 gives [1, 3]. A value equal to the upper bound gives
        // intervalLength_ 0, and Next then returns that bound on every call.
        if(value > upperBound_)
        {
          double tmp = upperBound_;
          upperBound_ = value;
          lowerBound_ = tmp;
        }
        else
          lowerBound_ = value;
        intervalLength_ = upperBound_ - lowerBound_;
      }
    }

    /// <summary>
    /// Gets or sets the upper bound of the generated distribution.
    /// </summary>
    /// <remarks>
    /// If the new upper bound is the same as or lower than the current lower bound,
    /// it becomes the lower bound and the old lower bound becomes the upper bound.
    /// </remarks>
    public double UpperBound
    {
      get { return upperBound_; }
      set
      {
        // A value at or below the current lower bound becomes the new lower bound, and the old
        // lower bound becomes the upper: with [2, 5], setting UpperBound to 1 gives [1, 2].
        if(value > lowerBound_)
          upperBound_ = value;
        else
        {
          double tmp = lowerBound_;
          lowerBound_ = value;
          upperBound_ = tmp;
        }
        intervalLength_ = upperBound_ - lowerBound_;
      }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Sets the lower bound and the upper bound of the range in which
    /// the generated uniform deviates will lie.
    /// </summary>
    /// <param name="lowerBound">
    /// The generated random numbers will never be less then this number.
    /// </param> 
    /// <param name="upperBound">
    /// The generated random numbers will never be greater then this number.
    /// </param>
    /// <exception cref="InvalidArgumentException">
    /// The upper and lower bounds must be distinct.
    /// </exception>
    public void SetRange(double lowerBound, double upperBound)
    {
      // Bounds may be given in either order. Only equal bounds throw, so an interval stored here
      // always has positive length.
      if(lowerBound < upperBound)
      {
        lowerBound_ = lowerBound;
        upperBound_ = upperBound;
      }
      else if(upperBound < lowerBound)
      {
        lowerBound_ = upperBound;
        upperBound_ = lowerBound;
      }
      else
        throw new InvalidArgumentException(
          "Upper and lower bounds for uniform deviates are equal.");

      intervalLength_ = upperBound_ - lowerBound_;
    }

    #endregion

    #region Requirements

    /// <overloads>
    /// <summary>
    /// Returns the next deviate.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Returns the next uniformly distributed deviate.
    /// </summary>
    /// <requirements>
    /// LowerBound&lt;=x&lt;=UpperBound where x is a deviate from this function.
    /// </requirements>
    public double Next()
    {
      // For an interval of length 1 the multiplication would not change the draw, so it is
      // skipped. Example: bounds [-2, 3] give intervalLength_ 5, and a uniform draw of 0.4 becomes
      // 5*0.4 - 2 = 0.
      double result = intervalLength_ == 1 ?
        rand_() + lowerBound_ : (intervalLength_)*rand_() + lowerBound_;

      // The result is clamped so that floating-point rounding in the product and sum, or a base
      // draw outside [0,1], cannot carry it past either bound.
      if(result > upperBound_)
        return upperBound_;
      else if(result < lowerBound_)
        return lowerBound_;
      else
        return result;
    }

    #region IRandomNumberGenerator Members

    /// <overloads>
    /// <summary>
    /// Fills an array with random deviates from this distribution.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Fills the given array with uniformly distributed deviates.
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
    /// Fills the given array with uniformly distributed deviates.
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

    #endregion

    #region Fields

    /// <summary>
    /// Null only when the object is built from a delegate alone.
    /// </summary>
    RandGenMTwist defaultRand_ = null;
    /// <summary>
    /// The defaults describe the unit interval, consistent with intervalLength_ 1, for constructors
    /// that set no range.
    /// </summary>
    double lowerBound_ = 0, upperBound_ = 1,
      intervalLength_ = 1;
    #endregion
  }

  #endregion
}
