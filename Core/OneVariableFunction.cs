/*
 * Wraps a double-to-double delegate as a function object that can be evaluated at a point or
 * element-wise over a DoubleVector, combined with other functions or scalars, composed, integrated
 * and differentiated. Every operator builds a small private helper that stores the operand
 * delegates and returns a new OneVariableFunction whose delegate is that helper's Evaluate.
 * Results are therefore lazy: nothing is computed until the new function is called, and each call
 * re-evaluates the operands at that x. Integration and differentiation are handed to the
 * integrator and differentiator each instance holds; the public constructor gives it the shared
 * class-wide defaults, and derived classes may install their own.
 */
using System;
using NMathFunctions = CenterSpace.NMath.Core.NMathFunctions;

namespace CenterSpace.NMath.Core
{

#region OneVariableFunction Class

/// <summary>
/// Represents a function f: R<sup>n</sup> -> R<sup>m</sup> for which the domain,
/// real numbers, has one dimension.
/// </summary> 
public class OneVariableFunction
{

    #region Utility Classes

    /// <summary>
    /// Each helper below keeps the operand delegates read through Function when it is built, not
    /// the OneVariableFunction objects, so later changes to an operand's Integrator or
    /// Differentiator do not affect the combined function; only the captured delegates are called.
    /// </summary>
    private class OneVariableFunctionSum {

      NMathFunctions.DoubleUnaryFunction lhs_;
      NMathFunctions.DoubleUnaryFunction rhs_;

      internal OneVariableFunctionSum(OneVariableFunction f,
				      OneVariableFunction g) {
	lhs_ = f.Function;
	rhs_ = g.Function;
      }

      internal double Evaluate(double x) {
	// Both operands are evaluated at the same x on every call. For f(x) = x and g(x) = 2 at x = 3,
	// this gives 3 + 2 = 5.
	return lhs_(x) + rhs_(x);
      }
    }
	
    /// <summary>
    /// Serves both f + s and s + f, and also f - s, which the operator builds by passing -s.
    /// </summary>
    private class OneVariableFunctionScalarSum {

      double s_;
      NMathFunctions.DoubleUnaryFunction f_;

      internal OneVariableFunctionScalarSum(OneVariableFunction f, 
					    double s) {
	f_ = f.Function;
	s_ = s;
      }

      internal double Evaluate(double x) {
	return s_ + f_(x);
      }
    }
	
    private class OneVariableFunctionDifference {

      NMathFunctions.DoubleUnaryFunction  lhs_;
      NMathFunctions.DoubleUnaryFunction  rhs_;

      internal OneVariableFunctionDifference(OneVariableFunction f,
					     OneVariableFunction g) {
	lhs_ = f.Function;
	rhs_ = g.Function;
      }

      internal double Evaluate(double x) {
	// Operand order matters: lhs_ is the left operand of f - g, so the result is f(x) - g(x).
	return lhs_(x) - rhs_(x);
      }
    }
	
    /// <summary>
    /// Computes s - f(x) for the scalar-on-the-left case only. For s = 3 and f(x) = 1, this gives
    /// 2.
    /// </summary>
    private class OneVariableFunctionScalarDifference {

      double s_;
      NMathFunctions.DoubleUnaryFunction f_;

      internal OneVariableFunctionScalarDifference(double s,
 						   OneVariableFunction f) {
	f_ = f.Function;
	s_ = s;
      }

      internal double Evaluate(double x) {
	return s_ - f_(x);
      }
    }
	
    private class OneVariableFunctionNegation {

      NMathFunctions.DoubleUnaryFunction f_;

      internal OneVariableFunctionNegation(OneVariableFunction f) { 
	f_ = f.Function; 
      }

      internal double Evaluate(double x) { 
	// Multiplies by -1.0, so a NaN from f stays NaN and an infinity changes sign.
	return -1.0 * f_(x); 
      }
    }

    private class OneVariableFunctionProduct {
      
