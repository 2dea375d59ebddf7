/*
 * Draws binomial counts, the number of successes in a given number of trials with a given success
 * probability, from the inherited uniform delegate. Next folds the probability to at most 0.5,
 * picks one of three methods by the trial count and the mean, and mirrors the result back at the
 * end. Values the rejection method derives from the trial count and probability are cached in
 * each instance's fields and recomputed only when those inputs differ from the last ones seen.
 */
using System;

namespace CenterSpace.NMath.Core
{
	#region RandGenBinomial Class

	/// <summary>
	/// Random number generator for binomial distributions.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Suppose that the probability of a particular event Y occuring is <i>p</i>.
	/// Suppose further that we are interested in the probability that the event <i>Y</i>
	/// occurs <i>x</i> times in <i>n</i> trials where each each trial is independent
	/// from all of the other trials. The probability of <i>Y</i> occuring <i>x</i> times
	/// in <i>n</i> trials is,
	/// </para>
	/// <para>
	/// <img src="binomial.gif" border="0"/>
	/// </para>
	/// The binomial distribution has two parameters: the <i>number of trials</i> <i>n</i>
	/// and the <i>event probability</i> <i>p</i>.
	/// 
	/// </remarks>
	/// <threadsafety static="true" instance="false"/>
	/// <seealso cref="RandomNumberGenerator"/>
	/// <seealso cref="RandGenStdUniform"/>
	/// <seealso cref="RandGenMTwist"/>
	/// <seealso cref="RandGenCombined113"/>
	/// <seealso cref="RandGenCombined115"/>
	/// <seealso cref="RandGenExponential"/>
	/// <seealso cref="RandGenGamma"/>
	/// <seealso cref="RandGenPoisson"/>
	/// <seealso cref="RandGenHypergeometric"/>
	/// <seealso cref="RandGenNegativeBinomial"/>
	/// <seealso cref="RandGenWeibull"/>
	/// <seealso cref="BetaBinomialDistribution"/>
	public class RandGenBinomial: RandomNumberGenerator 
	{
		#region Constructors
		/// <summary>
		/// Without an explicit source, each instance gets its own new RandGenMTwist and draws from
		/// its NextDouble.
		/// </summary>
		public RandGenBinomial(int trials, double probability) : 
			this(trials, probability, 
			 new UniformRandomNumber(new RandGenMTwist().NextDouble)) {}

		public RandGenBinomial(int trials, double probability, 
				  UniformRandomNumber uniform) : base(uniform) 
		{
			n  = trials;
			pp = probability;
		}
		#endregion

		#region Public Properties
		public int Trials 
		{
			get { return n; }
		}

		public double Probability 
		{
			get { return pp; }
		}
		#endregion
		#region Public Methods
		public int Next() 
		{
        
			int j;
			double am, em, g, angle, p, bnl, sq, t, y;
			
			// For example, pp = 0.7 is sampled as p = 0.3 and mirrored at the end as n minus the
			// count.
			p = (pp <= 0.5) ? pp : 1.0 - pp;
			am = n * p;
			// With fewer than 25 trials, each trial is simulated directly and counts when its
			// uniform falls below p. A trial count of zero or less gives 0.
			if (n < 25) {
				bnl = 0;
				for (j = 1; j <= n; j++)
					if (rand_() < p) bnl++;
			}
			else if (am < 1.0) {
				// Counts the uniforms multiplied in before the running product falls below
				// exp(-am), capped at n. For n = 50 and pp = 0.01, am = 0.5 and g is about 0.6065,
				// so a first draw of 0.4 breaks at once and gives 0.
				g = System.Math.Exp(-am);
				t = 1.0;
				for (j = 0; j <= n; j++) {
					t *= rand_();
					if (t < g) break;
				}
				bnl = (j <= n ? j : n);
			} 
			else {
				// nold and pold start at -1, so the first call always fills the cache. After that,
				// values are recomputed only when n or p changes.
				if (n != nold) {
					en = n;
					oldg = gammln(en+1.0);
					nold = n;
				}
				if (p != pold) {
					pc = 1.0 - p;
					plog = System.Math.Log(p);
					pclog = System.Math.Log(pc); 
					pold = p;
				}
				sq = System.Math.Sqrt(2.0*am*pc);
				// Candidates come from sq*tan(angle) + am, with the angle uniform on [0, pi).
				// Candidates outside [0, n+1) are redrawn, and the candidate is floored to an
				// integer count. The candidate is accepted when a fresh uniform does not exceed t,
				// the acceptance ratio built from the cached values.
				do {
					do {
						angle = System.Math.PI*rand_();
						y = System.Math.Tan(angle);
						em = sq*y+am;
					} while (em < 0.0 || em >= (en+1.0));
					em = System.Math.Floor(em);
					t = 1.2*sq*(1.0+y*y) * System.Math.Exp(oldg - gammln(em+1.0) - gammln(en-em+1.0) + em*plog + (en-em)*pclog);
				} while (rand_() > t);
				bnl = (int) em;
			}
			// Undoes the fold: a count drawn with probability 1 - pp is turned into n minus that
			// count.
			if (p != pp) bnl = n-(int)bnl;
			return (int) bnl;
		}
		#endregion
		#region RandomNumberGenerator Abstract Method Implementation
		// Uses this.Next() to generate each value
		public override void Fill(float[] v) 
		{
			// Each element gets one call to Next; the integer count is stored as a float.
			for (int i=0; i<v.Length; i++)
				v[i] = this.Next();
		}

		// Uses this.Next() to generate each value
		public override void Fill(double[] v) 
		{
			for (int i=0; i<v.Length; i++)
				v[i] = this.Next();
		}

		/// <summary>Fills the given array; each element takes two deviates, the real part first.</summary>
		public override void Fill(FloatComplex[] v)
		{
			for(int i = 0; i < v.Length; i++)
				v[i] = new FloatComplex(Next(), Next());
		}

		// Uses this.Next() to generate each value
		public override void Fill(DoubleComplex[] v) 
		{
			for (int i=0; i<v.Length; i++)
				v[i] = new DoubleComplex(this.Next(),this.Next());
		}
		#endregion
		#region Fields

		private int n;
		private double pp;
		private double pc, plog, pclog, en, oldg; 
		private double pold = -1.0;
		private int nold = -1;

		#endregion
	}
#endregion
}
