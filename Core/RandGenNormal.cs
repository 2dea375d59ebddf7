/*
 * Produces normally distributed deviates by the polar method. Two uniform draws from rand_ that
 * fall inside the unit circle yield two independent standard normal values, which are then shifted
 * by mean_ and scaled by stdDeviation_. Each transformation makes two deviates: Next returns one
 * and stores the other in randNum_ with haveOne_ set, and the following call hands back the stored
 * value without drawing. The Fill overloads call Next once per element, so they share the same
 * stream and the same stored value. Constructors without a delegate draw from an owned
 * RandGenMTwist; the delegate constructors draw from the supplied delegate instead.
 */
using System;

namespace CenterSpace.NMath.Core
{
  #region Normal Generator

  /// <summary>
  /// Normally distributed deviation generator.
  /// </summary>
  public class RandGenNormal : RandomNumberGenerator
  {
    #region Constructors

    /// <include file='code_examples.xml' path='docs/fcode[@file="RandGenNormal.cs" and @name="Constructors"]/*'/>
    public RandGenNormal()
      : base()
    {
      // Default source of uniform deviates. rand_ wraps its NextDouble, so every deviate comes
      // from this one twister unless a delegate is supplied.
      defaultRand_ = new RandGenMTwist();
      rand_ = new UniformRandomNumber(defaultRand_.NextDouble);
    }

    /// <summary>
    /// Constructs a normally distributed deviate generator for a given mean and variance.
    /// </summary>
    /// <param name="mean">Mean of distribution</param>
    /// <param name="variance">Variance of distribution.</param>
    /// <exception cref="InvalidArgumentException">
    /// Variance must not be negative.
    /// </exception>
    public RandGenNormal(double mean, double variance)
      : this()
    {
      // Only a negative variance is rejected. Zero is accepted and gives a standard deviation of
      // 0, so Next then returns mean_ on every call.
      if(variance < 0)
      {
        string msg = string.Format("Negative variance {0} not allowed.", variance);
        throw new InvalidArgumentException(msg);
      }

      mean_ = mean;
      variance_ = variance;
      // The standard deviation is cached because Next scales by it on every draw; the Variance
      // setter keeps it in step with variance_.
      stdDeviation_ = Math.Sqrt(variance);
    }

    /// <summary>
    /// Constructs a normally distributed deviate generator
    /// with a given base uniform random number generator.
    /// </summary>
    /// <param name="rand">
    /// A uniform deviate random number generating delegate.
    /// </param>
    public RandGenNormal(UniformRandomNumber rand)
      : base(rand)
    {
    }

    /// <summary>
    /// Constructs a normally distributed deviate generator for a given mean and variance
    /// with a given base uniform random number generator.
    /// </summary>
    /// <param name="mean">Mean of distribution</param>
    /// <param name="variance">Variance of distribution.</param>
    /// <param name="rand">
    /// A uniform deviate random number generating delegate.
    /// </param>
    public RandGenNormal(double mean, double variance, UniformRandomNumber rand)
      : this(mean, variance)
    {
      // The chained constructor already installed a RandGenMTwist; this replaces it, so deviates
      // come from the supplied delegate.
      rand_ = rand;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the mean for this generator.
    /// </summary>
    public double Mean
    {
      get { return mean_; }
      set { mean_ = value; }
    }

    /// <summary>
    /// Gets or sets the variance for this generator.
    /// </summary>
    public double Variance
    {
      get { return variance_; }
      set
      {
        variance_ = value;
        // Recomputed on every set so stdDeviation_ always matches variance_.
        stdDeviation_ = Math.Sqrt(variance_);
      }
    }
    #endregion

    #region Requirements

    /// <overloads>
    /// <summary>
    /// Returns the next deviate.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Returns the next normally distributed deviate.
    /// </summary>
    /// <remarks>
    /// This sort of deviate is useful for generating stochastic
    /// processes. The <see cref="Mean"/> and <see cref="Variance"/> properties can
    /// be used to control the distribution of the normal deviates.
    /// </remarks>
    /// <requirements>
    /// Mean(x) is near <see cref="Mean"/>.@
    /// Distribution(x) is the normal distribution with <see cref="Mean"/> and <see cref="Variance"/>.
    /// </requirements>
    public double Next()
    {
      // The second value of the previous pair is returned first and consumes no new uniform draws.
      if(haveOne_)
      {
        haveOne_ = false;
        return mean_ + stdDeviation_*randNum_;
      }

      double v1, v2, r;
      // Points outside the unit circle or at the origin are drawn again. r must lie strictly
      // between 0 and 1 so that Log(r) is negative and finite and the division by r is defined.
      do
      {
        // Maps each uniform deviate u to 2u - 1, so a source on [0,1] gives points in the square
        // from -1 to 1 on both axes.
        v1 = 2*rand_() - 1;
        v2 = 2*rand_() - 1;
        r = v1*v1 + v2*v2;
      }
      while(r >= 1 || r == 0);

      // fac = sqrt(-2 ln r / r), which makes v1*fac and v2*fac two independent standard normal
      // deviates. Example: v1 = 0.3 and v2 = 0.4 give r = 0.25 and fac = sqrt(2.7726/0.25) ≈
      // 3.330, so the pair is about 0.999 and 1.332.
      double fac = Math.Sqrt(-2*Math.Log(r)/r);
      // The first deviate is stored as a standard one, shifted and scaled by the mean and variance
      // in force when the next call returns it.
      randNum_ = v1*fac;
      haveOne_ = true;

      // With mean 0 and variance 1 the shift and scale would leave the value unchanged, so they
      // are skipped.
      return mean_ == 0 && variance_ == 1
        ? v2*fac : mean_ + stdDeviation_*v2*fac;
    }

    /// <overloads>
    /// <summary>
    /// Fills an array with random deviates from this distribution.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Fills the given array with normally distributed deviates.
    /// </summary>
    /// <remarks>
    /// This sort of deviate is useful for generating stochastic
    /// processes. The <see cref="Mean"/> and <see cref="Variance"/> properties can
    /// be used to control the distribution of the normal deviates.
    /// </remarks>
    /// <requirements>
    /// Mean(x) is near <see cref="Mean"/>.@
    /// Distribution(x) is the normal distribution with <see cref="Mean"/> and <see cref="Variance"/>.
    /// </requirements>
    /// <param name="v">Array to fill with deviates.</param>
    public override void Fill(float[] v)
    {
      // Each element costs one Next call, and the result is narrowed to float.
      for(int i = 0; i < v.Length; i++)
        v[i] = (float) Next();
    }

    /// <summary>
    /// Fills the given array with normally distributed deviates.
    /// </summary>
    /// <remarks>
    /// This sort of deviate is useful for generating stochastic
    /// processes. The <see cref="Mean"/> and <see cref="Variance"/> properties can
    /// be used to control the distribution of the normal deviates.
    /// </remarks>
    /// <requirements>
    /// Mean(x) is near <see cref="Mean"/>.@
    /// Distribution(x) is the normal distribution with <see cref="Mean"/> and <see cref="Variance"/>.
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
    /// Second deviate of the last pair; it is valid only while haveOne_ is true.
    /// </summary>
    double randNum_;
    bool haveOne_ = false;
    /// <summary>
    /// These defaults give the standard normal distribution for constructors that take no mean or
    /// variance.
    /// </summary>
    double mean_ = 0, variance_ = 1, stdDeviation_ = 1;
    /// <summary>
    /// Null only when the object is constructed from a delegate alone.
    /// </summary>
    RandGenMTwist defaultRand_;
    #endregion
  }

  #endregion
}