      NMathFunctions.DoubleUnaryFunction lhs_;
      NMathFunctions.DoubleUnaryFunction rhs_;

      internal OneVariableFunctionProduct(OneVariableFunction f, 
					  OneVariableFunction g) {
	lhs_ = f.Function;
	rhs_ = g.Function;
      }

      internal double Evaluate(double x) {
	return lhs_(x) * rhs_(x);
      }
    }

    /// <summary>
    /// Also backs f / s: the division operator passes 1.0 / s as the factor.
    /// </summary>
    private class OneVariableFunctionScalarProduct {

      double s_;
      NMathFunctions.DoubleUnaryFunction f_;
      
      internal OneVariableFunctionScalarProduct(OneVariableFunction f, 
						double s) { 
	f_ = f.Function; s_ = s; 
      }

      internal double Evaluate(double x) {
	return s_ * f_(x);
      }
    }
	
    private class OneVariableFunctionQuotient {

      NMathFunctions.DoubleUnaryFunction lhs_;
      NMathFunctions.DoubleUnaryFunction rhs_;

      internal OneVariableFunctionQuotient(OneVariableFunction f, 
					   OneVariableFunction g) {
	lhs_ = f.Function;
	rhs_ = g.Function;
      }

      internal double Evaluate(double x) {
	// Double division never throws. Where g(x) is 0, the result is an infinity, or NaN when f(x)
	// is also 0.
	return lhs_(x) / rhs_(x);
      }
    }

    private class OneVariableFunctionScalarQuotient {

      double s_;
      NMathFunctions.DoubleUnaryFunction f_;

      internal OneVariableFunctionScalarQuotient(double s,
 						 OneVariableFunction f) {
	f_ = f.Function;
	s_ = s;
      }

      internal double Evaluate(double x) {
	// Double division gives an infinity or NaN where f(x) is 0, with no exception.
	return s_ / f_(x);
      }
    }

    private class OneVariableFunctionComposite {

      NMathFunctions.DoubleUnaryFunction f_;
      NMathFunctions.DoubleUnaryFunction g_;

      internal OneVariableFunctionComposite(OneVariableFunction f, 
					    OneVariableFunction g) {
	f_ = f.Function;
	g_ = g.Function;
      }

      internal double Evaluate(double x) {
	// The inner function g runs first and its result feeds f. For f(x) = x*x and g(x) = x + 1 at x
	// = 2, g gives 3 and f gives 9.
	return f_(g_(x));
      }
    }

    #endregion Utility Classes



    #region Fields

    /// <summary>
    /// These single instances are handed by reference to every function built through the public
    /// constructor, so all such functions share them rather than holding copies.
    /// </summary>
    static private IIntegrator    DEFAULT_INTEGRATOR = 
                                       new RombergIntegrator();
    static private IDifferentiator DEFAULT_DIFFERENTIATOR = 
                                        new RiddersDifferentiator();
  
    /// <summary>
    /// The integrator to use when integratint is requested.
    /// </summary>
    protected IIntegrator integrator_;

    /// <summary>
    /// The differentiator to use when differentiation is requested.
    /// </summary>
    protected IDifferentiator differentiator_;

    /// <summary>
    /// The NMathFunctions.DoubleUnaryFunction.
    /// </summary>
    protected NMathFunctions.DoubleUnaryFunction function_ = null;

    #endregion

    /// <summary>
    /// Initializes a new instance of the OneVariableFunction class. For functions
    /// and composed functions.
    /// </summary>
    protected OneVariableFunction() { }

    /// <summary>
    /// Initializes a new instance of the OneVariableFunction class with a
    /// function.
    /// </summary>
    /// <param name="function">The underlying function.</param> 
    public OneVariableFunction(NMathFunctions.DoubleUnaryFunction function) {
 	// The protected constructor leaves all three fields null. A derived class that uses it must
 	// set function_, integrator_ and differentiator_ itself, as Polynomial does in Init, or
 	// Evaluate, Integrate and Differentiate will fail.
 	function_     = function;
     	// The static default is read once, here. Replacing DefaultIntegrator or
     	// DefaultDifferentiator later does not change functions that were already built.
     	integrator_   = DEFAULT_INTEGRATOR;
    	differentiator_ = DEFAULT_DIFFERENTIATOR;
    }

