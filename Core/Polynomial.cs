/*
 * Represents a polynomial by a DoubleVector of coefficients in ascending power order and plugs it
 * into OneVariableFunction by pointing the inherited delegate at a Horner evaluator and installing
 * exact polynomial integration and differentiation. Polynomials come from coefficients, from
 * Newton divided-difference interpolation of (x, y) points, or from sampling a function at given x
 * values. Calculus and arithmetic build fresh coefficient vectors and return new Polynomials.
 * Sums, differences and products of two polynomials are trimmed with Reduce, which drops zero
 * high-order coefficients, while scalar operations keep the original length.
 */
using System;

namespace CenterSpace.NMath.Core {
#region Polynomial Class

/// <summary>
/// Encapsulates a polynomial function.
/// </summary>
public class Polynomial : OneVariableFunction {

    #region Fields and Constructors

    /// <summary>
    /// Index i holds the coefficient of x^i. Every constructor keeps the length at least 1 (an
    /// empty vector is rejected), which Degree, EvaluatePoly and Derivative rely on.
    /// </summary>
    private DoubleVector coeff_;

    /// <summary>
    /// Initializes a new instance of the Polynomial class. Creates a zero
    /// polynomial.
    /// </summary>
    public Polynomial() {
	coeff_ = new DoubleVector(1);
	Init();
    }

    /// <summary>
    /// Initializes a new instance of the Polynomial class from the 
    /// coefficients in coeff.
    /// </summary>
    /// <param name="coeff">The coefficients of the polynomial in 
    /// asceeding order.</param>
    /// <remarks>
    /// <para>
    /// The coefficients in the <see cref="DoubleVector"/>. Coefficients are
    /// stored in ascending order, thus the first element is the constant
    /// term.  For example, <c>p(x) = 4x^3 + 13x^2 - 0.5x + 7.21</c> would
    /// be instantiated thus,</para> <p>Polynomial p = new
    /// Polynomial(7.21, -0.5, 13, 4)</p>
    /// </remarks>
    /// <seealso cref="DoubleVector"/>
    public Polynomial(DoubleVector coeff) {

	// An empty vector is rejected because EvaluatePoly starts from the last coefficient and would
	// have none to read.
	if (coeff.Length == 0) {
	    String errMsg = 
		"Polynomial cannot be constructed from an empty " + 
		"coefficient vector.";
	    throw new InvalidArgumentException(errMsg);
	}
	    
	// Cloning means later edits to the caller's vector do not change this polynomial.
	coeff_ = (DoubleVector) coeff.Clone();
	Init();
    }

    /// <summary>
    /// Initializes a new instance of the Polynomial class by fitting
    /// a polynomial (Newton) to (x, y) data.
    /// </summary>
    /// <param name="xCoord">The x-coordinates of the data set to fit.</param>
    /// <param name= "yCoord">The y-coordinates of the data set to fit.</param>
    public Polynomial(DoubleVector xCoord, DoubleVector yCoord) {

	if (xCoord.Length == 0 || yCoord.Length == 0) {
	    String errMsg = 
		"Polynomial cannot be constructed. No points to interpolate.";
	    throw new InvalidArgumentException(errMsg);
	} 

	// Mismatched lengths are rejected before any work, because InterpCoeff pairs xCoord[i] with
	// yCoord[i] by index.
	if (xCoord.Length != yCoord.Length) {
	    String errMsg = 
		String.Format("Polynomial contructor: Number of "           +
			      "x-coordinates, {0}, is not equal to the "    +
			      "number of y-coordinates, {1}.", xCoord.Length,
			      yCoord.Length);
	    throw new InvalidArgumentException(errMsg);
	}
	
	// Cloned because InterpCoeff overwrites its second argument in place with the coefficients;
	// passing yCoord directly would destroy the caller's data.
	coeff_ = (DoubleVector) yCoord.Clone();
	    
	Init();

	// Duplicate x values make a divided-difference denominator zero, so the coefficients become
	// infinite or NaN; no exception is thrown.
	InterpCoeff(xCoord, coeff_);
	
    }

