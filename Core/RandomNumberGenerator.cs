/*
 * Base class for distribution generators that all draw their randomness from one replaceable
 * delegate returning uniform doubles on [0,1]. Derived classes call rand_ inside their sampling
 * methods and implement the Fill overloads. The delegate can be swapped at any time through
 * UniformDeviateMethod. Reset reseeds the source by using reflection to find and invoke a void
 * Initialize method on the object the delegate is bound to, so it works only when the delegate
 * wraps an instance method of a class that offers one. gammln evaluates a fixed series formula for
 * derived generators.
 */
using System;
using System.Reflection;

namespace CenterSpace.NMath.Core {
#region RandomNumberGenerator Class

/// <summary>
/// Abstract base class for a random number generator.
/// </summary> 
/// <remarks>
/// <para>
/// All NMath random number generators inherit from this base class.
/// </para>
/// <para>
/// Random number generators are defined in terms of a discrete uniform
/// deviate <see cref="UniformRandomNumber"/>.
/// </para>
/// <para>
/// <see cref="RandomNumberGenerator"/> contains a <see
/// cref="UniformRandomNumber"/> member.  This field stores a delegate of
/// either some user-defined function of the prototype of <see
/// cref="UniformRandomNumber"/> or some instance of a
/// generator class. The user can select which
/// uniform number generator to use, and switch from one to another at
/// anytime.
/// </para>
/// </remarks>
/// <threadsafety static="true" instance="false"/>
/// <seealso cref="UniformRandomNumber"/>
/// <seealso cref="RandomNumberGenerator"/>
public abstract class RandomNumberGenerator {

    /// <summary>
    /// Base class constructor
    /// </summary>
    protected RandomNumberGenerator() {}

    /// <summary>
    /// The protected parameterless constructor leaves rand_ null until a derived constructor or the
    /// property sets it. Sampling or calling Reset before that fails with a null reference.
    /// </summary>
    protected RandomNumberGenerator(UniformRandomNumber r) {
	rand_ = r;
    }

    #region NMath Delegate and Class Definitions


    #region Delegates

    /// <summary>
    /// The <a
    /// href="CenterSpace.NMath.Core.RandomNumberGenerator.UniformRandomNumber.html"><tt>UniformRandomNumber</tt></a> 
    /// delegate prototypes a function returning
    /// a uniform random number on the interval [0,1].
    /// </summary>
    /// <seealso cref="RandomNumberGenerator"/>
    /// <threadsafety static="true" instance="false"/>
    public delegate double UniformRandomNumber(); 

    #endregion Delegates
    
    #endregion NMath Delegate and Class Definitions

    #region Class Fields

    /// <summary>
    /// Both Reset overloads look up a method by this name and differ only in the parameter list
    /// they ask for.
    /// </summary>
    private const string ResetMethodName = "Initialize";

	/// <summary>
	/// The discrete uniform random number generator the random number 
    /// generator will use and a (Regular) delegate.
	/// </summary>
    /// <remarks>
    /// <para>
    /// A <see cref="UniformRandomNumber"/> is either an NMath discrete 
    /// uniform random number generator or a user defined delegate of
    /// the prototype <see cref="UniformRandomNumber"/>.
    /// </para>
    /// <para>
    /// The <see cref="RandomNumberGenerator"/> object calls 
    /// <c>rand_()</c> to calculate a point from the discrete
    /// sampling distribution.
    /// </para>
    /// </remarks>
    /// <seealso cref="UniformRandomNumber"/>
    protected UniformRandomNumber rand_;

    /// <summary>
    /// Fixed series coefficients read only by gammln, one per loop pass, in order.
    /// </summary>
    private static double[] cof = {76.18009172947146,    -86.50532032941678, 
				    24.01409824083091,     -1.231739572450155, 
				     0.1208650973866179e-2, -0.5395239384953e-5}; 

	#endregion Class Fields

    #region Public Properties

    /// <summary>
    /// Gets or sets the discrete uniform random number generator of the random number 
    /// generator.</summary>
    /// <remarks>
    /// <para>
    /// A <see cref="UniformRandomNumber"/> is either an NMath discrete 
    /// uniform random number generator or a user defined delegate of
    /// the prototype <see cref="UniformRandomNumber"/>.
    /// </para>
    /// <para>
    /// The <see cref="RandomNumberGenerator"/> object calls 
    /// <c>rand_()</c> to calculate a point from the discrete
    /// sampling distribution.
    /// </para>
    /// </remarks>
    /// <seealso cref="UniformRandomNumber"/>
    public UniformRandomNumber UniformDeviateMethod {
	get { return rand_; }
	// No null check is made. The new source takes effect on the next draw, and Reset afterwards
	// targets the new delegate's object.
	set { rand_ = value; }
    }
	
    #endregion

    #region Abstract Methods

    /// <summary>
    /// Fills the given array with random values.
    /// </summary>
    /// <param name="v">The array to fill.</param>
    public abstract void Fill(float[] v);

