/*
 * Draws gamma values of integer order from the inherited uniform delegate. Orders below 6 use the
 * negative log of a product of uniforms, and larger orders use a rejection loop. As in the
 * exponential generator, constructors without a delegate create and bind their own RandGenMTwist,
 * and the order defaults to 1.
 */
using System;

namespace CenterSpace.NMath.Core
{
	#region RandGenGamma Class

	/// <summary>
	/// Random number generator for a gamma distribution.
	/// </summary>
	/// <see cref="RandomNumberGenerator"/>
	/// <seealso cref="RandGenStdUniform"/>
	/// <seealso cref="RandGenMTwist"/>
	/// <seealso cref="RandGenCombined113"/>
	/// <seealso cref="RandGenCombined115"/>
	/// <seealso cref="RandGenExponential"/>
	/// <seealso cref="RandGenBinomial"/>
	/// <seealso cref="RandGenPoisson"/>
	/// <seealso cref="RandGenHypergeometric"/>
	/// <seealso cref="RandGenNegativeBinomial"/>
	/// <seealso cref="RandGenWeibull"/>
	/// <seealso cref="BetaNegativeBinomialDistribution"/>
	public class RandGenGamma: RandomNumberGenerator 
	{
		#region Constructors
		public RandGenGamma() 
		{
			defaultRand_ = new RandGenMTwist();
			rand_ = new UniformRandomNumber(defaultRand_.NextDouble);
		}
		
		public RandGenGamma(int order) : this() { 
			order_ = order;
		}
		
		/// <summary>
		/// Uses the given delegate and keeps the default order of 1.
		/// </summary>
		public RandGenGamma(UniformRandomNumber rand) : base(rand) {} 

		public RandGenGamma(int order,UniformRandomNumber rand) : 
			base(rand) 
		{ 
			order_ = order;
		}

		#endregion

		#region Public Properties
		public int Order 
		{
			get { return order_; }
			set { order_ = value; }
		}
		#endregion

		#region Public Methods 
		public double Next() {
			double w;
			// For order 2 with draws of 0.5 and 0.5, w = 0.25 and the result is about 1.386. An
			// order of zero or less skips the loop, leaves w = 1 and returns 0.
			if (order_ < 6) {
				w = 1;
				for (int j=0; j<order_; j++)
					w *= rand_();
				return -System.Math.Log(w);
			}
			double x,y, v, s;

			do {
				// Redraws until the point lies inside the unit disk, so the angle of (x, y) is
				// uniform and v = y/x is the tangent of that angle.
				do {
					x = 2*rand_() - 1;
					y = 2*rand_() - 1;
			
					w = x*x + y*y;
				} while (w > 1);
				
				v = y/x;
				// For order 6: k = 5 and f = sqrt(11), about 3.317, so the candidate is s = 3.317v
				// + 5.
				int k = order_ - 1;
				double f = System.Math.Sqrt(2*k + 1);
				s = f*v + k;
				// In a do-while, continue jumps to the always-true condition, so a non-positive
				// candidate starts a fresh draw.
				if (s <= 0)
					continue;
				double z = (1 + v*v)*System.Math.Exp(k*System.Math.Log(s/k) - f*v);
				// The candidate is kept when a fresh uniform does not exceed the acceptance ratio
				// z; only the break leaves the loop.
				if (rand_() <= z)
					break;
			} while (true);

			return s;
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
		private int order_ = 1;

		#endregion
	}
	#endregion
}