    #region Public Property Accessors

    /// <summary>
    /// Gets a reference to the underlying NMathFunctions.DoubleUnaryFunction.
    /// </summary>
    /// <remarks>This property is added to allow derived classes
    /// to access the underlying function.</remarks> 
    public NMathFunctions.DoubleUnaryFunction Function {
	get { return function_; }
    }

    /// <summary>
    /// Gets or sets the integrator of this OneVariableFunction.
    /// </summary>
    public IIntegrator Integrator {
	get { return integrator_; }
	set { integrator_ = value; }
    }

    /// <summary>
    /// Gets or sets the differentiator of this OneVariableFunction.
    /// </summary>
    public IDifferentiator Differentiator {
	get { return differentiator_; }
	set { differentiator_ = value; }
    }

    /// <summary>
    /// Gets or sets the default integrator for the class.
    /// </summary>
    public static IIntegrator DefaultIntegrator {
	get { return DEFAULT_INTEGRATOR; }
	// The setter stores a clone, so later changes the caller makes to its own object do not reach
	// the default. A null value throws at the Clone call.
	set { DEFAULT_INTEGRATOR = (IIntegrator) value.Clone(); }
    }

    /// <summary>
    /// Gets or sets the class-wide differentiator given to functions built afterwards. Like the
    /// integrator default, it stores a clone, and a null value throws at the Clone call.
    /// </summary>
    public static IDifferentiator DefaultDifferentiator {
	get { return DEFAULT_DIFFERENTIATOR; }
	set { DEFAULT_DIFFERENTIATOR = (IDifferentiator) value.Clone(); }
    }

    #endregion Public Property Accessors

    #region Function Evaluation Methods

    /// <summary>
    /// Evaluate the OneVariableFunction at a double data point.
    /// </summary>
    /// <param name="x">The value of the independent variable.</param>
    /// <returns>The value of the dependent variable.</returns> 
    public double Evaluate(double x) { return function_(x); }

    /// <summary>
    /// Evaluate the OneVariableFunction, using this as the outer function,
    /// and <paramref name="g"/> as the inner function. Denoted f o g. 
    /// </summary>
    /// <param name="g">The inner function.</param>
    /// <returns>The value of the composed OneVariableFunction.</returns>
    public OneVariableFunction Evaluate(OneVariableFunction g) {
	// Evaluation of the result runs g and then this function on every call. The result gets the
	// current default integrator and differentiator, not this object's.
	OneVariableFunctionComposite composite =
	    new OneVariableFunctionComposite(this, g);
	return new OneVariableFunction(
                                new NMathFunctions.DoubleUnaryFunction(
                                           composite.Evaluate));
    }

    /// <summary>
    /// Evaluate the OneVariableFunction element-wise on the elements in x.
    /// </summary>
    /// <param name="x">The values of the independent variables.</param>
    /// <returns>The values of the dependent variable.</returns> 
    public DoubleVector Evaluate(DoubleVector x) { 
	// Applies the delegate to each element in turn, giving one result per input element.
	return x.Apply(function_); 
    }

    #endregion

    #region Function Differentiation/Integration Methods

    /// <summary>
    ///  Get the derivative of this one variables function.
    /// </summary>
    /// <returns>The one variable derivative.</returns>
    public OneVariableFunction Derivative()  {
	// The returned function is bound to this object's Differentiate, so each evaluation reruns
	// this object's differentiator at that point. Swapping this.Differentiator later therefore
	// changes the derivative's values. The derivative itself gets the default differentiator, so
	// taking a derivative of it nests two numerical differentiations.
	return new OneVariableFunction(
                               new NMathFunctions.DoubleUnaryFunction(
	                                            Differentiate));
    }

