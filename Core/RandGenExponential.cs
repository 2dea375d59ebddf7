/*
 * Draws exponential values with rate lambda by transforming one uniform draw per value through
 * -ln(u)/lambda. Constructors without a delegate create their own RandGenMTwist and bind rand_ to
 * its NextDouble; those taking a delegate use it instead and leave defaultRand_ null. Lambda
 * defaults to 1 and can be changed between draws.
 */
using System;

namespace CenterSpace.NMath.Core
{
	#region RandGenExponential Class

	/// <summary>
	/// Random number generator for an exponential distribution.
	/// </summary>
	/// <seealso cref="RandomNumberGenerator"/>
	/// <seealso cref="RandGenStdUniform"/>
	/// <seealso cref="RandGenMTwist"/>
	/// <seealso cref="RandGenCombined113"/>
	/// <seealso cref="RandGenCombined115"/>
	/// <seealso cref="RandGenGamma"/>
	/// <seealso cref="RandGenBinomial"/>
	/// <seealso cref="RandGenPoisson"/>
	/// <seealso cref="RandGenHypergeometric"/>
	/// <seealso cref="RandGenNegativeBinomial"/>
	/// <seealso cref="RandGenWeibull"/>
	public class RandGenExponential: RandomNumberGenerator 
	{
		#region Constructors

		public RandGenExponential() 
		{
			defaultRand_ = new RandGenMTwist();
			// Keeping the generator in a field ties its lifetime to this object, and lets Reset
			// find its Initialize through the delegate target.
			rand_ = new UniformRandomNumber(defaultRand_.NextDouble);
		}

		public RandGenExponential(double lambda) : this() { 
			lambda_ = lambda;
		}


		/// <summary>
		/// Uses the given delegate and keeps the default lambda of 1.
		/// </summary>
		public RandGenExponential(UniformRandomNumber rand) : base(rand) {} 

		public RandGenExponential(double lambda, UniformRandomNumber rand) : base(rand) { 
			lambda_ = lambda;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Possible parameterizations of the exponential distribution include both
		/// a mean <paramref name="beta"/> and distribution function parameter
		/// <paramref name="lambda"/>. This property gets and sets the distribution
		/// function parameter.
		/// </summary>
		/// <remarks>
		/// <para>The general mathematical expression for the exponential distribution
		/// is,</para>
		/// <p><img src="exponential_distribution.gif" border="0"/></p>
		/// </remarks>
		public double Lambda 
		{
			get { return lambda_; }
			set { lambda_ = value; }
		}

		#endregion

		#region Public Methods 
		/// <summary>
		/// Get the next random variate from the exponential distribution.
		/// </summary>
		/// <remarks>
		/// In addition to the discretely distributed uniform random number generation
		/// (pseudo)algorithms, CenterSpace Software provides several generators for
		/// continuous distributions. Inverse CDF methods are used to generate the next
		/// random point from the distribution. As a result, the continuous distributions
		/// can be used in the generic random number algorithms
		/// (<see cref="RandGenSequence"/>, <see cref="RandGenUniformDisc"/>,
		/// and <see cref="RandGenUniformSphere"/>). They can also be input into the
		/// <see
		/// href="CenterSpace.NMath.Core.RandomNumberGenerator.UniformRandomNumber.html"><tt>UniformRandomNumber</tt></a>
		/// variable of other random number generator classes.
		/// </remarks>
		/// <returns>A variate from the exponential distribution.</returns>
		public double Next() {
			double x;

			// x = 2u - 1 and then y = (x + 1)/2 give back u, up to rounding. For u = 0.5 and
			// lambda = 2 the result is -ln(0.5)/2, about 0.3466. A draw of 0 gives positive
			// infinity, and a lambda of 0 gives infinity, or NaN when u is 1.
			x = 2*rand_() - 1;
			double y = (x + 1)/2;
			return -System.Math.Log(y)/lambda_;
		}
		#endregion

		#region RandomNumberGenerator Abstract Method Implementation
		public override void Fill(float[] v) 
		{
			// Each value is computed in double precision and narrowed to float.
			for (int i=0; i<v.Length; i++)
				v[i] = (float) this.Next();
		}
		
		public override void Fill(double[] v) 
		{
			for (int i=0; i<v.Length; i++)
				v[i] = this.Next();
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

		private RandGenMTwist defaultRand_;
		private double lambda_ = 1;

		#endregion
	}
	#endregion
}