    /// <summary>
    /// Fills the given array with random values.
    /// </summary>
    /// <param name="v">The array to fill.</param>
    public abstract void Fill(double[] v);

    /// <summary>
    /// Fills the given array with random values.
    /// </summary>
    /// <param name="v">The array to fill.</param>
    public abstract void Fill(FloatComplex[] v);

    /// <summary>
    /// Fills the given array with random values.
    /// </summary>
    /// <param name="v">The array to fill.</param>
    public abstract void Fill(DoubleComplex[] v);

    #endregion Abstract Methods

    #region Public Methods

    /// <summary>
    /// Reset (reseed) the uniform random number generator.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This method attempts to use reflection to find a public, non-static,
    /// non-property method in the object pointed to by <see
    /// cref="RandomNumberGenerator.UniformRandomNumber"/> with name
    /// <c>"Initialize"</c> that takes a single <c>int</c> as an argument.
    /// </para>
    /// <para>
    /// If you have implemented a random number generator as a class, you could
    /// follow this practice to use this method to reset (reseed) your uniform
    /// random number generator.
    /// </para>
    /// </remarks>
    /// <param name="seed">The initial seed for the random number generator.</param>
    /// <returns><c>true</c> if an "Initialize" 
	/// method was found via Reflection, <c>false</c> otherwise.
    /// </returns>
    public bool Reset(int seed) {
	
	// By convention, the target object is the first object in
	// the invocation list of the delegate. The Target property
	// can return null. This happens if that first entry is a static
	// method.
	object target = rand_.Target;
	
	// A delegate bound to a static method has no target object, so there is nothing to reseed and
	// false is returned.
	if (target == null)
	    return false;

	Type      type = target.GetType();
	// The lookup asks for exactly one Int32 parameter, so Initialize overloads with other
	// signatures are ignored.
	Type[] argType = new Type[1]; argType[0] = typeof(Int32);
	
	// Get a MethodInfo for the Initialize method of the object.
	MethodInfo info = 
	    type.GetMethod(ResetMethodName, argType);

	// No public method with that name and signature was found on the target's type.
	if (info == null) return false;

	// A matching Initialize that returns a value is rejected, and the method returns false without
	// calling it.
	Type rtype = info.ReturnType;

	// Make sure the return type of the Initialize method is void.
	if ( !rtype.Equals(typeof(void)) ) return false;

	Object[] args = new Object[1]; args[0] = seed;
	// The seed is boxed into the argument array. Any exception thrown inside Initialize reaches
	// the caller wrapped in a TargetInvocationException.
	info.Invoke(target, args);
	
	return true;
    }

    /// <summary>
    /// Reset (reseed) the uniform random number generator.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This method attempts to use reflection to find a public, non-static,
    /// non-property method in the object pointed to by <see
    /// cref="RandomNumberGenerator.UniformRandomNumber"/> with name
    /// <c>"Initialize"</c> that takes no parameters.
    /// </para>
    /// <para>
    /// If you implement your own uniform random number generator, you could
    /// also follow this <i>Initialize</i> naming convention.
    /// </para>
    /// </remarks>
    /// <returns><c>true</c> if an "Initialize" 
	/// method was found via Reflection, <c>false</c> otherwise.
    /// </returns>
    public bool Reset() {

	// By convention, the target object is the first object in
	// the invocation list of the delegate. The Target property
	// can return null. This happens if that first entry is a static
	// method.
	object target = rand_.Target;

	// A static-method delegate has no target object, so the parameterless reset also returns false
	// for it.
	if (target == null) return false;
	
	Type type = target.GetType();
	// An empty type array selects only the parameterless Initialize overload.
	Type[] argType = new Type[0];
	MethodInfo info = 
	    type.GetMethod(ResetMethodName, argType);

	if (info == null) return false;

	Type rtype = info.ReturnType;

	// Make sure the return type of the Initialize method is void.
	if ( !rtype.Equals(typeof(void)) ) return false;

	// Null arguments match the parameterless signature selected above.
	info.Invoke(target, null);

	return true;
    }

    #endregion Public Methods

    #region Utility Methods
    
    // Utility function
    protected static double gammln(double xx) 
    { 
	// xx must be positive for both logarithms to be defined; the binomial generator only passes
	// values of 1 or more. xx is saved separately because x is advanced inside the loop.
	double x = xx; 
	double tmp=x; 
	tmp += 5.5; 
	tmp -= (x+0.5)*System.Math.Log(tmp); 
	double ser=1.000000000190015; 
	// x is pre-incremented on each pass, so cof[0] is divided by xx + 1 and cof[5] by xx + 6.
	for (int j=0;j<=5;j++) ser += cof[j]/(++x); 
	return -tmp+System.Math.Log(2.5066282746310007*ser/xx); 
    }

    #endregion

}

#endregion RandomNumberGenerator Class

}