    /// <summary>
    /// Calculate the derivative of this OneVariableFunction.
    /// </summary>
    /// <param name="x">The value at which to evaluate the derivative</param>
    /// <returns>The value of the derivative at x.</returns>
    public virtual double Differentiate(double x) {
	// Passes the whole function object, not just the delegate, so a differentiator can check its
	// runtime type, as PolynomialDifferentiator does.
	return differentiator_.Differentiate(this, x);
    }

    /// <summary>
    /// Integrate this OneVariableFunction from a to b.
    /// </summary>
    /// <param name="a">The initial value</param>
    /// <param name="b">The final value</param> 
    /// <returns>The value of the integral from a to b.</returns>
    public double Integrate(double a, double b) {
	// Delegates entirely to the integrator this instance holds; the limits are passed through
	// unchanged.
	return integrator_.Integrate(this, a, b);
    }

    #endregion

    #region Factory Methods and Operators

    /// <summary>
    /// Lets a DoubleUnaryFunction delegate be used wherever a OneVariableFunction is expected,
    /// including as an operand of the operators below. Each conversion creates a new object with
    /// the default integrator and differentiator.
    /// </summary>
    public static implicit operator OneVariableFunction(
	                          NMathFunctions.DoubleUnaryFunction f) {
	return new OneVariableFunction(f);
    }

    /// <summary>
    /// This and the named methods that follow forward to the matching operator, so their results
    /// are identical to those of the operator forms.
    /// </summary>
    static public OneVariableFunction Negate(OneVariableFunction f) {
	return -f;
    }

    static public OneVariableFunction Add(OneVariableFunction f,  
				   OneVariableFunction g) {
	return f + g;
    }

    static public OneVariableFunction Add(OneVariableFunction f,  
				   double s) {
	return f + s;
    }

    static public OneVariableFunction Add(double s,
				   OneVariableFunction f) {
	return s + f;
    }

    static public OneVariableFunction Subtract(OneVariableFunction f,  
				      OneVariableFunction g) {
	return f - g;
    }

    static public OneVariableFunction Subtract(OneVariableFunction f,  
				      double s) {
	return f - s;
    }

    static public OneVariableFunction Subtract(double s,
				      OneVariableFunction f) {
	return s - f;
    }

    static public OneVariableFunction Multiply(OneVariableFunction f,  
				      OneVariableFunction g) {
	return f * g;
    }

    static public OneVariableFunction Multiply(OneVariableFunction f,  
				      double s) {
	return f * s;
    }

    static public OneVariableFunction Multiply(double s,
				      OneVariableFunction f) {
	return s * f;
    }

    static public OneVariableFunction Divide(OneVariableFunction f,  
				    OneVariableFunction g) {
	return f / g;
    }

    static public OneVariableFunction Divide(OneVariableFunction f,  
				    double s) {
	return f / s;
    }

    static public OneVariableFunction Divide(double s,
				    OneVariableFunction f) {
	return s / f;
    }

    /// <summary>
    /// Each operator follows the same two steps: build the helper from the operands, then wrap the
    /// helper's Evaluate in a new OneVariableFunction. Nothing is evaluated at this point.
    /// </summary>
    static public OneVariableFunction operator -(OneVariableFunction f) { 
	OneVariableFunctionNegation negation =
	    new OneVariableFunctionNegation(f);
	return new OneVariableFunction(
                               new NMathFunctions.DoubleUnaryFunction(
                                            negation.Evaluate));
    }

    static public OneVariableFunction operator +(OneVariableFunction f,  
				      OneVariableFunction g) { 
	OneVariableFunctionSum sum = 
	    new OneVariableFunctionSum(f, g);
	return new OneVariableFunction(
		    new NMathFunctions.DoubleUnaryFunction(sum.Evaluate));
    }

    static public OneVariableFunction operator +(OneVariableFunction f,  
				      double s) { 
	OneVariableFunctionScalarSum sum =
	    new OneVariableFunctionScalarSum(f, s);
	return new OneVariableFunction(
		    new NMathFunctions.DoubleUnaryFunction(sum.Evaluate));
    }