    /// <summary>
    /// Initializes a new instance of the Polynomial class by 
    /// fitting a polynomial (Newton) to (x, f(x)) data.
    /// </summary>
    /// <param name="xCoord">The x-coordinates of the data set to fit.</param>
    /// <param name="function">The <see cref="OneVariableFunction"/> to fit at
    /// the values of <paramref name="xCoord"/>.</param>
    public Polynomial(DoubleVector xCoord, OneVariableFunction function) {
 	
	if (xCoord.Length == 0) {
	    String errMsg = 
		"Polynomial cannot be constructed. No points to interpolate.";
	    throw new InvalidArgumentException(errMsg);
	} 
 
	// The function's values at each x serve as the y data, and InterpCoeff then overwrites them in
	// place with the coefficients.
	coeff_ = function.Evaluate(xCoord);
	Init();

	InterpCoeff(xCoord, coeff_);
    }

    #endregion Fields and Constructors

    #region Public Properties

    /// <summary>
    /// Get or sets the coefficients of this Polynomial.
    /// </summary>
    public DoubleVector Coeff {
	get { return coeff_; }
	// The getter returns the stored vector itself. EvaluatePoly reads coeff_ on every call, so
	// edits made through the getter, or a new vector set here, immediately change evaluation,
	// Degree and every other member.
	set { coeff_   = (DoubleVector) value.Clone(); }
    }

