/*
 * Produces Poisson deviates from the uniform deviates supplied by rand_; the values are integers
 * but are returned as doubles. Next picks one of two algorithms by the mean. Below 12 it
 * multiplies uniform deviates until the product drops to e^-mean and counts the factors. From 12
 * up it draws candidates from a Lorentzian (Cauchy) comparison function and accepts or rejects
 * each one. Values that depend only on the mean are cached in g_, sq_ and alxm_ and recomputed
 * whenever mean_ differs from oldm_, so a change of Mean between calls takes effect on the next
 * draw. The Fill overloads call Next once per element.
 */
using System;

namespace CenterSpace.NMath.Core
{
  #region Poisson Generator

  /// <summary>
  /// Poisson deviate generator.
  /// </summary>
  /// <remarks>
  /// Poisson deviates are integer valued (but are returned as doubles)
  /// with a probability distribution <italic>p(n) dn</italic> for each of the
  /// integers <italic>n</italic> &gt;= 0 given by Poisson distribution:
  /// <math>
  /// p(n) dn = e<superscript>-mu</superscript> mu<superscript>n</superscript> dn / n!
  /// </math>
  /// </remarks>
  public class RandGenPoisson : RandomNumberGenerator
  {
    #region Constructors

    /// <include file='code_examples.xml' path='docs/fcode[@file="RandGenPoisson.cs" and @name="Constructors"]/*'/>
    public RandGenPoisson()
      : base()
    {
      // Default uniform source. rand_ wraps its NextDouble unless a constructor taking a delegate
      // is used.
      defaultRand_ = new RandGenMTwist();
      rand_ = new UniformRandomNumber(defaultRand_.NextDouble);
    }

    /// <summary>
    /// Constructs a Poisson deviate generator for a given mean.
    /// </summary>
    /// <param name="mean">Mean of distribution</param>
    public RandGenPoisson(double mean)
      : this()
    {
      mean_ = mean;
    }

    /// <summary>
    /// Constructs a Poisson deviate generator with
    /// a given base uniform random number generator.
    /// </summary>
    /// <param name="rand">
    /// A uniform deviate random number generating delegate.
    /// </param>
    public RandGenPoisson(UniformRandomNumber rand)
      : base(rand)
    {
    }

    /// <summary>
    /// Constructs a NMath <see cref="RandGenPoisson"/> with
    /// a given mean and base uniform random number generator.
    /// </summary>
    /// <param name="mean">Mean of distribution</param>
    /// <param name="rand">
    /// A uniform deviate random number generating delegate.
    /// </param>
    public RandGenPoisson(double mean, UniformRandomNumber rand)
      : base(rand)
    {
      // Chains to the base constructor rather than this(), so no RandGenMTwist is created and
      // defaultRand_ stays null.
      mean_ = mean;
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
    #endregion

    #region Requirements

    double mean_ = 1;
    /// <summary>
    /// Starts at -1 so that the first call with any other mean fills the cache.
    /// </summary>
    double oldm_ = -1; // Previous value of the mean
    /// <summary>
    /// g_ holds e^-mean in the small-mean branch and mean*ln(mean) - gammln(mean + 1) in the
    /// rejection branch. The two meanings never mix: moving between branches always changes the
    /// mean, which refreshes the cache.
    /// </summary>
    double alxm_ = 0, g_ = 0, sq_ = 0;
    RandGenMTwist defaultRand_;

    /// <overloads>
    /// <summary>
    /// Returns the next deviate.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Returns the next Poisson distributed deviate.  Returns floating-point
    /// values that are integer valued.
    /// </summary>
    /// <requirements>
    /// Mean(x) is near <see cref="Mean"/>.@
    /// Variance(x) is near <see cref="Mean"/>.@
    /// Distribution(x) is the Poisson distribution with <see cref="Mean"/>.
    /// </requirements>
    public double Next()
    {
      double em, lambda;
      // Means below 12 use the multiplication method, whose loop runs em + 1 times, so its work
      // grows with the mean. Larger means use rejection instead.
      if(mean_ < 12)
      {
        // Normal case.
        if(mean_ != oldm_)
        {
          oldm_ = mean_; // If mean changes from last call.
          g_ = Math.Exp(-mean_); // we'll need a new exponential.
        }

        // em starts at -1 because the loop increments it before the first test, so a first uniform
        // already at or below g_ yields 0. Example with mean 2: g_ ≈ 0.135, and draws of 0.5, 0.4
        // and 0.6 give products 0.5, 0.2 and 0.12, so the loop stops at the third draw with em =
        // 2.
        em = -1;
        lambda = 1.0;
        // Instead of adding exponentially distributed deviates until 
        // their sum exceeds the Poisson value, we directly multiply 
        // uniform deviates until they fall below this value.
        do
        {
          em += 1;
          lambda *= rand_();
        }
        while(lambda > g_);
      }
      else
      {
        // The rejection method with a Lorentzian comparison function.
        if(mean_ != oldm_)
        {
          oldm_ = mean_;
          // sq_ = sqrt(2*mean) is the width of the Lorentzian and alxm_ = ln(mean). Both are
          // reused for every candidate until the mean changes.
          sq_ = Math.Sqrt(2*mean_);
          alxm_ = Math.Log(mean_);
          g_ = mean_*alxm_ - gammln(mean_ + 1);
        }
        while(true) // Try until success.
        {
          // tan(pi*u) of a uniform u is a Cauchy deviate; scaling it by sq_ and shifting it by
          // mean_ centres the comparison function on the mean.
          double y = Math.Tan(Math.PI*rand_());
          // Lorentzian comparison funcion.
          em = sq_*y + mean_;

          // Negative candidates have zero probability and are rejected before the acceptance test.
          // Accepted candidates are floored first, so the ratio t is evaluated at the integer
          // actually returned; a second uniform deviate at or below t accepts it.
          if(em >= 0) // Reject if less than zero.
          {
            // Integer value
            em = Math.Floor(em);
            // Ratio of desired distribution to comparison function; We accept
            // or reject by comparing to another uniform deviate.
            double t = 0.9*(1 + y*y)*Math.Exp(em*alxm_ - gammln(em + 1) - g_);
            // Test for acceptance.
            if(rand_() <= t)
              break;
          }
        }
      }
      // Both branches leave an integer-valued double in em.
      return em;
    }

    /// <overloads>
    /// <summary>
    /// Fills an array with random deviates from this distribution.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Fills the given array with Poisson distributed deviates.  The
    /// floating-point values are integer valued.
    /// </summary>
    /// <requirements>
    /// Mean(x) is near <see cref="Mean"/>.@
    /// Distribution(x) is the Poisson distribution with <see cref="Mean"/>.
    /// </requirements>
    /// <param name="v">Array to fill with deviates.</param>
    public override void Fill(float[] v)
    {
      for(int i = 0; i < v.Length; i++)
        v[i] = (float) Next();
    }

    /// <summary>
    /// Fills the given array with Poisson distributed deviates.  The
    /// floating-point values are integer valued.
    /// </summary>
    /// <requirements>
    /// Mean(x) is near <see cref="Mean"/>.@
    /// Distribution(x) is the Poisson distribution with <see cref="Mean"/>.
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
  }

  #endregion
}