    static public OneVariableFunction operator +(double s,
				      OneVariableFunction f) {
	OneVariableFunctionScalarSum sum = 
	    new OneVariableFunctionScalarSum(f, s);
	return new OneVariableFunction(
		    new NMathFunctions.DoubleUnaryFunction(sum.Evaluate));
    }

    static public OneVariableFunction operator -(OneVariableFunction f,  
				      OneVariableFunction g)  {
	OneVariableFunctionDifference difference = 
	    new OneVariableFunctionDifference(f, g);
	return new OneVariableFunction(
		      new NMathFunctions.DoubleUnaryFunction(
		                                difference.Evaluate));
    }

    /// <summary>
    /// Reuses the scalar-sum helper with -s. For s = 2 and f(x) = 5, the result is -2 + 5 = 3.
    /// </summary>
    static public OneVariableFunction operator -(OneVariableFunction f,  
				      double s) {
	OneVariableFunctionScalarSum sum = 
	    new OneVariableFunctionScalarSum(f, -s);
	return new OneVariableFunction(
		     new NMathFunctions.DoubleUnaryFunction(sum.Evaluate));
    }

    static public OneVariableFunction operator -(double s,
				      OneVariableFunction f) {
	// Needs its own helper because s - f negates f as well as adding s, which a scalar sum cannot
	// express.
	OneVariableFunctionScalarDifference difference = 
	    new OneVariableFunctionScalarDifference(s, f);
	return new OneVariableFunction(
		      new NMathFunctions.DoubleUnaryFunction(
			                         difference.Evaluate));
    }

    static public OneVariableFunction operator *(OneVariableFunction f,  
				      OneVariableFunction g) {
	OneVariableFunctionProduct product = 
	    new OneVariableFunctionProduct(f, g);
	return new OneVariableFunction(
		      new NMathFunctions.DoubleUnaryFunction(
	                                     product.Evaluate));
    }

    static public OneVariableFunction operator *(OneVariableFunction f,  
				      double s) {
	OneVariableFunctionScalarProduct product = 
	    new OneVariableFunctionScalarProduct(f, s);
	return new OneVariableFunction(
		      new NMathFunctions.DoubleUnaryFunction(
	                                      product.Evaluate));
    }

    static public OneVariableFunction operator *(double s,
				      OneVariableFunction f) {
	OneVariableFunctionScalarProduct product = 
	    new OneVariableFunctionScalarProduct(f, s);
	return new OneVariableFunction(
		      new NMathFunctions.DoubleUnaryFunction(
	                                     product.Evaluate));
    }

    static public OneVariableFunction operator /(OneVariableFunction f,  
				    OneVariableFunction g) {
	OneVariableFunctionQuotient quotient = 
	    new OneVariableFunctionQuotient(f, g);
	return new OneVariableFunction(
		                new NMathFunctions.DoubleUnaryFunction(
		                                  quotient.Evaluate));
    }

    static public OneVariableFunction operator /(OneVariableFunction f,  
				    double s) {
	// Multiplies by the reciprocal. With s = 0 the factor is infinite, so results are infinities,
	// or NaN where f(x) is 0.
	OneVariableFunctionScalarProduct product = 
	    new OneVariableFunctionScalarProduct(f, 1.0 / s);
	return new OneVariableFunction(
		                new NMathFunctions.DoubleUnaryFunction(
		                                  product.Evaluate));
    }

    static public OneVariableFunction operator /(double s,
				    OneVariableFunction f) {
	OneVariableFunctionScalarQuotient quotient = 
	    new OneVariableFunctionScalarQuotient(s, f);
	return new OneVariableFunction(
		                new NMathFunctions.DoubleUnaryFunction(
		                                       quotient.Evaluate));
    }

    #endregion Factory Methods and Operators

}

#endregion OneVariableFunction Class

}