    /// <summary>
    /// Gets the degree of this Polynomial.
    /// </summary>
    /// <value>
    /// <para>
    /// The degree is determined as the power of the highest power term with
    /// non-zero coefficient.</para>
    /// <para>
    /// For example, the degree of the <c>p(x) = 0x^5 - 1.4x^2 + 5.333x - 3</c>
    /// is <c>2</c>.
    /// </para>
    /// </value>
    public int Degree {
	get {
	    // Walks down from the highest index while coefficients are exactly zero. For [-3, 5.333,
	    // -1.4, 0, 0, 0] the degree starts at 5 and drops past three zeros to 2. The counter stops
	    // before index 0, so even an all-zero vector gives 0, never a negative degree.
	    int degree  = coeff_.Length - 1;
	    int counter = 1;
	    
	    while (counter < coeff_.Length && 
		 coeff_[coeff_.Length-counter++] == 0)
		degree--;
	    
	    return degree;
	}
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Returns the anti-derivative of this Polynomial.
    /// </summary>
    /// <value>
    /// For example, the anti-derivative of <c>p(x) = 0x^5 - 1.4x^2 + 5.333x - 3</c> 
    /// is <c>q(x) = 0x^6 - 0.4667x^3 + 2.6665x^2 - 3x
    /// </c>.
    /// </value>
    public Polynomial AntiDerivative() {

	// One longer than the source, with a zero constant term. Coefficient i becomes coeff_[i-1] /
	// i, so [a0, a1, a2] becomes [0, a0, a1/2, a2/3].
	DoubleVector coeff = new DoubleVector(coeff_.Length + 1);

	coeff[0] = 0.0;
	for (int i = 1; i < coeff.Length; i++) 
	    coeff[i] = ( 1.0/i ) * coeff_[i-1];

	return new Polynomial(coeff);
    }

    /// <summary>
    /// Returns the derivative of this Polynomial.
    /// </summary>
    /// <value>
    /// For example, the derivative of <c>p(x) = 0x^5 - 1.4x^2 + 5.333x - 3</c> 
    /// is <c>q(x) = -0x^4 - 2.8x^1 + 5.333x^0</c>.
    /// </value>
    public Polynomial Derivative() {
	DoubleVector coeff;

	// A constant polynomial has a zero derivative, returned as a fresh one-element vector so the
	// length-at-least-1 rule holds. Otherwise the term i*coeff_[i] moves down to index i-1; for
	// [1, 2, 3] this gives [2, 6].
	if (coeff_.Length == 1) { 
	    coeff = new DoubleVector(1);
	}
	else {
	    coeff = new DoubleVector(coeff_.Length - 1);
	    for (int i = 1; i < coeff_.Length; i++) 
		coeff[i-1] =  coeff_[i]*i;
	}
	return new Polynomial(coeff);
    }

    /// <summary>
    /// Determines if this Polynomial equals the specified Polynomial.
    /// </summary>
    /// <param name="o">Another Polynomial to compare to this Polynomial.</param>
    /// <returns><c>true</c> if the Polynomials are equal; otherwise,
    /// <c>false</c>.</returns>
    public override bool Equals(Object o) {

	// The exact type must match, so an instance of a class derived from Polynomial never equals a
	// plain Polynomial.
	if (o == null || o.GetType() != GetType()) return false;

	Polynomial p = (Polynomial) o;
	// Equality is whatever == means for DoubleVector. Lengths are not reduced first, so whether
	// [1, 0] and [1] compare equal depends on that operator.
	return p.Coeff == coeff_;

    }

    /// <summary>
    /// Returns a hash code for this Polynomial.  Used for hashtable lookups.
    /// </summary>
    /// <returns>>A polynomial hash code.</returns>
    public override int GetHashCode() {
	// Built from the coefficient vector alone, in line with Equals comparing only the
	// coefficients.
	return coeff_.GetHashCode();
    }

    /// <summary>
    /// Reduce the order of this Polynomial to its Degree.
    /// </summary>
    /// <returns>This polynomial</returns>
    public Polynomial Reduce() {
	// Changes this object in place and returns it, keeping coefficients 0 through Degree; for [5,
	// 2, 0] it keeps [5, 2]. Degree is computed before the slice replaces coeff_. No
	// re-initialization is needed, because EvaluatePoly reads the field live.
	coeff_ = coeff_[new Slice(0, Degree + 1)];
	return this;
    }

    /// <summary>
    /// Represent this Polynomial as a String.
    /// </summary>
    /// <returns> A String containing a readable representation of this 
    /// Polynomial.</returns>
    public override String ToString() {
	
	// Builds the string from the highest power down and skips zero terms. A coefficient of 1 or -1
	// is left out for non-constant terms, except that -1 leaves its sign. Every term below the
	// leading one is joined with " + ".
	String s = "";
	for (int i = coeff_.Length - 1; i >= 0; i--) {
	    
	    if (coeff_[i] != 0.0) { 
		
		// Except for the highest term, add the sign of the coefficient 
		// as an operator.
		if (i != Degree) s += " + ";

		if (i > 0 && coeff_[i] == -1.0) 
		    s += "-";
		else if (i > 0 && coeff_[i] == 1.0)
		    s += "";
		else
		    s += coeff_[i];

		if (i > 1) 
		    s += "x^" + i;
		else if (i == 1)
		    s += "x";
		    
	    }
	}

	// Turns the joins before negative coefficients into minus signs. For [-3, 5.333, -1.4] the
	// string is built as "-1.4x^2 + 5.333x + -3" and comes out as "-1.4x^2 + 5.333x - 3". A
	// polynomial with no nonzero terms prints as "0".
	s = s.Replace("+ -", "- ");
	if (s == "") s = "0";
	return s;
    }

    #endregion Public Methods

    #region Protected and Private Methods 

    // The Horner method for evaluating a polynomial.
    // The Horner method is more numerically stable that using the
    // naive polynomial formula.

    protected double EvaluatePoly(double x) {

	// Starts from the highest coefficient and folds in one lower coefficient per step. For 7.21 -
	// 0.5x + 13x^2 + 4x^3 at x = 2: z = 4, then 21, then 41.5, then 90.21.
	double z = coeff_[coeff_.Length - 1];

	for (int i = coeff_.Length - 2; i >= 0; i--)
	    z = z*x + coeff_[i];

	return z;
    }
    
    private void Init() { 
	// The delegate is bound to this instance, so evaluation always uses the current coeff_. The
	// exact integrator and differentiator replace the numerical defaults, and they accept only
	// Polynomial objects.
	function_     = new NMathFunctions.DoubleUnaryFunction(EvaluatePoly);
	integrator_   = new PolynomialIntegrator();
	differentiator_ = new PolynomialDifferentiator();
    }

	#endregion
	
    #region Factory Methods and Operator Overloads

    /// <summary>
    /// Negates a Polynomial.
    /// </summary>
    /// <param name="p">The Polynomial to negate.</param>
    /// <returns>The negated Polynomial.</returns>
    public static Polynomial Negate(Polynomial p) {
	// This and the named methods below forward to the corresponding operator, so their results
	// match it exactly.
	return -p;
    }

    /// <summary>
    /// Add two Polynomials
    /// </summary>
    /// <param name="p">The first Polynomial.</param>
    /// <param name="q">The second Polynomial.</param>
    /// <returns>The sum of the two Polynomials.</returns>
    public static Polynomial Add(Polynomial p, Polynomial q) {
	return p + q;
    }

    /// <summary>
    /// Add a scalar to a Polynomial.
    /// </summary>
    /// <param name="p">The Polynomial.</param>
    /// <param name="s">The scalar.</param>
    /// <returns>The Polynomial with s added.</returns>
    public static Polynomial Add(double s, Polynomial p) {
	return s + p;
    }

    /// <summary>
    /// Add a scalar to a Polynomial.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="p">The Polynomial.</param>
    /// <returns>The Polynomial with s added.</returns>
    public static Polynomial Add(Polynomial p, double s) {
	return p + s;
    }

    /// <summary>
    /// Subtracts two Polynomials.
    /// </summary>
    /// <param name="p">The first Polynomial.</param>
    /// <param name="q">The second Polynomial.</param>
    /// <returns>A Polynomial containing the difference between
    /// the two given Polynomials.</returns>
    public static Polynomial Subtract(Polynomial p, Polynomial q) {
	return p - q;
    }

    public static Polynomial Subtract(double s, Polynomial p) {
	return s - p;
    }

    public static Polynomial Subtract(Polynomial p, double s) {
	return p - s;
    }


    /// <summary>
    /// Multiplies Polynomial p by q.
    /// </summary>
    /// <param name="p">The first Polynomial.</param>
    /// <param name="q">The second Polynomial.</param>
    /// <returns>A Polynomial containing the product of the two Polynomials.
    /// </returns>
    public static Polynomial Multiply(Polynomial p, Polynomial q) {
	return p * q;
    }

    public static Polynomial Multiply(double s, Polynomial p) {
	return s * p;
    }

    public static Polynomial Multiply(Polynomial p, double s) {
	return p * s;
    }

    public static Polynomial Divide(Polynomial p, double s) {
	return p / s;
    }

    //
    // Use divided differences to calculate the interpolating polynomial
    // of a discrete data set (xCoord,yCoord).
    // The divided differences give the Newton form of the polynomial,
    // which is then expanded so that after the function is finished
    // yCoord holds the coefficients in ascending order.
    //

    /// <summary>
    /// Compute the coefficients of the discrete interpolating polynomial
    /// from divided differences.
    /// </summary>
    /// <param name="xCoord">The x-coordinates of the data to fit.</param>
    /// <param name= "yCoord">The y-coordinates of the data fit; replaced
    /// by the coefficients.</param>
    private static void InterpCoeff(DoubleVector xCoord, 
			     DoubleVector yCoord ) {
	
	// nLeft is the index of the last point; n points give a polynomial of at most degree n-1.
	int k, i, nLeft = yCoord.Length - 1;

	// First stage, done in place: pass k turns entries k..nLeft into k-th divided differences,
	// working from the top down so each step still reads the previous pass's lower entry. For
	// points (0,1), (1,3), (2,7), yCoord goes from [1, 3, 7] to [1, 2, 4] and then to [1, 2, 1],
	// the Newton form 1 + 2x + 1*x*(x-1).
	for (k=1; k <= nLeft;  k++){
	    for (i = nLeft ; i >= k; i--) {
		yCoord[i] = (yCoord[i] - yCoord[i-1])/(xCoord[i] -  xCoord[i-k]);
	    }   
	}
	
	// Second stage: expands the Newton form into ascending power coefficients, again in place. For
	// the example above, the pass with i = 1 gives [1, 1, 1] and the pass with i = 2 leaves it
	// unchanged, so the result is 1 + x + x^2, which passes through all three points.
	for (i=1; i <= nLeft; i++) {
	    for (k = nLeft; k >= i; k--) {
		yCoord[k-1] = yCoord[k-1] - xCoord[k-i]*yCoord[k];
	    }
	}
    }

    public static Polynomial operator -(Polynomial p) {
	// Negates every coefficient; the length is kept and nothing is reduced.
	return new Polynomial(-p.Coeff);
    }

    public static bool operator ==(Polynomial p, Polynomial q) {
	// Handles a null left operand without calling Equals; a null right operand reaches Equals,
	// which returns false for it.
	if (((object)p) == null) return ((object)q == null);
	return p.Equals(q);
    }

    public static bool operator !=(Polynomial p, Polynomial q) {
	return !(p == q);
    }

    public static Polynomial operator +(Polynomial p, Polynomial q) {
	Polynomial result;

	// Copies the shorter coefficient vector into a zero vector of the longer length so the two can
	// be added element by element.
	if (p.Coeff.Length >= q.Coeff.Length) {
	    DoubleVector coeff = new DoubleVector(p.Coeff.Length); 
	    coeff[new Range(0, q.Coeff.Length - 1)] = q.Coeff; 
	    result = new Polynomial(coeff + p.Coeff); 
	}
	else {
	    DoubleVector coeff = new DoubleVector(q.Coeff.Length); 
	    coeff[new Range(0, p.Coeff.Length - 1)] = p.Coeff; 
	    result = new Polynomial(coeff + q.Coeff);
	}
	
	// Cancelled leading terms are trimmed. For example, (1 + 2x + 3x^2) + (4 - 3x^2) gives [5, 2,
	// 0], which reduces to [5, 2].
	return (result.Reduce());
    }

    public static Polynomial operator +(Polynomial p, double s) {
	DoubleVector coeff = (DoubleVector) p.Coeff.Clone(); 
	// Only the constant term changes, and no reduction is done.
	coeff[0] += s;
	return new Polynomial(coeff);
    }

    public static Polynomial operator +(double s, Polynomial p) {
	DoubleVector coeff = (DoubleVector) p.Coeff.Clone();
	coeff[0] += s;
	return new Polynomial(coeff);
    }

    public static Polynomial operator -(Polynomial p, Polynomial q) {
	Polynomial result;

	// Pads the shorter operand with zeros as in addition. In the else branch the padded vector is
	// p, so the result is still p minus q.
	if (p.Coeff.Length >= q.Coeff.Length) {
	    DoubleVector coeff = new DoubleVector(p.Coeff.Length);
	    coeff[new Range(0, q.Coeff.Length - 1)] = q.Coeff; 
	    result = new Polynomial( p.Coeff - coeff);
	}
	else {
	    DoubleVector coeff = new DoubleVector(q.Coeff.Length); 
	    coeff[new Range(0, p.Coeff.Length - 1)] = p.Coeff;
	    result = new Polynomial(coeff - q.Coeff);
	}
	
	// Trims the result like addition. For example, (x + x^2) - x^2 gives [0, 1, 0], which reduces
	// to [0, 1].
	return (result.Reduce());
    }

    public static Polynomial operator -(Polynomial p, double s) {
	DoubleVector coeff = (DoubleVector) p.Coeff.Clone(); 
	// Subtracts s from the constant term only, keeping the length and doing no reduction.
	coeff[0] -= s;
	return new Polynomial(coeff);
    }

    public static Polynomial operator -(double s, Polynomial p) {
	DoubleVector coeff = -p.Coeff;
	coeff[0] += s;
	return new Polynomial(coeff);
    }

    public static Polynomial operator *(Polynomial p, Polynomial q) {
	// Copy and pad
	DoubleVector 
	    p_padded = new DoubleVector(p.Coeff.Length + q.Coeff.Length - 1);
	// Both operands are padded to the product length p.Length + q.Length - 1, so the sliding
	// windows below never read outside them.
	p_padded[new Range(0, p.Coeff.Length - 1)] = p.Coeff;

	// Copy and pad
	DoubleVector 
	    q_padded = new DoubleVector(p.Coeff.Length + q.Coeff.Length - 1);
	q_padded[new Range(0, q.Coeff.Length - 1)] = q.Coeff;

	DoubleVector 
	    prod = new DoubleVector(p.Coeff.Length + q.Coeff.Length - 1);
	Range p_range = new Range(Position.Start, Position.Start);
	Range q_range = new Range(Position.Start, Position.Start);

	// Coefficient i is the dot product of p[0..i] with q[i..0], read backwards; the ranges for
	// step i are set at the end of step i-1. For (1 + x)(1 + x) the padded vectors are [1, 1, 0],
	// and the loop gives 1, then 1*1 + 1*1 = 2, then 1, that is, 1 + 2x + x^2.
	for (int i = 0; i < prod.Length; i++) {
	    prod[i] = NMathFunctions.Dot(
		             p_padded[p_range], q_padded[q_range]);
	    p_range.Set(Position.Start, i + 1, 1);
	    q_range.Set(i + 1, Position.Start, -1);
	}

	Polynomial result = new Polynomial(prod);
	return result.Reduce();
    }

    public static Polynomial operator *(Polynomial p, double s) {
	// A zero scalar gives all-zero coefficients of the original length, which are not reduced.
	return new Polynomial(p.Coeff*s);
    }

    public static Polynomial operator *(double s, Polynomial p) {
	return new Polynomial(p.Coeff*s);
    }

    public static Polynomial operator /(Polynomial p, double s) {
	// Divides every coefficient. A zero scalar gives infinite coefficients, or NaN where a
	// coefficient is 0.
	return new Polynomial(p.Coeff/s);
    }

    #endregion

}

#endregion Polynomial Class

}
