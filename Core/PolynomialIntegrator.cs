/*
 * Computes exact definite integrals of a Polynomial by building its antiderivative and subtracting
 * that antiderivative's values at the two limits, and throws for any other kind of
 * OneVariableFunction.
 */
using System;

namespace CenterSpace.NMath.Core {

#region PolynomialIntegrator Class

/// <summary>
/// An integrator for polynomial functions.
/// </summary>
/// <remarks>
/// <para>Evaluating the definite integral of a polynomial function 
/// <i>f</i> from <i>a</i> to <i>b</i> requires evaluating its 
/// antiderivative at <i>b</i> and at <i>a</i> and taking the difference.
/// </para>
/// <para>Numerical integration is time consuming since it may require many
/// function evaluations. In some cases definite integrals can be evaluated
/// using elementary antiderivatives and this eliminates the need to 
/// integrate numerically. For example, the PolynomialIntegrator performs
/// integration of a polynomial function by obtaining the exact antiderivative.
/// </para>
/// <para>A PolynomialIntegrator object calculates the definite integral of
/// a <see cref="Polynomial"/>.</para>
/// </remarks>
/// <seealso cref="Polynomial"/>
/// <threadsafety static="true" instance="true"/>
public class PolynomialIntegrator : IIntegrator, ICloneable {

    /// <summary>
    /// Initializes a new instance of the PolynomialIntegrator class.
    /// </summary>
    public PolynomialIntegrator() {}

    #region IIntegrator Members
    
    /// <summary>
    /// Calculates the definite integral of polynomial function <paramref name="function"/> 
    /// between <i>a</i> and <i>b</i>.
    /// </summary>
    /// <param name="function">A polynomial function (<b>Note:</b> Because this function is defined
    /// using the singly rooted class OneVariableFunction, this parameter must be of
    /// type <a
    /// href="CenterSpace.NMath.Core.Polynomial"><tt>Polynomial</tt></a>)</param>
    /// <param name= "a">Lower limit for integration.</param>
    /// <param name= "b">Upper limit for integration.</param>
    /// <returns>F(b) - F(a), where F is the antiderivative</returns>
    public double Integrate(OneVariableFunction function, double a, double b) {

      String errMsg = "Cannot use PolynomialIntegrator on " + 
                      "non-polynomial function object.";

      // Only Polynomial carries the coefficients AntiDerivative needs, so other function types are
      // rejected here.
      if (!(function is Polynomial)) {
	throw new InvalidArgumentException(errMsg);
      }
	
      // The antiderivative's constant term is zero, and any constant would cancel in the
      // difference anyway. For p = 3x^2 from 0 to 2, the antiderivative x^3 gives 8 - 0 = 8.
      // Limits given with a greater than b produce the negated value.
      Polynomial antiDerivative = ((Polynomial) function).AntiDerivative();
      return antiDerivative.Evaluate(b) - antiDerivative.Evaluate(a);
    }

    /// <summary>
    /// The class has no state, so returning a new instance is equivalent to copying.
    /// </summary>
    public object Clone() { return new PolynomialIntegrator(); }
    
    #endregion
}

#endregion PolynomialIntegrator Class

}
