/*
 * Gives an exact derivative value for a Polynomial at a point by building the polynomial's
 * derivative and evaluating it, and throws for any other kind of OneVariableFunction.
 */
using System;

namespace CenterSpace.NMath.Core {

#region PolynomialDifferentiator Class

/// <summary>
/// A differentiator for a polynomial function.
/// </summary>
/// <remarks>
/// <para>Numerical differentiation is time consuming since it can require numerous
/// function evaluations. In some cases derivatives can be evaluated
/// exactly and this eliminates the need to 
/// differentiate numerically. For example, use the PolynomialDifferentiator to
/// perform differentiation of polynomial functions.</para>
/// <para>A <see cref="PolynomialDifferentiator"/> object calculates the derivative
/// of a polynomial.</para>
/// </remarks>
/// <seealso cref="Polynomial"/>
/// <seealso cref="OneVariableFunction"/>
/// <threadsafety static="true" instance="true"/>
public class PolynomialDifferentiator : IDifferentiator, ICloneable {

    /// <summary>
    /// Initializes a new instance of the PolynomialDifferentiator class.
    /// </summary>
    public PolynomialDifferentiator() {}

    #region IDifferentiator Members

    /// <summary>
    /// Calculate the derivative of <a
    /// href="CenterSpace.NMath.Core.Polynomial"><tt>Polynomial</tt></a>
    /// f at point <paramref name="x"/>.
    /// </summary>
    /// <param name="f">A polynomial (<b>Note:</b> Because this function is defined
    /// using the singly rooted class OneVariableFunction, this parameter must be of
    /// type <a
    /// href="CenterSpace.NMath.Core.Polynomial"><tt>Polynomial</tt></a>)</param>
    /// <param name= "x">The domain value at which to evaluate the derivative.</param>
    /// <returns>The derivative of f at x.</returns>
    ///  <seealso cref="CenterSpace.NMath.Core.Polynomial"/>
    /// <seealso cref="IDifferentiator"/>
    public double Differentiate(OneVariableFunction f, double x) {

	String errMsg = "Cannot use PolynomialDifferentiator on " + 
	                "non-polynomial function object.";

	// The interface accepts any OneVariableFunction, so the runtime type check is the only thing
	// that keeps non-polynomials out.
	if (!(f is Polynomial)) {
	    throw new InvalidArgumentException(errMsg);
        }

	// A new derivative polynomial is built on every call, with nothing cached. For p = 1 + 2x +
	// 3x^2 at x = 1, the derivative 2 + 6x gives 8.
	Polynomial derivative = ((Polynomial) f).Derivative();
	return derivative.Evaluate(x);
    }

    /// <summary>
    /// The class has no state, so a new instance behaves exactly like a copy. This is what the
    /// OneVariableFunction default setters rely on when they clone.
    /// </summary>
    public object Clone() { return new PolynomialDifferentiator(); }

    #endregion
    
}

#endregion PolynomialDifferentiator Class

}
