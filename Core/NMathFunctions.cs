/*
 * Collects static element-wise math, statistics, products, linear solvers and a matrix exponential
 * for float, double and their complex scalar, vector and matrix types. Real scalar overloads call
 * System.Math, widening float arguments to double first. Complex scalars are built from their real
 * and imaginary parts with standard identities. These scalar methods are wrapped once in public
 * static delegate fields, which the vector and matrix overloads pass to Apply or ApplyColumns.
 * Reductions, dot products and matrix products pass lengths, data blocks and strides to
 * Kernel.DotNetBlas. Solve, Inverse, Determinant and condition numbers each build a fresh LU
 * factorization, and Expm chains scaling, a Padé series, Solve and repeated Product calls.
 */
using System;
using System.Collections;

namespace CenterSpace.NMath.Core
{

  /// <summary>
  /// Holds only static members apart from the empty constructor. The only shared state is the set
  /// of delegate fields, which static field initializers create once.
  /// </summary>
  public class NMathFunctions
  {
  
    public NMathFunctions() {}

    /// <summary>
    /// Delegate shapes for float element functions: one argument, two arguments, a value plus an
    /// int such as a digit count, and no argument. Method groups like Round bind to these and pick
    /// the float overload whose parameters match.
    /// </summary>
    public delegate float  FloatUnaryFunction( float x );
    public delegate float  FloatBinaryFunction( float x, float y );
    public delegate float  FloatIntFunction( float x, int y );
    public delegate float  FloatFunction();

    /// <summary>
    /// Double counterparts of the float shapes. The overloaded System.Math methods bind to them by
    /// exact parameter types, so DoubleIntFunction selects Math.Round(double, int).
    /// DoubleVectorDoubleFunction reduces a whole vector to one double, the shape ApplyColumns
    /// receives for column statistics.
    /// </summary>
    public delegate double DoubleUnaryFunction( double x );
    public delegate double DoubleBinaryFunction( double x, double y );
    public delegate double DoubleIntFunction( double x, int y );
    public delegate double DoubleFunction();
    public delegate double DoubleVectorDoubleFunction( DoubleVector v );

    public delegate FloatComplex  FloatComplexUnaryFunction( FloatComplex x );
    /// <summary>
    /// The Function2 shape maps a complex value to a real one. Abs, Arg, Real and Imag are wrapped
    /// with it, so Apply on a complex vector or matrix yields a real-valued result of the same
    /// length or shape.
    /// </summary>
    public delegate float         FloatComplexUnaryFunction2( FloatComplex x );
    public delegate FloatComplex  FloatComplexBinaryFunction( FloatComplex x, 
							      FloatComplex y );
    public delegate FloatComplex  FloatComplexIntFunction( FloatComplex x, int y );
    public delegate FloatComplex  FloatComplexFunction();
    /// <summary>
    /// Reduces a whole complex vector to one complex value. The complex Mean, Sum, SumOfSquares and
    /// Variance fields use this shape for column-wise matrix statistics.
    /// </summary>
    public delegate FloatComplex  FloatComplexVectorFunction( FloatComplexVector v );

    public delegate DoubleComplex DoubleComplexUnaryFunction( DoubleComplex x );
    public delegate double        DoubleComplexUnaryFunction2( DoubleComplex x );
    public delegate DoubleComplex DoubleComplexBinaryFunction( DoubleComplex x, 
							       DoubleComplex y );
    public delegate DoubleComplex DoubleComplexIntFunction( DoubleComplex x, 
							    int y );
    public delegate DoubleComplex DoubleComplexFunction();
    public delegate DoubleComplex DoubleComplexVectorFunction( DoubleComplexVector v );
  
  
    //-----------
    // Float Functions
    //-----------

    public static float Abs( float f ) { return Math.Abs(f); }
    /// <summary>
    /// Each float overload widens its argument to double, calls the System.Math routine and narrows
    /// back. Intermediate work therefore runs in double and only the final value is rounded to
    /// float. Results beyond the float range become infinity in the cast: Exp(100f) is about
    /// 2.7e43, which exceeds float's maximum of about 3.4e38.
    /// </summary>
    public static float Acos( float f ) { return (float) Math.Acos(f); }
    public static float Asin( float f ) { return (float) Math.Asin(f); } 
    public static float Atan( float f) { return (float) Math.Atan(f); }
    /// <summary>
    /// Argument order follows Math.Atan2: f is the y coordinate and g the x coordinate, so
    /// Atan2(1f, 0f) is about 1.5708.
    /// </summary>
    public static float Atan2( float f, float g )
    { return (float) Math.Atan2(f, g); }
    public static float Ceil( float f ) { return (float) Math.Ceiling(f);}
    public static float Cos( float f ) { return (float) Math.Cos(f); }
    public static float Cosh( float f ) { return (float) Math.Cosh(f); }
    public static float Exp( float f ) { return (float) Math.Exp(f); }
    public static float Floor( float f ) { return (float) Math.Floor(f); }
    public static float Log( float f) { return (float) Math.Log(f); }
    public static float Log10( float f ) { return (float) Math.Log10(f); }
    public static float Pow( float f, float g )
    { return (float) Math.Pow(f, g); }
    /// <summary>
    /// Math.Round(double, int) rounds midpoints to the even neighbour by default. It throws
    /// ArgumentOutOfRangeException when d is outside 0 to 15. Ties are judged on the widened
    /// double, which holds the exact binary value of the float rather than the decimal that was
    /// typed.
    /// </summary>
    public static float Round( float f, int d ) 
    { return (float) Math.Round(f,d); }
    public static float Sin( float f ) { return (float) Math.Sin(f); }
    public static float Sinh( float f ) { return (float) Math.Sinh(f); }
    public static float Sqrt( float f ) { return (float) Math.Sqrt(f); }
    public static float Tan( float f ) { return (float) Math.Tan(f); }
    public static float Tanh( float f ) { return (float) Math.Tanh(f); }
  

    //-----------
    // Double Functions
    //-----------
  

    public static double Abs( double d ) { return Math.Abs(d); }
    /// <summary>
    /// The double overloads forward directly with no conversion, so NaN and infinity behave exactly
    /// as System.Math defines them. For example, Sqrt(-1.0) and Log(-1.0) return NaN and Log(0.0)
    /// returns negative infinity.
    /// </summary>
    public static double Acos( double d ) { return Math.Acos(d); }
    public static double Asin( double d ) { return Math.Asin(d); } 
    public static double Atan( double d ) { return Math.Atan(d); }
    public static double Atan2( double d, double e ) { return Math.Atan2(d,e); }
    public static double Ceil( double d ) { return Math.Ceiling(d); }
    public static double Cos( double d ) { return Math.Cos(d); }
    public static double Cosh( double d ) { return Math.Cosh(d); }
    public static double Exp( double d ) { return Math.Exp(d); }
    public static double Floor( double d ) { return Math.Floor(d); }
    public static double Log( double d) { return Math.Log(d); }
    public static double Log10( double d ) { return Math.Log10(d); }
    public static double Pow( double d, double e ) { return Math.Pow(d,e); }
    public static double Round( double d, int i ) { return Math.Round(d,i); }
    public static double Sin( double d ) { return Math.Sin(d); }
    public static double Sinh( double d ) { return Math.Sinh(d); }
    public static double Sqrt( double d ) { return Math.Sqrt(d); }
    public static double Tan( double d ) { return Math.Tan(d); }
    public static double Tanh( double d ) { return Math.Tanh(d); }
  

    //----
    // Complex Functions
    //----
  

    //-- FloatComplex Functions

    public static float  Abs( FloatComplex c ) { return FloatComplex.Norm(c); }

    /// <summary>
    /// Uses cos(x+iy) = cos x cosh y − i sin x sinh y, evaluated in double and narrowed part by
    /// part. For c = i the real part is cos 0 · cosh 1 ≈ 1.5431 and the imaginary part is −sin 0 ·
    /// sinh 1 = −0, so the result is real.
    /// </summary>
    public static FloatComplex Cos( FloatComplex c ) 
    { 
      float real = (float) ( (Math.Cos(c.Real))*(Math.Cosh(c.Imag)));
      float imag = (float) ( (-1.0)*(Math.Sin(c.Real))*(Math.Sinh(c.Imag)));
      return new FloatComplex(real, imag);
    }

    /// <summary>
    /// Uses cosh(x+iy) = cosh x cos y + i sinh x sin y. For a real argument (y = 0) the imaginary
    /// part is sinh x · 0 = 0 and the real part reduces to the ordinary cosh x.
    /// </summary>
    public static FloatComplex Cosh( FloatComplex c )
    { 
      float real = (float) ( (Math.Cosh(c.Real))*(Math.Cos(c.Imag)));
      float imag = (float) ( (Math.Sinh(c.Real))*(Math.Sin(c.Imag)));
      return new FloatComplex(real, imag); 
    }

    /// <summary>
    /// Uses e^(x+iy) = e^x (cos y + i sin y), calling Math.Exp once for each part. For c = iπ the
    /// result is about −1, plus a tiny imaginary remainder because sin π is not exactly zero in
    /// floating point.
    /// </summary>
    public static FloatComplex Exp( FloatComplex c )
    {
      float real = (float)( (Math.Exp(c.Real))*(Math.Cos(c.Imag)));
      float imag = (float)( (Math.Exp(c.Real))*(Math.Sin(c.Imag)));
      return new FloatComplex(real, imag);
    }

    /// <summary>
    /// The real part is ln of the modulus from Abs and the imaginary part is the angle from
    /// FloatComplex.Arg. Every complex Pow overload except the integer one goes through this
    /// method, so the angle range Arg returns fixes the branch of all non-integer powers.
    /// </summary>
    public static FloatComplex Log( FloatComplex c )
    { 
      return new FloatComplex( (float) Math.Log(Abs(c)),
				FloatComplex.Arg(c) );
    }

    /// <summary>
    /// Integer power by repeated multiplication: the loop multiplies c into d |n|−1 times, and a
    /// negative n then takes the reciprocal. For n = −3, d becomes c·c·c after two passes and 1/c³
    /// is returned. n = 0 returns 1 even when c is zero, and n = int.MinValue makes Math.Abs throw
    /// OverflowException. The cost grows linearly with |n|.
    /// </summary>
    public static FloatComplex Pow( FloatComplex c, int n ) 
    { 
      if( n == 0 ) return new FloatComplex(1.0f);
      FloatComplex d = c;
      for( int i = Math.Abs(n); i > 1 ; i-- ) d *= c;
      if( n<0 ) return (1.0f)/d;
      else return d; 
    }

    /// <summary>
    /// Computes a real base raised to a complex exponent as exp(n·log x). x is first lifted to a
    /// FloatComplex so that the complex Log and Exp can be reused.
    /// </summary>
    public static FloatComplex Pow( float x, FloatComplex n )
    { return ( Exp( n*Log(new FloatComplex(x))) ); }

    /// <summary>
    /// This form and the next both evaluate exp(n·log c). Unlike the integer overload they always
    /// pass through Log, so a zero base reaches Log with a modulus of 0.
    /// </summary>
    public static FloatComplex Pow( FloatComplex c, float n )
    { return ( Exp( n*Log(c) ) ); }

    public static FloatComplex Pow( FloatComplex c, FloatComplex n )
    { return ( Exp( n*Log(c) ) ); }

    /// <summary>
    /// Uses sin(x+iy) = sin x cosh y + i cos x sinh y. For c = π/2 + i the result is about cosh 1 ≈
    /// 1.5431, with an imaginary part near zero because cos(π/2) rounds to a tiny value.
    /// </summary>
    public static FloatComplex Sin( FloatComplex c )
    { 
      float real = (float) ( (Math.Sin(c.Real))*(Math.Cosh(c.Imag)));
      float imag = (float) ( (Math.Cos(c.Real))*(Math.Sinh(c.Imag)));
      return new FloatComplex(real, imag);
    }

    /// <summary>
    /// Uses sinh(x+iy) = sinh x cos y + i cosh x sin y, which is Sin with the roles of the circular
    /// and hyperbolic factors swapped.
    /// </summary>
    public static FloatComplex Sinh( FloatComplex c )
    { 
      float real = (float) ( (Math.Sinh(c.Real))*(Math.Cos(c.Imag)));
      float imag = (float) ( (Math.Cosh(c.Real))*(Math.Sin(c.Imag)));
      return new FloatComplex(real, imag); 
    }

    /// <summary>
    /// Computed as Sin(c)/Cos(c) with the FloatComplex division operator, so a zero Cos(c) is
    /// handled by that operator. The quotient's parts are copied into the returned value.
    /// </summary>
    public static FloatComplex Tan( FloatComplex c )
    { 
      FloatComplex x = Sin(c)/Cos(c);
      return new FloatComplex(x.Real, x.Imag);
    }

    /// <summary>
    /// Uses the same quotient pattern as Tan, here Sinh(c)/Cosh(c).
    /// </summary>
    public static FloatComplex Tanh( FloatComplex c )
    { 
      FloatComplex x = Sinh(c)/Cosh(c);
      return new FloatComplex(x.Real, x.Imag);
    }

    /// <summary>
    /// Returns the principal root, whose real part is non-negative. With t = sqrt((|c| + |Re c|)/2)
    /// there is no cancellation: for Re c ≥ 0 the root is t + (Im c/(2t))i, otherwise
    /// |Im c|/(2t) + ti with t taking the sign of Im c. A zero c gives zero. For c = 3 + 4i: |c| = 5,
    /// t = 2 and the root is 2 + i, whose square is 3 + 4i. For c = −4: t = 2 and the root is 2i.
    /// </summary>
    public static FloatComplex Sqrt( FloatComplex c )
    {
      float t = (float)Math.Sqrt( ( (double)Abs(c) + Math.Abs( (double)c.Real ) )/2.0 );
      if( t == 0.0f )
	return new FloatComplex( 0.0f, 0.0f );
      else if( c.Real >= 0.0f )
	return new FloatComplex( t, c.Imag/(2.0f*t) );
      else
	return new FloatComplex( Math.Abs(c.Imag)/(2.0f*t), c.Imag < 0.0f ? -t : t );
    }

    /// <summary>
    /// Arg, Conj, Real and Imag are thin forwards to FloatComplex members. They exist so that
    /// method groups with these names can be wrapped in the delegate fields further down.
    /// </summary>
    public static float        Arg( FloatComplex c ) 
    { return FloatComplex.Arg(c); }

    public static FloatComplex  Conj( FloatComplex c ) 
    { return FloatComplex.Conj(c); }

    public static float Real( FloatComplex c ) { return c.Real; }

    public static float Imag( FloatComplex c ) { return c.Imag; }
  


    //-- DoubleComplex Functions

    public static double  Abs( DoubleComplex c ) 
    { return DoubleComplex.Norm(c); }

    /// <summary>
    /// Applies the same identities as the FloatComplex overloads without narrowing. Every part
    /// stays in double.
    /// </summary>
    public static DoubleComplex Cos( DoubleComplex c ) 
    { 
      double real = 
	(Math.Cos(c.Real))*(Math.Cosh(c.Imag));
      double imag = 
	(-1.0)*(Math.Sin(c.Real))*(Math.Sinh(c.Imag));
      return new DoubleComplex(real, imag);
    }

    public static DoubleComplex Cosh( DoubleComplex c )
    { 
      double real = 
	(Math.Cosh(c.Real))*(Math.Cos(c.Imag));
      double imag = 
	(Math.Sinh(c.Real))*(Math.Sin(c.Imag));
      return new DoubleComplex(real, imag); 
    }

    public static DoubleComplex Exp( DoubleComplex c )
    {
      double real = 
	(Math.Exp(c.Real))*(Math.Cos(c.Imag));
      double imag = 
	(Math.Exp(c.Real))*(Math.Sin(c.Imag));
      return new DoubleComplex(real, imag);
    }

    /// <summary>
    /// Returns ln|c| + i·Arg(c) in double. Pow(double, DoubleComplex) and the DoubleComplex Pow
    /// overloads with double or DoubleComplex exponents all route through it.
    /// </summary>
    public static DoubleComplex Log( DoubleComplex c )
    { 
      return new DoubleComplex( Math.Log(Abs(c)),
				DoubleComplex.Arg(c) );
    }

    /// <summary>
    /// Uses the same repeated-multiplication scheme as the FloatComplex version. The literal 1.0f
    /// widens to 1.0 for the n = 0 result, and a negative n returns 1.0/d through DoubleComplex
    /// division. For c = 2i and n = 2 the loop runs once, giving (2i)(2i) = −4.
    /// </summary>
    public static DoubleComplex Pow( DoubleComplex c, int n ) 
    { 
      if( n == 0 ) return new DoubleComplex(1.0f);
      DoubleComplex d = c;
      for( int i = Math.Abs(n); i > 1 ; i-- ) d *= c;
      if( n<0 ) return 1.0/d;
      else return d; 
    }

    public static DoubleComplex Pow( double x, DoubleComplex n )
    { return ( Exp( n*Log(new DoubleComplex(x))) ); }

    public static DoubleComplex Pow( DoubleComplex c, double n )
    { return ( Exp( n*Log(c) ) ); }

    public static DoubleComplex Pow( DoubleComplex c, DoubleComplex n )
    { return ( Exp( n*Log(c) ) ); }

    public static DoubleComplex Sin( DoubleComplex c )
    { 
      double real = 
	(Math.Sin(c.Real))*(Math.Cosh(c.Imag));
      double imag = 
	(Math.Cos(c.Real))*(Math.Sinh(c.Imag));
      return new DoubleComplex(real, imag);
    }

    public static DoubleComplex Sinh( DoubleComplex c )
    { 
      double real = 
	(Math.Sinh(c.Real))*(Math.Cos(c.Imag));
      double imag = 
	(Math.Cosh(c.Real))*(Math.Sin(c.Imag));
      return new DoubleComplex(real, imag); 
    }

    public static DoubleComplex Tan( DoubleComplex c )
    { 
      DoubleComplex x = Sin(c)/Cos(c);
      return new DoubleComplex(x.Real, x.Imag);
    }

    public static DoubleComplex Tanh( DoubleComplex c )
    { 
      DoubleComplex x = Sinh(c)/Cosh(c);
      return new DoubleComplex(x.Real, x.Imag);
    }

    /// <summary>
    /// Uses the same principal-root formula as the float version, in double. For c = −4i: |c| = 4,
    /// t = sqrt(2) ≈ 1.4142 and the root is 1.4142 − 1.4142i, whose square is −4i.
    /// </summary>
    public static DoubleComplex Sqrt( DoubleComplex c )
    {
      double t = Math.Sqrt( ( Abs(c) + Math.Abs(c.Real) )/2.0 );
      if( t == 0.0 )
	return new DoubleComplex( 0.0, 0.0 );
      else if( c.Real >= 0.0 )
	return new DoubleComplex( t, c.Imag/(2.0*t) );
      else
	return new DoubleComplex( Math.Abs(c.Imag)/(2.0*t), c.Imag < 0.0 ? -t : t );
    }

    public static double   Arg( DoubleComplex c ) 
    { return DoubleComplex.Arg(c); }

    public static DoubleComplex Conj( DoubleComplex c ) 
    { return DoubleComplex.Conj(c); }

    public static double Real( DoubleComplex c ) { return c.Real; }

    public static double Imag( DoubleComplex c ) { return c.Imag; }
  

    //-----------
    // Vector Functions
    //-----------
  
    //-- FloatVector Functions

    public static FloatUnaryFunction FloatAbsFunction =
      new FloatUnaryFunction( Abs );

    /// <summary>
    /// The static delegate fields are created once by their initializers and reused by every Apply
    /// call, so no delegate is allocated per call. They are public and not readonly: assigning a
    /// different delegate to one of them changes every vector and matrix wrapper that passes it.
    /// Each method group binds to the float overload because the delegate type fixes the parameter
    /// types.
    /// </summary>
    public static FloatUnaryFunction FloatAcosFunction =
      new FloatUnaryFunction( Acos );

    public static FloatUnaryFunction FloatArgFunction =
      new FloatUnaryFunction( f => Arg( new FloatComplex( f, 0.0f ) ) );

    public static FloatUnaryFunction FloatAsinFunction =
      new FloatUnaryFunction( Asin );

    public static FloatUnaryFunction FloatAtanFunction =
      new FloatUnaryFunction( Atan );

    public static FloatUnaryFunction FloatCeilingFunction =
      new FloatUnaryFunction( Ceil );

    public static FloatUnaryFunction FloatCosFunction =
      new FloatUnaryFunction( Cos );

    public static FloatUnaryFunction FloatCoshFunction =
      new FloatUnaryFunction( Cosh );

    public static FloatUnaryFunction FloatExpFunction =
      new FloatUnaryFunction( Exp );

    public static FloatUnaryFunction FloatFloorFunction =
      new FloatUnaryFunction( Floor );

    public static FloatUnaryFunction FloatLogFunction =
      new FloatUnaryFunction( Log );

    public static FloatUnaryFunction FloatLog10Function =
      new FloatUnaryFunction( Log10 );

    public static FloatUnaryFunction FloatSinFunction =
      new FloatUnaryFunction( Sin );

    public static FloatUnaryFunction FloatSinhFunction =
      new FloatUnaryFunction( Sinh );

    public static FloatUnaryFunction FloatSqrtFunction =
      new FloatUnaryFunction( Sqrt );

    public static FloatUnaryFunction FloatTanFunction =
      new FloatUnaryFunction( Tan );

    public static FloatUnaryFunction FloatTanhFunction =
      new FloatUnaryFunction( Tanh );

    /// <summary>
    /// Pow and Atan2 take two arguments. The vector and matrix wrappers supply the second one, a
    /// scalar exponent or a second vector or matrix, as the extra argument to Apply.
    /// </summary>
    public static FloatBinaryFunction FloatPowFunction =
      new FloatBinaryFunction( Pow );

    public static FloatBinaryFunction FloatAtan2Function =
      new FloatBinaryFunction( Atan2 );

    /// <summary>
    /// Binds Round(float, int). The int is the digit count that the vector and matrix Round
    /// overloads pass through Apply.
    /// </summary>
    public static FloatIntFunction FloatRoundFunction =
      new FloatIntFunction( Round );

    /// <summary>
    /// Each element-wise vector wrapper passes its matching cached delegate to the vector's Apply
    /// and returns whatever Apply produces. None of them reads elements in this class.
    /// </summary>
    public static FloatVector Abs( FloatVector v ) 
    { return v.Apply( FloatAbsFunction ); }

    public static FloatVector Acos( FloatVector v )
    { return v.Apply( FloatAcosFunction ); }

    public static FloatVector Arg( FloatVector v )
    { return v.Apply( FloatArgFunction ); }

    public static FloatVector Asin( FloatVector v )
    { return v.Apply( FloatAsinFunction ); }

    public static FloatVector Atan( FloatVector v )
    { return v.Apply( FloatAtanFunction ); }

    public static FloatVector Ceil( FloatVector v )
    { return v.Apply( FloatCeilingFunction ); }

    /// <summary>
    /// Returns the same instance rather than a copy, so writing into the result writes into v. Real
    /// below behaves the same way.
    /// </summary>
    public static FloatVector Conj( FloatVector v )
    { return v; }

    public static FloatVector Cos( FloatVector v ) 
    { return v.Apply( FloatCosFunction ); }

    public static FloatVector Cosh( FloatVector v ) 
    { return v.Apply( FloatCoshFunction ); }

    public static FloatVector Exp( FloatVector v ) 
    { return v.Apply( FloatExpFunction ); }

    public static FloatVector Floor( FloatVector v ) 
    { return v.Apply( FloatFloorFunction ); }

    /// <summary>
    /// Returns a new vector of the input length; the elements of v are not read.
    /// </summary>
    public static FloatVector Imag( FloatVector v ) 
    { return new FloatVector( v.Length ); }

    public static FloatVector Log( FloatVector v ) 
    { return v.Apply( FloatLogFunction ); }

    public static FloatVector Log10( FloatVector v ) 
    { return v.Apply( FloatLog10Function ); }

    /// <summary>
    /// Fills a v.Length × w.Length matrix with v[i]·w[j] by direct indexing, with no kernel call.
    /// There is no length check because any pair of lengths is valid. For v = (1, 2) and w = (3, 4,
    /// 5) the rows are (3, 4, 5) and (6, 8, 10). An empty v or w gives a matrix with no rows or no
    /// columns, and the loops do nothing.
    /// </summary>
    public static FloatMatrix OuterProduct( FloatVector v, FloatVector w )
    {
      FloatMatrix m = new FloatMatrix(v.Length, w.Length);
      for(int i=0; i<m.Rows; i++)
	for(int j=0; j<m.Cols; j++)
	  m[i,j] = v[i]*w[j];
      return m;
    }

    public static FloatVector Real( FloatVector v ) 
    { return v; }

    /// <summary>
    /// digits passes through Apply to Round(float, int) for every element, so Math.Round's 0 to 15
    /// digit range applies to it.
    /// </summary>
    public static FloatVector Round( FloatVector v, int digits ) 
    { return v.Apply( FloatRoundFunction, digits); }

    public static FloatVector Sin( FloatVector v ) 
    { return v.Apply( FloatSinFunction ); }

    public static FloatVector Sinh( FloatVector v ) 
    { return v.Apply( FloatSinhFunction ); }

    public static FloatVector Sqrt( FloatVector v ) 
    { return v.Apply( FloatSqrtFunction ); }

    public static FloatVector Tan( FloatVector v ) 
    { return v.Apply( FloatTanFunction ); }

    public static FloatVector Tanh( FloatVector v ) 
    { return v.Apply( FloatTanhFunction ); }

    /// <summary>
    /// The same exponent x is used for every element and reaches Pow(float, float) as the second
    /// argument through Apply.
    /// </summary>
    public static FloatVector Pow( FloatVector v, float x ) 
    { return v.Apply( FloatPowFunction, x ); }

    /// <summary>
    /// v supplies the first (y) argument and w the second (x) argument of each Atan2 call made
    /// through Apply.
    /// </summary>
    public static FloatVector Atan2( FloatVector v, FloatVector w ) 
    { return v.Apply( FloatAtan2Function, w ); }

    /// <summary>
    /// Only the lengths are checked here. The kernel receives both data blocks, each with its own
    /// stride, so operands with different strides can be combined. Unequal lengths throw
    /// MismatchedSizeException carrying the label and both lengths.
    /// </summary>
    public static float Dot( FloatVector v, FloatVector w)
    { 
      if (v.Length != w.Length)
	throw new MismatchedSizeException("dot", v.Length, w.Length);
      return Kernel.DotNetBlas.dot(v.Length, 
				   v.DataBlock, v.Stride, w.DataBlock, w.Stride);
    }

    /// <summary>
    /// Shape for reducing a float vector to one float. The fields below wrap the vector statistics
    /// so the FloatMatrix overloads can run them column by column through ApplyColumns. NaNCount is
    /// returned as a float to fit this shape.
    /// </summary>
    public delegate float FloatVectorFloatFunction( FloatVector v );

    /// <summary>
    /// These initializers name methods declared further down. Method groups are bound at compile
    /// time, so the order of fields relative to methods does not matter.
    /// </summary>
    public static FloatVectorFloatFunction FloatNaNMedianFunction =
      new FloatVectorFloatFunction( NaNMedian );
  
    public static FloatVectorFloatFunction FloatMedianFunction =
      new FloatVectorFloatFunction( Median );

    public static FloatVectorFloatFunction FloatNaNMeanFunction = 
      new FloatVectorFloatFunction( NaNMean );

    public static FloatVectorFloatFunction FloatMeanFunction =
      new FloatVectorFloatFunction( Mean );

    public static FloatVectorFloatFunction FloatNaNCountFunction = 
      new FloatVectorFloatFunction( NaNCount );

    public static FloatVectorFloatFunction FloatNaNSumFunction = 
      new FloatVectorFloatFunction( NaNSum );

    public static FloatVectorFloatFunction FloatSumFunction = 
      new FloatVectorFloatFunction( Sum );

    public static FloatVectorFloatFunction FloatNaNSumOfSquaresFunction = 
      new FloatVectorFloatFunction( NaNSumOfSquares );

    public static FloatVectorFloatFunction FloatSumOfSquaresFunction = 
      new FloatVectorFloatFunction( SumOfSquares );

    public static FloatVectorFloatFunction FloatNaNVarianceFunction = 
      new FloatVectorFloatFunction( NaNVariance );

    public static FloatVectorFloatFunction FloatVarianceFunction = 
      new FloatVectorFloatFunction( Variance );

    /// <summary>
    /// Passes length, data block and stride to the kernel. The stride lets a column or other
    /// strided view be counted without copying it.
    /// </summary>
    public static float NaNCount( FloatVector v )
    { 
      return Kernel.DotNetBlas.NaNCount( v.Length,
                                         v.DataBlock, 
                                         v.Stride );
    }

    public static float NaNSum( FloatVector v )
    { 
      return Kernel.DotNetBlas.NaNSum( v.Length,
                                       v.DataBlock, 
                                       v.Stride ); 
    }

    /// <summary>
    /// Plain sum from the kernel. Mean divides this result by Length, so the kernel's summation
    /// order also sets Mean's rounding.
    /// </summary>
    public static float Sum( FloatVector v )
    { 
      return Kernel.DotNetBlas.Sum( v.Length,
                                    v.DataBlock, 
                                    v.Stride ); 
    }


    /// <summary>
    /// Uses the kernel's asum routine over the strided elements.
    /// </summary>
    public static float AbsSum( FloatVector v ) 
    { return Kernel.DotNetBlas.asum( v.Length, v.DataBlock, v.Stride); }


    /// <summary>
    /// Clones v first so the kernel can read v while writing the running totals into the clone's
    /// block. v stays unchanged, and the clone also gives the output the same length as v.
    /// </summary>
    public static FloatVector CumulativeSum( FloatVector v )
    {
      FloatVector x = (FloatVector) v.Clone();
      Kernel.DotNetBlas.CumulativeSum( v.Length, v.DataBlock, v.Stride,
                                       x.DataBlock );
      return x;
    }

    /// <summary>
    /// Follows the same clone-then-fill pattern as CumulativeSum: the clone supplies an output
    /// block of matching size and the kernel writes the differences into it.
    /// </summary>
    public static FloatVector Delta( FloatVector v )
    {
      FloatVector x = (FloatVector) v.Clone();
      Kernel.DotNetBlas.Delta( v.Length, v.DataBlock, v.Stride,
                               x.DataBlock );
      return x;
    }
 

    /// <summary>
    /// The index queries map straight to kernel routines. Each result is a position within v,
    /// usable with v's indexer as MaxAbsValue and MinAbsValue do.
    /// </summary>
    public static int MaxAbsIndex( FloatVector v )
    { return Kernel.DotNetBlas.amax( v.Length, v.DataBlock, v.Stride); }

    public static int NaNMaxIndex( FloatVector v )
    { return Kernel.DotNetBlas.NaNMaxIndex( v.Length, v.DataBlock, v.Stride); }

    public static int MaxIndex( FloatVector v )
    { return Kernel.DotNetBlas.MaxIndex( v.Length, v.DataBlock, v.Stride); }

    public static int MinAbsIndex( FloatVector v )
    { return Kernel.DotNetBlas.amin( v.Length, v.DataBlock, v.Stride); }

    public static int NaNMinIndex( FloatVector v )
    { return Kernel.DotNetBlas.NaNMinIndex( v.Length, v.DataBlock, v.Stride); }

    public static int MinIndex( FloatVector v )
    { return Kernel.DotNetBlas.MinIndex( v.Length, v.DataBlock, v.Stride); }


    /// <summary>
    /// Finds the index with amax, reads that element through the indexer and takes its absolute
    /// value. The result is therefore non-negative: if amax picks −5 in (−5, 3), the result is 5.
    /// MinAbsValue below uses amin the same way.
    /// </summary>
    public static float MaxAbsValue( FloatVector v )
    { return Abs( v[ Kernel.DotNetBlas.amax( v.Length, v.DataBlock, v.Stride)]); }

    public static float NaNMaxValue( FloatVector v )
    { return Kernel.DotNetBlas.NaNMaxValue( v.Length, v.DataBlock, v.Stride); }

    public static float MaxValue( FloatVector v )
    { return Kernel.DotNetBlas.MaxValue( v.Length, v.DataBlock, v.Stride); }

    public static float MinAbsValue( FloatVector v )
    { return Abs( v[ Kernel.DotNetBlas.amin( v.Length, v.DataBlock, v.Stride)]); }

    public static float NaNMinValue( FloatVector v )
    { return Kernel.DotNetBlas.NaNMinValue( v.Length, v.DataBlock, v.Stride); }

    public static float MinValue( FloatVector v )
    { return Kernel.DotNetBlas.MinValue( v.Length, v.DataBlock, v.Stride); }

    /// <summary>
    /// Compacts the non-NaN elements into the front of a clone, keeping their order and counting
    /// them in size. Resize then trims the clone to that count, and Median does the rest. For (4,
    /// NaN, 1, 3) the clone becomes (4, 1, 3) and the median is 3. Double.IsNaN works on the float
    /// because it widens to double, where NaN stays NaN. If every element is NaN the trimmed vector
    /// is empty.
    /// </summary>
    public static float NaNMedian( FloatVector v )
    {
      FloatVector vtmp = (FloatVector) v.Clone();
      int size = 0;
      for( int i=0 ; i<v.Length ; i++ )
	if (! Double.IsNaN( v[i] ) ) 
        {
	  vtmp[size] = v[i];
	  size++;
	}
      vtmp.Resize(size);
      return Median(vtmp);
    }

    /// <summary>
    /// Sorts a copy, then takes the middle element for an odd length or the mean of the two middle
    /// elements for an even length. For example, (3, 1, 2, 4) sorts to (1, 2, 3, 4), giving (2 +
    /// 3)/2 = 2.5. NaNs sort to the end, so one can land in the middle and turn the median into
    /// NaN; NaNMedian removes them first. An empty vector counts as even and sends the index to −1.
    /// </summary>
    public static float Median( FloatVector v )
    {
      float med = 0.0f;
      FloatVector tmp = NMathFunctions.Sort(v);
      if( v.Length%2 == 0 )
	med = ((tmp[tmp.Length/2 - 1]+tmp[tmp.Length/2])/2.0f);
      else med = tmp[tmp.Length/2];
      return med;
    }

    public static float NaNMean( FloatVector v ) 
    { return Kernel.DotNetBlas.NaNMean( v.Length, v.DataBlock, v.Stride ); }

    /// <summary>
    /// Divides Sum by Length in float. For an empty vector this is a floating-point division by
    /// zero, which produces a non-finite value rather than an exception.
    /// </summary>
    public static float Mean( FloatVector v ) 
    { return Sum(v) / v.Length; }

    public static float Product( FloatVector v ) 
    { return Kernel.DotNetBlas.Product( v.Length, v.DataBlock, v.Stride ); }

    /// <summary>
    /// Clones v and sorts the clone's underlying Data array with FloatCompareWithNaNs, which places
    /// NaNs after every number; v keeps its order. Because the comparer takes object arguments, the
    /// values are boxed for each comparison.
    /// </summary>
    public static FloatVector Sort( FloatVector v )
    { 
      FloatVector tmp = (FloatVector)v.Clone();
      Array.Sort(tmp.DataBlock.Data, new FloatCompareWithNaNs());
      return tmp;
    }

    /// <summary>
    /// The NaN-aware and plain sums of squares and variances below are each a single kernel call
    /// over the strided data, with no copying in this class.
    /// </summary>
    public static float NaNSumOfSquares( FloatVector v ) 
    { 
      return Kernel.DotNetBlas.NaNSumOfSquares( v.Length,
                                                v.DataBlock, 
                                                v.Stride ); 
    }

    public static float SumOfSquares( FloatVector v ) 
    { 
      return Kernel.DotNetBlas.SumOfSquares( v.Length,
                                             v.DataBlock, 
                                             v.Stride ); 
    }

    public static float NaNVariance( FloatVector v ) 
    { return Kernel.DotNetBlas.NaNVariance( v.Length, v.DataBlock, v.Stride ); }

    public static float Variance( FloatVector v ) 
    { return Kernel.DotNetBlas.Variance( v.Length, v.DataBlock, v.Stride ); }

    //-- DoubleVector Functions

    public static DoubleUnaryFunction AbsFunction =
      new DoubleUnaryFunction( Math.Abs );

    /// <summary>
    /// The double delegates wrap System.Math directly rather than the double forwards above. Each
    /// overloaded method group resolves through the delegate's signature, for example to
    /// Math.Abs(double) for AbsFunction and Math.Ceiling(double) for CeilFunction.
    /// </summary>
    public static DoubleUnaryFunction AcosFunction =
      new DoubleUnaryFunction( Math.Acos );

    // System.Math has no argument function, so this one takes the complex Arg of (d, 0): 0 or π.
    public static DoubleUnaryFunction ArgFunction =
      new DoubleUnaryFunction( d => Arg( new DoubleComplex( d, 0.0 ) ) );

    public static DoubleUnaryFunction AsinFunction =
      new DoubleUnaryFunction( Math.Asin );

    public static DoubleUnaryFunction AtanFunction =
      new DoubleUnaryFunction( Math.Atan );

    public static DoubleUnaryFunction CeilFunction =
      new DoubleUnaryFunction( Math.Ceiling );

    public static DoubleUnaryFunction CosFunction =
      new DoubleUnaryFunction( Math.Cos );

    public static DoubleUnaryFunction CoshFunction =
      new DoubleUnaryFunction( Math.Cosh );

    public static DoubleUnaryFunction ExpFunction =
      new DoubleUnaryFunction( Math.Exp );

    public static DoubleUnaryFunction FloorFunction =
      new DoubleUnaryFunction( Math.Floor );

    public static DoubleUnaryFunction LogFunction =
      new DoubleUnaryFunction( Math.Log );

    public static DoubleUnaryFunction Log10Function =
      new DoubleUnaryFunction( Math.Log10 );

    public static DoubleUnaryFunction SinFunction =
      new DoubleUnaryFunction( Math.Sin );

    public static DoubleUnaryFunction SinhFunction =
      new DoubleUnaryFunction( Math.Sinh );

    public static DoubleUnaryFunction SqrtFunction =
      new DoubleUnaryFunction( Math.Sqrt );

    public static DoubleUnaryFunction TanFunction =
      new DoubleUnaryFunction( Math.Tan );

    public static DoubleUnaryFunction TanhFunction =
      new DoubleUnaryFunction( Math.Tanh );

    public static DoubleBinaryFunction PowFunction =
      new DoubleBinaryFunction( Math.Pow );

    public static DoubleBinaryFunction Atan2Function =
      new DoubleBinaryFunction( Math.Atan2 );

    /// <summary>
    /// Binds Math.Round(double, int), the overload whose parameter types match DoubleIntFunction.
    /// </summary>
    public static DoubleIntFunction RoundFunction =
      new DoubleIntFunction( Math.Round );

    public static DoubleVector Abs( DoubleVector v ) 
    {  return v.Apply( AbsFunction ); }

    public static DoubleVector Acos( DoubleVector v )
    { return v.Apply( AcosFunction ); }

    public static DoubleVector Arg( DoubleVector v )
    { return v.Apply( ArgFunction ); }

    public static DoubleVector Asin( DoubleVector v )
    { return v.Apply( AsinFunction ); }

    public static DoubleVector Atan( DoubleVector v )
    { return v.Apply( AtanFunction ); }

    public static DoubleVector Ceil( DoubleVector v ) 
    { return v.Apply( CeilFunction ); }

    public static DoubleVector Conj( DoubleVector v )
    { return v; }

    public static DoubleVector Cos( DoubleVector v ) 
    { return v.Apply( CosFunction ); }

    public static DoubleVector Cosh( DoubleVector v )
    { return v.Apply( CoshFunction ); }

    public static DoubleVector Exp( DoubleVector v ) 
    { return  v.Apply( ExpFunction ); }

    public static DoubleVector Floor( DoubleVector v ) 
    { return v.Apply( FloorFunction ); }

    /// <summary>
    /// Returns a new vector of v's length; v's elements are not read.
    /// </summary>
    public static DoubleVector Imag( DoubleVector v ) 
    { return new DoubleVector( v.Length ); }

    public static DoubleVector Log( DoubleVector v ) 
    { return v.Apply( LogFunction ); }

    public static DoubleVector Log10( DoubleVector v ) 
    { return v.Apply( Log10Function ); }

    /// <summary>
    /// Uses the same direct double loop as the float version: entry (i, j) is v[i]·w[j], and any
    /// pair of lengths is accepted.
    /// </summary>
    public static DoubleMatrix OuterProduct( DoubleVector v, DoubleVector w )
    {
      DoubleMatrix m = new DoubleMatrix(v.Length, w.Length);
      for(int i=0; i<m.Rows; i++)
	for(int j=0; j<m.Cols; j++)
	  m[i,j] = v[i]*w[j];
      return m;
    }

    public static DoubleVector Real( DoubleVector v ) 
    { return  v; }

    public static DoubleVector Round( DoubleVector v, int digits )
    { return v.Apply( RoundFunction, digits); }

    public static DoubleVector Sin( DoubleVector v ) 
    { return v.Apply( SinFunction); }

    public static DoubleVector Sinh( DoubleVector v ) 
    { return v.Apply( SinhFunction); }

    public static DoubleVector Sqrt( DoubleVector v ) 
    { return v.Apply( SqrtFunction); }

    public static DoubleVector Tan( DoubleVector v ) 
    { return v.Apply( TanFunction); }

    public static DoubleVector Tanh( DoubleVector v ) 
    { return v.Apply( TanhFunction); }

    public static DoubleVector Pow( DoubleVector v, double x ) 
    { return v.Apply( PowFunction, x); }

    public static DoubleVector Atan2( DoubleVector v, DoubleVector w ) 
    { return v.Apply( Atan2Function, w); }

    /// <summary>
    /// Uses the same length check and strided kernel call as the float Dot.
    /// </summary>
    public static double Dot( DoubleVector v, DoubleVector w)
    { 
      if (v.Length != w.Length)
	throw new MismatchedSizeException("dot", v.Length, w.Length);
      return Kernel.DotNetBlas.dot(v.Length, 
				   v.DataBlock, v.Stride, w.DataBlock, w.Stride);
    }


    /// <summary>
    /// Cached per-vector reductions that the DoubleMatrix statistics further down apply to each
    /// column.
    /// </summary>
    public static DoubleVectorDoubleFunction DoubleNaNMedianFunction =
      new DoubleVectorDoubleFunction( NaNMedian );
  
    public static DoubleVectorDoubleFunction DoubleMedianFunction =
      new DoubleVectorDoubleFunction( Median );

    public static DoubleVectorDoubleFunction DoubleNaNMeanFunction = 
      new DoubleVectorDoubleFunction( NaNMean );

    public static DoubleVectorDoubleFunction DoubleMeanFunction =
      new DoubleVectorDoubleFunction( Mean );

    public static DoubleVectorDoubleFunction DoubleNaNCountFunction = 
      new DoubleVectorDoubleFunction( NaNCount );

    public static DoubleVectorDoubleFunction DoubleNaNSumFunction = 
      new DoubleVectorDoubleFunction( NaNSum );

    public static DoubleVectorDoubleFunction DoubleSumFunction = 
      new DoubleVectorDoubleFunction( Sum );

    public static DoubleVectorDoubleFunction DoubleNaNSumOfSquaresFunction = 
      new DoubleVectorDoubleFunction( NaNSumOfSquares );

    public static DoubleVectorDoubleFunction DoubleSumOfSquaresFunction = 
      new DoubleVectorDoubleFunction( SumOfSquares );

    public static DoubleVectorDoubleFunction DoubleNaNVarianceFunction = 
      new DoubleVectorDoubleFunction( NaNVariance );

    public static DoubleVectorDoubleFunction DoubleVarianceFunction = 
      new DoubleVectorDoubleFunction( Variance );

    public static double NaNCount( DoubleVector v )
    { 
      return Kernel.DotNetBlas.NaNCount( v.Length,
                                         v.DataBlock, 
                                         v.Stride );
    }

    public static double NaNSum( DoubleVector v )
    { 
      return Kernel.DotNetBlas.NaNSum( v.Length,
                                       v.DataBlock, 
                                       v.Stride ); 
    }

    public static double Sum( DoubleVector v )
    { 
      return Kernel.DotNetBlas.Sum( v.Length,
                                    v.DataBlock, 
                                    v.Stride ); 
    }


    public static double AbsSum( DoubleVector v ) 
    { return Kernel.DotNetBlas.asum( v.Length, v.DataBlock, v.Stride); }


    public static DoubleVector CumulativeSum( DoubleVector v )
    {
      DoubleVector x = (DoubleVector) v.Clone();
      Kernel.DotNetBlas.CumulativeSum( v.Length, v.DataBlock, v.Stride,
                                       x.DataBlock );
      return x;
    }

    public static DoubleVector Delta( DoubleVector v )
    {
      DoubleVector x = (DoubleVector) v.Clone();
      Kernel.DotNetBlas.Delta( v.Length, v.DataBlock, v.Stride,
                               x.DataBlock );
      return x;
    }
 

    public static int MaxAbsIndex( DoubleVector v )
    { return Kernel.DotNetBlas.amax( v.Length, v.DataBlock, v.Stride); }

    public static int NaNMaxIndex( DoubleVector v )
    { return Kernel.DotNetBlas.NaNMaxIndex( v.Length, v.DataBlock, v.Stride); }

    public static int MaxIndex( DoubleVector v )
    { return Kernel.DotNetBlas.MaxIndex( v.Length, v.DataBlock, v.Stride); }

    public static int MinAbsIndex( DoubleVector v )
    { return Kernel.DotNetBlas.amin( v.Length, v.DataBlock, v.Stride); }

    public static int NaNMinIndex( DoubleVector v )
    { return Kernel.DotNetBlas.NaNMinIndex( v.Length, v.DataBlock, v.Stride); }

    public static int MinIndex( DoubleVector v )
    { return Kernel.DotNetBlas.MinIndex( v.Length, v.DataBlock, v.Stride); }

    /// <summary>
    /// Applies Math.Abs directly to the element amax selects, so the result is never negative.
    /// MinAbsValue below does the same with amin.
    /// </summary>
    public static double MaxAbsValue( DoubleVector v )
    { return Math.Abs( v[ Kernel.DotNetBlas.amax( v.Length, v.DataBlock, 
						  v.Stride)]); }

    public static double NaNMaxValue( DoubleVector v )
    { return Kernel.DotNetBlas.NaNMaxValue( v.Length, v.DataBlock, v.Stride); }

    public static double MaxValue( DoubleVector v )
    { return Kernel.DotNetBlas.MaxValue( v.Length, v.DataBlock, v.Stride); }

    public static double MinAbsValue( DoubleVector v )
    { return Math.Abs( v[ Kernel.DotNetBlas.amin( v.Length, v.DataBlock, 
						  v.Stride)]); }

    public static double NaNMinValue( DoubleVector v )
    { return Kernel.DotNetBlas.NaNMinValue( v.Length, v.DataBlock, v.Stride); }

    public static double MinValue( DoubleVector v )
    { return Kernel.DotNetBlas.MinValue( v.Length, v.DataBlock, v.Stride); }

    /// <summary>
    /// Uses the same compaction as the float version: non-NaN values move to the front of a clone,
    /// the clone is resized to their count, and Median sorts what remains. For (NaN, 2, 8) the
    /// trimmed vector is (2, 8) and the median is 5.
    /// </summary>
    public static double NaNMedian( DoubleVector v )
    {
      DoubleVector vtmp = (DoubleVector) v.Clone();
      int size = 0;
      for( int i=0 ; i<v.Length ; i++ )
	if (! Double.IsNaN( v[i] ) ) 
        {
	  vtmp[size] = v[i];
	  size++;
	}
      vtmp.Resize(size);
      return Median(vtmp);
    }

    /// <summary>
    /// Sort-based median. For an odd length such as (9, 1, 5) the sorted copy is (1, 5, 9), and
    /// index 3/2 = 1 gives 5.
    /// </summary>
    public static double Median( DoubleVector v )
    {
      double med = 0.0;
      DoubleVector tmp = NMathFunctions.Sort(v);
      if( v.Length%2 == 0 )
	med = ((tmp[tmp.Length/2 - 1]+tmp[tmp.Length/2])/2.0);
      else med = tmp[tmp.Length/2];
      return med;
    }

    public static double NaNMean( DoubleVector v ) 
    { return Kernel.DotNetBlas.NaNMean( v.Length, v.DataBlock, v.Stride ); }

    /// <summary>
    /// Divides Sum by Length in double; an empty vector divides by zero without throwing.
    /// </summary>
    public static double Mean( DoubleVector v ) 
    { return Sum(v) / v.Length; }

    public static double Product( DoubleVector v ) 
    { return Kernel.DotNetBlas.Product( v.Length, v.DataBlock, v.Stride ); }

    /// <summary>
    /// Clones v, then sorts the clone's Data array with DoubleCompareWithNaNs so that NaNs end up
    /// last; the input keeps its order.
    /// </summary>
    public static DoubleVector Sort( DoubleVector v )
    { 
      DoubleVector tmp = (DoubleVector)v.Clone();
      Array.Sort(tmp.DataBlock.Data, new DoubleCompareWithNaNs());
      return tmp;
    }

    public static double NaNSumOfSquares( DoubleVector v ) 
    { 
      return Kernel.DotNetBlas.NaNSumOfSquares( v.Length,
                                                v.DataBlock, 
                                                v.Stride ); 
    }

    public static double SumOfSquares( DoubleVector v ) 
    { 
      return Kernel.DotNetBlas.SumOfSquares( v.Length,
                                             v.DataBlock, 
                                             v.Stride ); 
    }

    public static double NaNVariance( DoubleVector v ) 
    { return Kernel.DotNetBlas.NaNVariance( v.Length, v.DataBlock, v.Stride ); }

    public static double Variance( DoubleVector v ) 
    { return Kernel.DotNetBlas.Variance( v.Length, v.DataBlock, v.Stride ); }


    //-- FloatComplexVector Functions

    public static FloatComplexUnaryFunction FloatComplexCosFunction =
      new FloatComplexUnaryFunction( Cos );

    /// <summary>
    /// The complex delegates bind to the FloatComplex overloads declared above. The Unary shape
    /// keeps results complex. Abs, Arg, Real and Imag use the Function2 shape, so Apply produces a
    /// real FloatVector or FloatMatrix.
    /// </summary>
    public static FloatComplexUnaryFunction FloatComplexCoshFunction =
      new FloatComplexUnaryFunction( Cosh );

    public static FloatComplexUnaryFunction FloatComplexExpFunction =
      new FloatComplexUnaryFunction( Exp );

    public static FloatComplexUnaryFunction FloatComplexLogFunction =
      new FloatComplexUnaryFunction( Log );

    public static FloatComplexUnaryFunction FloatComplexSinFunction =
      new FloatComplexUnaryFunction( Sin );

    public static FloatComplexUnaryFunction FloatComplexSinhFunction =
      new FloatComplexUnaryFunction( Sinh );

    public static FloatComplexUnaryFunction FloatComplexTanFunction =
      new FloatComplexUnaryFunction( Tan );

    public static FloatComplexUnaryFunction FloatComplexTanhFunction =
      new FloatComplexUnaryFunction( Tanh );

    public static FloatComplexUnaryFunction FloatComplexSqrtFunction =
      new FloatComplexUnaryFunction( Sqrt );

    public static FloatComplexUnaryFunction2 FloatComplexAbsFunction =
      new FloatComplexUnaryFunction2( Abs );

    public static FloatComplexUnaryFunction2 FloatComplexArgFunction =
      new FloatComplexUnaryFunction2( Arg );

    public static FloatComplexUnaryFunction2 FloatComplexRealFunction =
      new FloatComplexUnaryFunction2( Real );

    public static FloatComplexUnaryFunction2 FloatComplexImagFunction =
      new FloatComplexUnaryFunction2( Imag );

    public static FloatComplexUnaryFunction FloatComplexConjFunction =
      new FloatComplexUnaryFunction( Conj );

    /// <summary>
    /// FloatComplexBinaryFunction selects Pow(FloatComplex, FloatComplex), the exp-log route. The
    /// next field's FloatComplexIntFunction selects Pow(FloatComplex, int), the
    /// repeated-multiplication route.
    /// </summary>
    public static FloatComplexBinaryFunction FloatComplexPowFunction =
      new FloatComplexBinaryFunction( Pow );

    public static FloatComplexIntFunction FloatComplexPow2Function =
      new FloatComplexIntFunction( Pow );

    /// <summary>
    /// Apply with a Function2 delegate turns each complex element into its modulus, producing a
    /// FloatVector of the same length. Arg, Imag and Real below follow the same pattern.
    /// </summary>
    public static FloatVector Abs( FloatComplexVector v ) 
    { return v.Apply( FloatComplexAbsFunction ); }

    public static FloatVector Arg( FloatComplexVector v )
    { return v.Apply( FloatComplexArgFunction ); }

    public static FloatComplexVector Conj( FloatComplexVector v ) 
    { return v.Apply( FloatComplexConjFunction ); }

    public static FloatComplexVector Cos( FloatComplexVector v )
    { return v.Apply( FloatComplexCosFunction ); }

    public static FloatComplexVector Cosh( FloatComplexVector v )
    { return v.Apply( FloatComplexCoshFunction ); }

    /// <summary>
    /// Follows the clone-then-fill pattern of the real Delta: the complex kernel overload writes
    /// into the clone's block and v stays as it was.
    /// </summary>
    public static FloatComplexVector Delta( FloatComplexVector v )
    {
      FloatComplexVector x = (FloatComplexVector) v.Clone();
      Kernel.DotNetBlas.Delta( v.Length, v.DataBlock, v.Stride,
                               x.DataBlock );
      return x;
    }
 
    public static FloatComplexVector Exp( FloatComplexVector v ) 
    { return v.Apply( FloatComplexExpFunction ); }

    public static FloatVector Imag( FloatComplexVector v ) 
    { return v.Apply( FloatComplexImagFunction ); }

    public static FloatComplexVector Log( FloatComplexVector v ) 
    { return v.Apply( FloatComplexLogFunction ); }

    public static FloatComplexMatrix OuterProduct( FloatComplexVector v, 
						   FloatComplexVector w )
    {
      FloatComplexMatrix m = 
	new FloatComplexMatrix(v.Length, w.Length);
      for(int i=0; i<m.Rows; i++)
	for(int j=0; j<m.Cols; j++)
	  m[i,j] = v[i]*w[j];
      return m;
    }

    public static FloatVector Real( FloatComplexVector v ) 
    { return v.Apply( FloatComplexRealFunction ); }

    public static FloatComplexVector Sin( FloatComplexVector v )
    { return v.Apply( FloatComplexSinFunction ); }

    public static FloatComplexVector Sinh( FloatComplexVector v )
    { return v.Apply( FloatComplexSinhFunction ); }

    public static FloatComplexVector Tan( FloatComplexVector v )
    { return v.Apply( FloatComplexTanFunction ); }

    public static FloatComplexVector Tanh( FloatComplexVector v )
    { return v.Apply( FloatComplexTanhFunction ); }

    public static FloatComplexVector Sqrt( FloatComplexVector v )
    { return v.Apply( FloatComplexSqrtFunction ); }

    /// <summary>
    /// Converts the real exponent to FloatComplex, so every element goes through Pow's exp(x·log c)
    /// route, even for x = 2. The int overload below avoids Log for integer exponents.
    /// </summary>
    public static FloatComplexVector Pow( FloatComplexVector v, float x ) 
    { 
      return v.Apply( FloatComplexPowFunction, (FloatComplex)x ); 
    }
 
    /// <summary>
    /// Raises each element by repeated multiplication with the same n. With n = 0, every element
    /// yields 1, including zeros.
    /// </summary>
    public static FloatComplexVector Pow( FloatComplexVector v, int x ) 
    { 
      return v.Apply( FloatComplexPow2Function, x ); 
    }
 

    public static int MaxAbsIndex( FloatComplexVector v )
    { return Kernel.DotNetBlas.amax( v.Length, v.DataBlock, v.Stride); }

    public static int MinAbsIndex( FloatComplexVector v )
    { return Kernel.DotNetBlas.amin( v.Length, v.DataBlock, v.Stride); }

    /// <summary>
    /// Reads the element at the kernel's amax index and returns its modulus through
    /// Abs(FloatComplex). MinAbsValue does the same with amin.
    /// </summary>
    public static float MaxAbsValue( FloatComplexVector v )
    { return Abs( v[MaxAbsIndex( v )]); }

    public static float MinAbsValue( FloatComplexVector v )
    { return Abs( v[MinAbsIndex( v )]); }

    public static FloatComplexVectorFunction FloatComplexMeanFunction =
      new FloatComplexVectorFunction( Mean );

    /// <summary>
    /// Divides the complex Sum by Length. Each complex statistic has a delegate field beside it, so
    /// the FloatComplexMatrix overloads can apply it per column.
    /// </summary>
    public static FloatComplex Mean( FloatComplexVector v ) 
    { return Sum(v) / v.Length; }

    public static FloatComplex Product( FloatComplexVector v ) 
    { 
      return Kernel.DotNetBlas.Product( v.Length, v.DataBlock, v.Stride );
    }

    public static FloatComplexVectorFunction FloatComplexSumFunction =
      new FloatComplexVectorFunction( Sum );

    public static FloatComplex Sum( FloatComplexVector v )
    { 
      return Kernel.DotNetBlas.Sum( v.Length,
                                    v.DataBlock, 
                                    v.Stride ); 
    }

    public static FloatComplexVectorFunction FloatComplexSumOfSquaresFunction =
      new FloatComplexVectorFunction( SumOfSquares );

    public static FloatComplex SumOfSquares( FloatComplexVector v ) 
    { 
      return Kernel.DotNetBlas.SumOfSquares( v.Length,
                                             v.DataBlock, 
                                             v.Stride ); 
    }

    public static FloatComplexVectorFunction FloatComplexVarianceFunction =
      new FloatComplexVectorFunction( Variance );

    public static FloatComplex Variance( FloatComplexVector v ) 
    { return Kernel.DotNetBlas.Variance( v.Length, v.DataBlock, v.Stride); }

    /// <summary>
    /// Returns a real float although the elements are complex. The kernel's asum overload for
    /// complex data decides how each element's size is measured.
    /// </summary>
    public static float AbsSum( FloatComplexVector v ) 
    { return Kernel.DotNetBlas.asum( v.Length, v.DataBlock, v.Stride); }

    /// <summary>
    /// Uses the kernel's dot routine with no conjugation in this class. ConjDot below calls conjdot
    /// instead; both check the lengths the same way and report the label "dot".
    /// </summary>
    public static FloatComplex Dot( FloatComplexVector v, FloatComplexVector w)
    { 
      if (v.Length != w.Length)
	throw new MismatchedSizeException("dot", v.Length, w.Length);

      return Kernel.DotNetBlas.dot(v.Length, 
				   v.DataBlock, v.Stride, w.DataBlock, w.Stride); }

    /// <summary>
    /// Uses the same length check and strided arguments as Dot, but calls the kernel's conjdot
    /// routine.
    /// </summary>
    public static FloatComplex ConjDot( FloatComplexVector v, FloatComplexVector w)
    { 
      if (v.Length != w.Length)
	throw new MismatchedSizeException("dot", v.Length, w.Length);

      return Kernel.DotNetBlas.conjdot(v.Length, 
				       v.DataBlock, 
                                       v.Stride, 
                                       w.DataBlock, 
                                       w.Stride); 
    }

    //-- DoubleComplexVector Functions

    public static DoubleComplexUnaryFunction DoubleComplexCosFunction =
      new DoubleComplexUnaryFunction( Cos );

    /// <summary>
    /// The double-complex delegates mirror the float-complex set, bound to the DoubleComplex
    /// overloads.
    /// </summary>
    public static DoubleComplexUnaryFunction DoubleComplexCoshFunction =
      new DoubleComplexUnaryFunction( Cosh );

    public static DoubleComplexUnaryFunction DoubleComplexExpFunction =
      new DoubleComplexUnaryFunction( Exp );

    public static DoubleComplexUnaryFunction DoubleComplexLogFunction =
      new DoubleComplexUnaryFunction( Log );

    public static DoubleComplexUnaryFunction DoubleComplexSinFunction =
      new DoubleComplexUnaryFunction( Sin );

    public static DoubleComplexUnaryFunction DoubleComplexSinhFunction =
      new DoubleComplexUnaryFunction( Sinh );

    public static DoubleComplexUnaryFunction DoubleComplexTanFunction =
      new DoubleComplexUnaryFunction( Tan );

    public static DoubleComplexUnaryFunction DoubleComplexTanhFunction =
      new DoubleComplexUnaryFunction( Tanh );

    public static DoubleComplexUnaryFunction DoubleComplexSqrtFunction =
      new DoubleComplexUnaryFunction( Sqrt );

    public static DoubleComplexUnaryFunction2 DoubleComplexAbsFunction =
      new DoubleComplexUnaryFunction2( Abs );

    public static DoubleComplexUnaryFunction2 DoubleComplexArgFunction =
      new DoubleComplexUnaryFunction2( Arg );

    public static DoubleComplexUnaryFunction2 DoubleComplexRealFunction =
      new DoubleComplexUnaryFunction2( Real );

    public static DoubleComplexUnaryFunction2 DoubleComplexImagFunction =
      new DoubleComplexUnaryFunction2( Imag );

    public static DoubleComplexUnaryFunction DoubleComplexConjFunction =
      new DoubleComplexUnaryFunction( Conj );

    public static DoubleComplexBinaryFunction DoubleComplexPowFunction =
      new DoubleComplexBinaryFunction( Pow );

    /// <summary>
    /// Binds Pow(DoubleComplex, int), the repeated-multiplication route used by the int overloads
    /// of the vector and matrix Pow.
    /// </summary>
    public static DoubleComplexIntFunction DoubleComplexPow2Function =
      new DoubleComplexIntFunction( Pow );

    public static DoubleVector Abs( DoubleComplexVector v ) 
    { return v.Apply( DoubleComplexAbsFunction ); }

    public static DoubleVector Arg( DoubleComplexVector v ) 
    { return v.Apply( DoubleComplexArgFunction ); }

    public static DoubleComplexVector Conj( DoubleComplexVector v ) 
    { return v.Apply( DoubleComplexConjFunction ); }

    public static DoubleComplexVector Cos( DoubleComplexVector v )
    { return v.Apply( DoubleComplexCosFunction ); }

    public static DoubleComplexVector Cosh( DoubleComplexVector v )
    { return v.Apply( DoubleComplexCoshFunction ); }

    /// <summary>
    /// Follows the clone-then-fill pattern of the other Delta overloads, using the kernel's complex
    /// double routine.
    /// </summary>
    public static DoubleComplexVector Delta( DoubleComplexVector v )
    {
      DoubleComplexVector x = (DoubleComplexVector) v.Clone();
      Kernel.DotNetBlas.Delta( v.Length, v.DataBlock, v.Stride,
                               x.DataBlock );
      return x;
    }
 
    public static DoubleComplexVector Exp( DoubleComplexVector v ) 
    { return v.Apply( DoubleComplexExpFunction ); }

    public static DoubleVector Imag( DoubleComplexVector v ) 
    { return v.Apply( DoubleComplexImagFunction ); }

    public static DoubleComplexVector Log( DoubleComplexVector v ) 
    { return v.Apply( DoubleComplexLogFunction ); }

    /// <summary>
    /// Applies no conjugation to w: entry (i, j) is v[i]·w[j]. For v = (i) and w = (i) the single
    /// entry is i·i = −1, not |i|² = 1.
    /// </summary>
    public static DoubleComplexMatrix OuterProduct( DoubleComplexVector v, 
						    DoubleComplexVector w )
    {
      DoubleComplexMatrix m = new DoubleComplexMatrix(v.Length, w.Length);
      for(int i=0; i<m.Rows; i++)
	for(int j=0; j<m.Cols; j++)
	  m[i, j] = v[i]*w[j];
      return m;
    }

    public static DoubleVector Real( DoubleComplexVector v ) 
    { return v.Apply( DoubleComplexRealFunction ); }

    public static DoubleComplexVector Sin( DoubleComplexVector v )
    { return v.Apply( DoubleComplexSinFunction ); }

    public static DoubleComplexVector Sinh( DoubleComplexVector v )
    { return v.Apply( DoubleComplexSinhFunction ); }

    public static DoubleComplexVector Tan( DoubleComplexVector v )
    { return v.Apply( DoubleComplexTanFunction ); }

    public static DoubleComplexVector Tanh( DoubleComplexVector v )
    { return v.Apply( DoubleComplexTanhFunction ); }

    public static DoubleComplexVector Sqrt( DoubleComplexVector v )
    { return v.Apply( DoubleComplexSqrtFunction ); }

    /// <summary>
    /// Casts the double exponent to DoubleComplex, so every element goes through exp(x·log c),
    /// including integer-valued exponents.
    /// </summary>
    public static DoubleComplexVector Pow( DoubleComplexVector v, double x ) 
    { 
      return v.Apply( DoubleComplexPowFunction, 
		      (DoubleComplex)x ); 
    }
 
    public static DoubleComplexVector Pow( DoubleComplexVector v, int x ) 
    { 
      return v.Apply( DoubleComplexPow2Function, x ); 
    }

    public static int MaxAbsIndex( DoubleComplexVector v )
    { return Kernel.DotNetBlas.amax( v.Length, v.DataBlock, v.Stride); }

    public static int MinAbsIndex( DoubleComplexVector v )
    { return Kernel.DotNetBlas.amin( v.Length, v.DataBlock, v.Stride); }

    /// <summary>
    /// Returns the modulus of the element at the amax index, by the same lookup as the
    /// float-complex version.
    /// </summary>
    public static double MaxAbsValue( DoubleComplexVector v )
    { return Abs( v[MaxAbsIndex( v )]); }

    public static double MinAbsValue( DoubleComplexVector v )
    { return Abs( v[MinAbsIndex( v )]); }

    public static DoubleComplexVectorFunction DoubleComplexMeanFunction =
      new DoubleComplexVectorFunction( Mean );

    /// <summary>
    /// Divides the complex Sum by Length; the matching delegate field lets DoubleComplexMatrix
    /// compute means column by column.
    /// </summary>
    public static DoubleComplex Mean( DoubleComplexVector v ) 
    { return Sum(v) / v.Length; }

    /// <summary>
    /// Unconjugated kernel dot with a length check. ConjDot below differs only in calling conjdot.
    /// </summary>
    public static DoubleComplex Dot( DoubleComplexVector v, DoubleComplexVector w)
    { 
      if (v.Length != w.Length)
	throw new MismatchedSizeException("dot", v.Length, w.Length);

      return Kernel.DotNetBlas.dot(v.Length, 
				   v.DataBlock, v.Stride, w.DataBlock,
                                   w.Stride); }

    public static DoubleComplex ConjDot( DoubleComplexVector v, DoubleComplexVector w)
    { 
      if (v.Length != w.Length)
	throw new MismatchedSizeException("dot", v.Length, w.Length);

      return Kernel.DotNetBlas.conjdot(v.Length, 
				       v.DataBlock, v.Stride, w.DataBlock,
                                       w.Stride); }

    public static DoubleComplex Product( DoubleComplexVector v ) 
    { 
      return Kernel.DotNetBlas.Product( v.Length, 
					v.DataBlock, 
                                        v.Stride );
    }

    public static DoubleComplexVectorFunction DoubleComplexSumFunction =
      new DoubleComplexVectorFunction( Sum );

    public static DoubleComplex Sum( DoubleComplexVector v )
    { 
      return Kernel.DotNetBlas.Sum( v.Length,
                                    v.DataBlock, 
                                    v.Stride ); 
    }

    public static double AbsSum( DoubleComplexVector v ) 
    { return Kernel.DotNetBlas.asum( v.Length, v.DataBlock, v.Stride); }

    public static DoubleComplexVectorFunction DoubleComplexSumOfSquaresFunction =
      new DoubleComplexVectorFunction( SumOfSquares );

    public static DoubleComplex SumOfSquares( DoubleComplexVector v ) 
    { return Kernel.DotNetBlas.SumOfSquares( v.Length, v.DataBlock, v.Stride); }

    public static DoubleComplexVectorFunction DoubleComplexVarianceFunction =
      new DoubleComplexVectorFunction( Variance );

    /// <summary>
    /// Returns one complex variance from the kernel over the strided elements. The delegate field
    /// above lets DoubleComplexMatrix.Variance apply it per column.
    /// </summary>
    public static DoubleComplex Variance( DoubleComplexVector v ) 
    { 
      return Kernel.DotNetBlas.Variance( v.Length, 
                                         v.DataBlock, v.Stride); 
    }


    //-----
    // Matrix Functions
    //-----


    internal class FloatCompareVectorsByColumn : IComparer
    {
      /// <summary>
      /// Orders whole rows, passed as FloatVector objects, by their value in column col_ alone;
      /// SortByColumn hands it to Array.Sort. The column index is not checked here, so it must be
      /// valid for every row that is compared.
      /// </summary>
      public FloatCompareVectorsByColumn( int c )
      {
	col_ = c;
      }
    
      /// <summary>
      /// Reads the key value of each row, widened to double. NaN compares greater than every number
      /// and equal to another NaN, so rows with NaN keys move to the bottom; otherwise ordinary
      /// numeric order applies. For example, keys 2, NaN, 1 sort to 1, 2, NaN. This keeps the
      /// ordering consistent, which Array.Sort relies on.
      /// </summary>
      public int Compare(object x, object y)
      {
	FloatVector v1 = (FloatVector)x;
	FloatVector v2 = (FloatVector)y;
	double v1col = v1[col_];
	double v2col = v2[col_];
	if( Double.IsNaN(v1col) )
	  if( Double.IsNaN(v2col) ) return 0;	
	  else return 1;
	else if( Double.IsNaN(v2col) )
	  if( Double.IsNaN(v1col) ) return 0; 
	  else return -1; 
	else
	  return (v1col == v2col) ? 0 : ((v1col < v2col) ? -1 : 1);
      }

      /// <summary>
      /// Key column, set once by the constructor.
      /// </summary>
      private int col_;
    }

    /// <summary>
    /// Double twin of FloatCompareVectorsByColumn, used by the DoubleMatrix SortByColumn with the
    /// same NaN-last rule.
    /// </summary>
    internal class DoubleCompareVectorsByColumn : IComparer
    {
      public DoubleCompareVectorsByColumn( int c )
      {
	col_ = c;
      }
    
      public int Compare(object x, object y)
      {
	DoubleVector v1 = (DoubleVector)x;
	DoubleVector v2 = (DoubleVector)y;
	double v1col = v1[col_];
	double v2col = v2[col_];
	if( Double.IsNaN(v1col) )
	  if( Double.IsNaN(v2col) ) return 0;	
	  else return 1;
	else if( Double.IsNaN(v2col) )
	  if( Double.IsNaN(v1col) ) return 0; 
	  else return -1; 
	else
	  return (v1col == v2col) ? 0 : ((v1col < v2col) ? -1 : 1);
      }

      private int col_;
    }

    /// <summary>
    /// Collects A.Row(i) for every row, sorts that array of row vectors by the key column, then
    /// writes the rows in their new order into a fresh matrix of the same size. A itself is not
    /// reordered. Array.Sort is not stable, so rows with equal keys may change their relative
    /// order. With col = 0, rows (3, a), (1, b), (2, c) come out as (1, b), (2, c), (3, a).
    /// </summary>
    public static FloatMatrix SortByColumn( FloatMatrix A, int col )
    {
      FloatCompareVectorsByColumn f = new FloatCompareVectorsByColumn( col );
      // The array length comes from A.Rows; a matrix with no rows gives an empty array and an
      // empty result.
      FloatVector[] vs = new FloatVector[A.Rows];
      for( int i=0; i<A.Rows; i++)
	vs[i] = A.Row(i);
      Array.Sort( vs, f);
      FloatMatrix m = new FloatMatrix(A.Rows, A.Cols);
      Slice all = Slice.All;
      // Assigns through the full-slice indexer of row i of m, so the sorted values are written
      // into m's storage.
      for( int i=0; i<A.Rows; i++)
	m.Row(i)[all] = vs[i];
      return m;
    }
  
    //--

    public static FloatMatrix Abs( FloatMatrix A ) 
    { return A.Apply( FloatAbsFunction ); }

    /// <summary>
    /// The element-wise float matrix wrappers reuse the vector-section delegates through the
    /// matrix's Apply. Conj and Real return A itself, and Imag allocates a new matrix of A's shape
    /// without reading A.
    /// </summary>
    public static FloatMatrix Acos( FloatMatrix A )
    { return A.Apply( FloatAcosFunction ); }

    public static FloatMatrix Arg( FloatMatrix A )
    { return A.Apply( FloatArgFunction ); }

    public static FloatMatrix Asin( FloatMatrix A )
    { return A.Apply( FloatAsinFunction ); }

    public static FloatMatrix Atan( FloatMatrix A )
    { return A.Apply( FloatAtanFunction ); }

    public static FloatMatrix Ceil( FloatMatrix A )
    { return A.Apply( FloatCeilingFunction ); }

    public static FloatMatrix Conj( FloatMatrix A )
    { return A; }

    public static FloatMatrix Cos( FloatMatrix A ) 
    { return A.Apply( FloatCosFunction ); }

    public static FloatMatrix Cosh( FloatMatrix A ) 
    { return A.Apply( FloatCoshFunction ); }

    /// <summary>
    /// Works column by column on a clone. Each column is differenced with the vector Delta and
    /// written back through the Range.All indexer, so differences run down the rows within a column
    /// and never across columns. A itself is untouched.
    /// </summary>
    public static FloatMatrix Delta( FloatMatrix A )
    {
      FloatMatrix fm = (FloatMatrix) A.Clone();
      for( int i =0 ; i< fm.Cols ; i++ )
	fm.Col(i)[Range.All] = NMathFunctions.Delta( fm.Col(i) );
      return fm;
    }
 
    public static FloatMatrix Exp( FloatMatrix A ) 
    { return A.Apply( FloatExpFunction ); }

    public static FloatMatrix Floor( FloatMatrix A ) 
    { return A.Apply( FloatFloorFunction ); }

    public static FloatMatrix Imag( FloatMatrix A ) 
    { return new FloatMatrix(A.Rows, A.Cols); }

    public static FloatMatrix Log( FloatMatrix A ) 
    { return A.Apply( FloatLogFunction ); }

    public static FloatMatrix Log10( FloatMatrix A ) 
    { return A.Apply( FloatLog10Function ); }

    public static FloatMatrix Real( FloatMatrix A ) 
    { return A; }

    public static FloatMatrix Round( FloatMatrix A, int digits )
    { return A.Apply( FloatRoundFunction, digits); }

    public static FloatMatrix Sin( FloatMatrix A )
    { return A.Apply( FloatSinFunction ); }

    public static FloatMatrix Sinh( FloatMatrix A )
    { return A.Apply( FloatSinhFunction ); }

    public static FloatMatrix Sqrt( FloatMatrix A )
    { return A.Apply( FloatSqrtFunction ); }

    public static FloatMatrix Tan( FloatMatrix A )
    { return A.Apply( FloatTanFunction ); }

    public static FloatMatrix Tanh( FloatMatrix A )
    { return A.Apply( FloatTanhFunction ); }

    public static FloatMatrix Pow( FloatMatrix A, float x )
    { return A.Apply( FloatPowFunction, x ); }

    public static FloatMatrix Atan2( FloatMatrix A, FloatMatrix B )
    { return A.Apply( FloatAtan2Function, B ); }
  
    /// <summary>
    /// Forwards to A.Transpose(). The TransposeProduct overloads build on it.
    /// </summary>
    public static FloatMatrix Transpose( FloatMatrix A ) 
    { return A.Transpose(); }

    /// <summary>
    /// A.Cols must equal B.Rows, or MismatchedSizeException reports both shapes. The kernel gets m
    /// = A.Rows, n = B.Cols and k = B.Rows together with each operand's row and column strides, so
    /// any layout those strides describe can be read. A 2 × 3 by 3 × 4 product gives a 2 × 4
    /// result.
    /// </summary>
    public static FloatMatrix Product( FloatMatrix A, FloatMatrix B )
    {
      if (A.Cols != B.Rows)
	throw new MismatchedSizeException("Matrix/Matrix multiply", 
					  A.Rows, A.Cols, B.Rows, B.Cols); 
      FloatMatrix result = new FloatMatrix(A.Rows, B.Cols);
      Kernel.DotNetBlas.Product(A.Rows, B.Cols, B.Rows,
				A.DataBlock, A.RowStride, A.ColStride,
				B.DataBlock, B.RowStride, B.ColStride,
				result.DataBlock, result.RowStride, result.ColStride);
      return result;
    }

    /// <summary>
    /// Checks that A and B conform and that C is exactly A.Rows × B.Cols, with a separate exception
    /// naming the pair that disagrees. C is then set to zero element by element before the kernel
    /// call. If C shares storage with A or B, that input is cleared too before the kernel reads it.
    /// </summary>
    public static void Product( FloatMatrix A, FloatMatrix B, 
				FloatMatrix C )
    {
      if (A.Cols != B.Rows)
	throw new MismatchedSizeException("Matrix/Matrix multiply",
					  A.Rows, A.Cols, B.Rows, B.Cols);
      if (C.Rows != A.Rows)
	throw new MismatchedSizeException("Matrix/Matrix multiply",
					  A.Rows, A.Cols, C.Rows, C.Cols); 
      if (C.Cols != B.Cols)
	throw new MismatchedSizeException("Matrix/Matrix multiply",
					  B.Rows, B.Cols, C.Rows, C.Cols); 
      for (int i=0; i<C.Rows; i++)
	for (int j=0; j<C.Cols; j++)
	  C[i, j] = 0.0f;
      Kernel.DotNetBlas.Product(A.Rows, B.Cols, B.Rows,
				A.DataBlock, A.RowStride, A.ColStride,
				B.DataBlock, B.RowStride, B.ColStride,
				C.DataBlock, C.RowStride, C.ColStride);
    }

    /// <summary>
    /// Computes Aᵀ·B by transposing A and reusing Product, so the size check applies to the
    /// transposed shape: A.Rows must equal B.Rows. For A 3 × 2 and B 3 × 4 the result is 2 × 4.
    /// </summary>
    public static FloatMatrix TransposeProduct( FloatMatrix A, FloatMatrix B)
    { 
      return Product( Transpose(A), B );
    }

    /// <summary>
    /// Passes the transpose to the three-argument Product, so C must be A.Cols × B.Cols and is
    /// cleared before it is filled.
    /// </summary>
    public static void TransposeProduct( FloatMatrix A, FloatMatrix B, FloatMatrix C)
    {
      Product( A.Transpose(), B, C );
    }

    /// <summary>
    /// Requires A.Cols == x.Length. y gets A.Rows elements, and the kernel reads x and writes y
    /// using their strides. A 2 × 3 matrix times a length-3 vector gives a length-2 vector.
    /// </summary>
    public static FloatVector Product( FloatMatrix A, FloatVector x )
    {
      if (A.Cols != x.Length)
	throw new MismatchedSizeException("Matrix/Vector multiply", A.Cols, x.Length);

      FloatVector y = new FloatVector( A.Rows );
      Kernel.DotNetBlas.Product( A.Rows, A.Cols, A.DataBlock, A.RowStride, 
                                 A.ColStride, x.DataBlock, x.Stride, 
                                 y.DataBlock, y.Stride );
      return y;
    }

    /// <summary>
    /// For the column statistics, ApplyColumns runs the cached per-vector delegate on each column,
    /// so the result holds one value per column. NaNSum, Sum and the statistics below follow the
    /// same pattern.
    /// </summary>
    public static FloatVector NaNCount( FloatMatrix A )
    { return A.ApplyColumns(FloatNaNCountFunction); }

    public static FloatVector NaNSum( FloatMatrix A )
    { return A.ApplyColumns(FloatNaNSumFunction); }

    public static FloatVector Sum( FloatMatrix A )
    { return A.ApplyColumns(FloatSumFunction); }

    public static FloatVector TransposeProduct( FloatMatrix A, FloatVector x)
    { 
      return Product( Transpose(A), x );
    }

    /// <summary>
    /// Builds a new LU factorization of A on every call and solves with it, so repeated solves
    /// against the same A repeat the factorization. The second constructor argument is false here
    /// and in Inverse and Determinant, and true in the condition-number methods.
    /// </summary>
    public static FloatVector Solve( FloatMatrix A, FloatVector b )
    {
      FloatLUFact lu = new FloatLUFact( A, false );
      return lu.Solve(b);
    }

    public static FloatVector NaNSumOfSquares( FloatMatrix A ) 
    { 
      return A.ApplyColumns( FloatNaNSumOfSquaresFunction); 
    }

    public static FloatVector SumOfSquares( FloatMatrix A )
    { 
      return A.ApplyColumns( FloatSumOfSquaresFunction); 
    }

    public static FloatVector NaNVariance( FloatMatrix A ) 
    { 
      return A.ApplyColumns( FloatNaNVarianceFunction); 
    }

    public static FloatVector Variance( FloatMatrix A )
    { 
      return A.ApplyColumns( FloatVarianceFunction); 
    }


    /// <summary>
    /// Factors A once and solves for every column of B with that single factorization.
    /// </summary>
    public static FloatMatrix Solve( FloatMatrix A, FloatMatrix B )
    {
      FloatLUFact lu = new FloatLUFact( A, false );
      return lu.Solve(B);
    }


    /// <summary>
    /// Computes per-column medians. Each column goes through the vector NaNMedian, which clones and
    /// sorts it, so the cost is one sort per column.
    /// </summary>
    public static FloatVector NaNMedian( FloatMatrix A )
    { 
      return A.ApplyColumns(FloatNaNMedianFunction); 
    }

    public static FloatVector Median( FloatMatrix A )
    { 
      return A.ApplyColumns(FloatMedianFunction); 
    }


    /// <summary>
    /// Delegates for per-column minima and maxima, declared next to their matrix users. Like the
    /// other static fields, each is initialized before it is first read.
    /// </summary>
    public static FloatVectorFloatFunction FloatNaNMinValueFunction = 
      new FloatVectorFloatFunction( NaNMinValue );

    public static FloatVectorFloatFunction FloatMinValueFunction = 
      new FloatVectorFloatFunction( MinValue );

    public static FloatVectorFloatFunction FloatNaNMaxValueFunction = 
      new FloatVectorFloatFunction( NaNMaxValue );

    public static FloatVectorFloatFunction FloatMaxValueFunction =
      new FloatVectorFloatFunction( MaxValue );

    public static FloatVector NaNMinValue( FloatMatrix A )
    { 
      return A.ApplyColumns(FloatNaNMinValueFunction); 
    }

    public static FloatVector MinValue( FloatMatrix A )
    { 
      return A.ApplyColumns(FloatMinValueFunction); 
    }

    public static FloatVector NaNMaxValue( FloatMatrix A )
    { 
      return A.ApplyColumns(FloatNaNMaxValueFunction); 
    }

    public static FloatVector MaxValue( FloatMatrix A )
    { 
      return A.ApplyColumns(FloatMaxValueFunction); 
    }

    public static FloatVector NaNMean( FloatMatrix A )
    { 
      return A.ApplyColumns(FloatNaNMeanFunction); 
    }

    public static FloatVector Mean( FloatMatrix A )
    { 
      return A.ApplyColumns(FloatMeanFunction); 
    }

    /// <summary>
    /// Forms the explicit inverse from a fresh LU factorization. Solve obtains A⁻¹·b without
    /// forming it.
    /// </summary>
    public static FloatMatrix Inverse( FloatMatrix A )
    {
      FloatLUFact lu = new FloatLUFact( A, false );
      return lu.Inverse();
    }

    /// <summary>
    /// Takes the determinant from a fresh LU factorization of the same kind Solve uses.
    /// </summary>
    public static float Determinant( FloatMatrix A )
    {
      FloatLUFact lu = new FloatLUFact( A, false );
      return lu.Determinant();
    }

    /// <summary>
    /// Factors A with the constructor flag set to true, then asks the factorization for the
    /// condition number in the chosen norm. It differs from EstimateConditionNumber only in passing
    /// false rather than true as the second argument.
    /// </summary>
    public static float ConditionNumber( FloatMatrix A, 
					 NormType norm)
    { 
      FloatLUFact lu = new FloatLUFact( A, true );
      return lu.ConditionNumber( norm, false ); 
    }

    public static float EstimateConditionNumber( FloatMatrix A, 
						 NormType norm)
    { 
      FloatLUFact lu = new FloatLUFact( A, true );
      return lu.ConditionNumber( norm, true ); 
    }


    /// <summary>
    /// Computes the accuracy measure Expm uses to pick the order: 2^(3−2q) divided by
    /// (2q+1)·∏(q+i)² for i = 1..q, with each square formed in int. It gives about 0.167 for q = 1,
    /// 6.9e-4 for q = 2, 1.24e-6 for q = 3 and 1.23e-9 for q = 4. Because it falls so quickly, the
    /// order loops in Expm stop after a handful of steps.
    /// </summary>
    private static double Eps( int q )
    {
      double d = 2*q + 1;
      for( int i = 1; i <= q; i++ ) d *= (q + i)*(q + i);
      return Math.Pow( 2.0, 3 - 2*q ) / d;
    }

    /// <summary>
    /// Scaling and squaring around a Padé approximant. A is divided by 2^k, where k is the floor of
    /// log2 of its infinity norm, or 0 when that is not positive. The order p is the smallest with
    /// Eps(p) &lt; delta. N and D are polynomials in the scaled matrix, Solve gives F = D⁻¹N, and
    /// squaring F k times undoes the scaling, since e^A = (e^(A/2^k))^(2^k). A non-square A throws
    /// MatrixNotSquareException.
    /// </summary>
    public static FloatMatrix Expm( FloatMatrix A, double delta )
    {
      if (A.Rows != A.Cols)
	throw new MatrixNotSquareException("Expm(A)", A.Rows, A.Cols);

      // Pade approximation.
      double infNorm = A.InfinityNorm();
      // Takes the floor of log2 of the norm through natural logarithms. A norm of 10 gives 3, so k
      // = 3 and A is divided by 8. A norm below 2 gives 0 or less, so k stays 0 and A is not
      // scaled.
      int log2_val = (int)Math.Floor(Math.Log(infNorm)/Math.Log(2.0));
      int k = (log2_val > 0) ? log2_val : 0;
      FloatMatrix AA = A/(float) Math.Pow(2.0,k);
      
      // Compute the order to use based on the desired accuracy.
      double e = delta;
      // e starts equal to delta so the loop runs at least once. With the default delta of 1e-8,
      // Eps gives 0.167, 6.9e-4, 1.24e-6 and then 1.23e-9, so p = 4. Any delta above about 0.167
      // still yields p = 1.
      int p = 0;
      while (e >= delta) 
      {
	p++;
	e = Eps(p);
      }
      
      FloatMatrix D = new FloatMatrix(A.Rows, A.Cols);
      D.Diagonal().Set( Slice.All, 1.0f );
      FloatMatrix N = (FloatMatrix) D.Clone();
      FloatMatrix X = (FloatMatrix) D.Clone();
      float c = 1.0f;
      int sgn = -1;
      for (int j = 1; j <= p; j++) 
      {
	// Computes the coefficients by recurrence: c_j = c_(j−1)·(p−j+1)/((2p−j+1)·j). For p = 4: c_1
	// = 4/8 = 0.5, c_2 = 0.5·3/14 ≈ 0.1071, c_3 ≈ 0.1071·2/18 ≈ 0.0119 and c_4 ≈ 0.0119/20 ≈
	// 5.95e-4. The divisor is an int, but c is float, so the division is done in floating point.
	c = c*(p - j + 1)/((2*p - j + 1)*j);
	// After this step X equals AA^j. N adds c·X and D adds c·X with sign (−1)^j, so D is N
	// evaluated at −AA.
	X = Product(AA, X);
	N = N + c*X;
	D = D + sgn*c*X;
	sgn = -sgn;
      }
      
      // Solve(D, N) gives D⁻¹·N without forming D⁻¹. The loop that follows squares F k times; for
      // k = 3 that yields F^8.
      FloatMatrix F = Solve(D, N);
      
      // Undo scaling by repeated squaring.
      for (int j = 1; j <= k; j++)
	F = Product(F,F);
      return F;
    }

    /// <summary>
    /// The default tolerance of 1e-8 selects order 4, as traced above.
    /// </summary>
    public static FloatMatrix Expm( FloatMatrix A ) 
    { return Expm(A, 1.0e-8); }
    //-- DoubleMatrix Functions
  
    internal class DoubleCompareWithNaNs : IComparer
    {
      /// <summary>
      /// Comparer for boxed double values, used by Sort(DoubleVector). NaN is greater than any
      /// number and equal to another NaN, so sorting puts NaNs last. Other values compare with ==
      /// and &lt;, so −0.0 and 0.0 compare equal.
      /// </summary>
      public DoubleCompareWithNaNs()
      {
      }
    
      /// <summary>
      /// Unboxes both arguments as double. The casts throw InvalidCastException for anything but a
      /// boxed double, including a boxed float.
      /// </summary>
      public int Compare( Object x, Object y )
      {
	double d1 = (double)x;
	double d2 = (double)y;
	if( Double.IsNaN( d1 ) )
	  if( Double.IsNaN( d2 ) ) return 0;	
	  else return 1;
	else if( Double.IsNaN( d2 ) )
	  if( Double.IsNaN( d1 ) ) return 0; 
	  else return -1; 
	else
	  return (d1 == d2) ? 0 : ((d1 < d2) ? -1 : 1);
      }
    }

    /// <summary>
    /// Float twin of DoubleCompareWithNaNs, used by Sort(FloatVector) with the same NaN-last
    /// ordering.
    /// </summary>
    internal class FloatCompareWithNaNs : IComparer
    {
      public FloatCompareWithNaNs()
      {
      }
    
      public int Compare( Object x, Object y )
      {
	// Unboxes as float, so only boxed float values are accepted. Double.IsNaN receives each value
	// widened to double, where NaN stays NaN.
	float d1 = (float)x;
	float d2 = (float)y;
	if( Double.IsNaN( d1 ) )
	  if( Double.IsNaN( d2 ) ) return 0;	
	  else return 1;
	else if( Double.IsNaN( d2 ) )
	  if( Double.IsNaN( d1 ) ) return 0; 
	  else return -1; 
	else
	  return (d1 == d2) ? 0 : ((d1 < d2) ? -1 : 1);
      }
    }
    /// <summary>
    /// Uses the same row-sorting scheme as the float version, with DoubleCompareVectorsByColumn.
    /// Rows with a NaN key end up last, and rows with equal keys may change their relative order.
    /// </summary>
    public static DoubleMatrix SortByColumn( DoubleMatrix A, int col )
    {
      DoubleCompareVectorsByColumn f = new DoubleCompareVectorsByColumn( col );
      DoubleVector[] vs = new DoubleVector[A.Rows];
      for( int i=0; i<A.Rows; i++)
	vs[i] = A.Row(i);
      Array.Sort( vs, f);
      DoubleMatrix m = new DoubleMatrix(A.Rows, A.Cols);
      Slice all = Slice.All;
      for( int i=0; i<A.Rows; i++)
	m.Row(i)[all] = vs[i];
      return m;
    }
  
    //--

    public static DoubleMatrix Abs( DoubleMatrix A ) 
    { return A.Apply( AbsFunction ); }

    /// <summary>
    /// The double matrix wrappers pass the System.Math delegates to Apply. Conj and Real return A
    /// itself rather than a copy.
    /// </summary>
    public static DoubleMatrix Acos( DoubleMatrix A )
    { return A.Apply( AcosFunction ); }

    public static DoubleMatrix Arg( DoubleMatrix A )
    { return A.Apply( ArgFunction ); }

    public static DoubleMatrix Asin( DoubleMatrix A )
    { return A.Apply( AsinFunction ); }

    public static DoubleMatrix Atan( DoubleMatrix A )
    { return A.Apply( AtanFunction ); }

    public static DoubleMatrix Ceil( DoubleMatrix A )
    { return A.Apply( CeilFunction ); }

    public static DoubleMatrix Conj( DoubleMatrix A )
    { return A; }

    public static DoubleMatrix Cos( DoubleMatrix A )
    { return A.Apply( CosFunction ); }

    public static DoubleMatrix Cosh( DoubleMatrix A ) 
    { return A.Apply( CoshFunction ); }

    /// <summary>
    /// Applies the vector Delta to each column of a clone and writes the result back into that
    /// column, leaving A untouched.
    /// </summary>
    public static DoubleMatrix Delta( DoubleMatrix A )
    {
      DoubleMatrix fm = (DoubleMatrix) A.Clone();
      for( int i =0 ; i< fm.Cols ; i++ )
	fm.Col(i)[ Range.All ] = NMathFunctions.Delta( fm.Col(i) );
      return fm;
    }
 
    public static DoubleMatrix Exp( DoubleMatrix A ) 
    { return A.Apply( ExpFunction ); }

    public static DoubleMatrix Floor( DoubleMatrix A ) 
    { return A.Apply( FloorFunction ); }

    public static DoubleMatrix Imag( DoubleMatrix A ) 
    { return new DoubleMatrix(A.Rows, A.Cols); }

    public static DoubleMatrix Log( DoubleMatrix A ) 
    { return A.Apply( LogFunction ); }

    public static DoubleMatrix Log10( DoubleMatrix A ) 
    { return A.Apply( Log10Function ); }

    public static DoubleMatrix Real( DoubleMatrix A ) 
    { return A; }

    public static DoubleMatrix Round( DoubleMatrix A, int digits )
    { return A.Apply( RoundFunction, digits); }

    public static DoubleMatrix Sin( DoubleMatrix A )
    { return A.Apply( SinFunction ); }

    public static DoubleMatrix Sinh( DoubleMatrix A )
    { return A.Apply( SinhFunction ); }

    public static DoubleMatrix Sqrt( DoubleMatrix A )
    { return A.Apply( SqrtFunction ); }

    public static DoubleMatrix Tan( DoubleMatrix A )
    { return A.Apply( TanFunction ); }

    public static DoubleMatrix Tanh( DoubleMatrix A )
    { return A.Apply( TanhFunction ); }

    public static DoubleMatrix Pow( DoubleMatrix A, double x )
    { return A.Apply( PowFunction, x ); }

    public static DoubleMatrix Atan2( DoubleMatrix A, DoubleMatrix B )
    { return A.Apply( Atan2Function, B ); }
  
    public static DoubleMatrix Transpose( DoubleMatrix A ) 
    { return A.Transpose(); }

    /// <summary>
    /// Uses the same shape check, result allocation and strided kernel call as the float matrix
    /// Product.
    /// </summary>
    public static DoubleMatrix Product( DoubleMatrix A, DoubleMatrix B )
    {
      if (A.Cols != B.Rows)
	throw new MismatchedSizeException("Matrix/Matrix multiply", 
					  A.Rows, A.Cols, B.Rows, B.Cols); 
      DoubleMatrix result = new DoubleMatrix(A.Rows, B.Cols);
      Kernel.DotNetBlas.Product(A.Rows, B.Cols, B.Rows,
				A.DataBlock, A.RowStride, A.ColStride,
				B.DataBlock, B.RowStride, B.ColStride,
				result.DataBlock, result.RowStride, result.ColStride);
      return result;
    }

    /// <summary>
    /// Runs the same three shape checks as the float version, then zeroes C before the kernel call.
    /// An aliased input would be cleared along with C.
    /// </summary>
    public static void Product( DoubleMatrix A, DoubleMatrix B, 
				DoubleMatrix C )
    {
      if (A.Cols != B.Rows)
	throw new MismatchedSizeException("Matrix/Matrix multiply",
					  A.Rows, A.Cols, B.Rows, B.Cols);
      if (C.Rows != A.Rows)
	throw new MismatchedSizeException("Matrix/Matrix multiply",
					  A.Rows, A.Cols, C.Rows, C.Cols); 
      if (C.Cols != B.Cols)
	throw new MismatchedSizeException("Matrix/Matrix multiply",
					  B.Rows, B.Cols, C.Rows, C.Cols); 
      for (int i=0; i<C.Rows; i++)
	for (int j=0; j<C.Cols; j++)
	  C[i, j] = 0.0;
      Kernel.DotNetBlas.Product(A.Rows, B.Cols, B.Rows,
				A.DataBlock, A.RowStride, A.ColStride,
				B.DataBlock, B.RowStride, B.ColStride,
				C.DataBlock, C.RowStride, C.ColStride);
    }

    public static DoubleMatrix TransposeProduct( DoubleMatrix A, DoubleMatrix B)
    { 
      return Product( Transpose(A), B );
    }

    /// <summary>
    /// Writes a complex result: Aᵀ and B are each cast to DoubleComplexMatrix, and the complex
    /// Product with an output matrix does the work. C must therefore be A.Cols × B.Cols.
    /// </summary>
    public static void TransposeProduct( DoubleMatrix A, DoubleMatrix B, DoubleComplexMatrix C)
    {
      Product( (DoubleComplexMatrix) A.Transpose(), (DoubleComplexMatrix) B, C );
    }

    /// <summary>
    /// Factors A afresh and solves for all columns of B, with the flag set to false as in the other
    /// solvers.
    /// </summary>
    public static DoubleMatrix Solve( DoubleMatrix A, DoubleMatrix B )
    {
      DoubleLUFact lu = new DoubleLUFact( A, false );
      return lu.Solve(B);
    }

    /// <summary>
    /// Forms the inverse from a fresh LU factorization of A.
    /// </summary>
    public static DoubleMatrix Inverse( DoubleMatrix A )
    {
      DoubleLUFact lu = new DoubleLUFact( A, false );
      return lu.Inverse();
    }


    /// <summary>
    /// Computes per-column medians through the vector NaNMedian, which clones, compacts and sorts
    /// each column.
    /// </summary>
    public static DoubleVector NaNMedian( DoubleMatrix A )
    { 
      return A.ApplyColumns(DoubleNaNMedianFunction); 
    }

    public static DoubleVector Median( DoubleMatrix A )
    { 
      return A.ApplyColumns(DoubleMedianFunction); 
    }

    /// <summary>
    /// Per-vector minimum and maximum delegates that the DoubleMatrix MinValue and MaxValue
    /// overloads apply column by column.
    /// </summary>
    public static DoubleVectorDoubleFunction DoubleNaNMinValueFunction = 
      new DoubleVectorDoubleFunction( NaNMinValue );

    public static DoubleVectorDoubleFunction DoubleMinValueFunction = 
      new DoubleVectorDoubleFunction( MinValue );

    public static DoubleVectorDoubleFunction DoubleNaNMaxValueFunction = 
      new DoubleVectorDoubleFunction( NaNMaxValue );

    public static DoubleVectorDoubleFunction DoubleMaxValueFunction =
      new DoubleVectorDoubleFunction( MaxValue );

    public static DoubleVector NaNMinValue( DoubleMatrix A )
    { 
      return A.ApplyColumns(DoubleNaNMinValueFunction); 
    }

    public static DoubleVector MinValue( DoubleMatrix A )
    { 
      return A.ApplyColumns(DoubleMinValueFunction); 
    }

    public static DoubleVector NaNMaxValue( DoubleMatrix A )
    { 
      return A.ApplyColumns(DoubleNaNMaxValueFunction); 
    }

    public static DoubleVector MaxValue( DoubleMatrix A )
    { 
      return A.ApplyColumns(DoubleMaxValueFunction); 
    }

    public static DoubleVector NaNMean( DoubleMatrix A )
    { 
      return A.ApplyColumns(DoubleNaNMeanFunction); 
    }

    public static DoubleVector Mean( DoubleMatrix A )
    { 
      return A.ApplyColumns(DoubleMeanFunction); 
    }

    /// <summary>
    /// Requires A.Cols == x.Length and returns a vector of A.Rows elements. The kernel reads x and
    /// writes y through their strides.
    /// </summary>
    public static DoubleVector Product( DoubleMatrix A, DoubleVector x )
    {
      if (A.Cols != x.Length)
	throw new MismatchedSizeException("Matrix/Vector multiply", A.Cols, x.Length);

      DoubleVector y = new DoubleVector( A.Rows );
      Kernel.DotNetBlas.Product( A.Rows, A.Cols, A.DataBlock, A.RowStride, 
                                 A.ColStride, x.DataBlock, x.Stride, 
                                 y.DataBlock, y.Stride );
      return y;
    }

    public static DoubleVector NaNCount( DoubleMatrix A )
    { 
      return A.ApplyColumns(DoubleNaNCountFunction); 
    }

    public static DoubleVector NaNSum( DoubleMatrix A )
    { 
      return A.ApplyColumns(DoubleNaNSumFunction); 
    }

    public static DoubleVector Sum( DoubleMatrix A )
    { 
      return A.ApplyColumns(DoubleSumFunction); 
    }

    public static DoubleVector TransposeProduct( DoubleMatrix A, DoubleVector x)
    { 
      return Product( Transpose(A), x );
    }

    /// <summary>
    /// Factors A and solves A·x = b for a single right-hand side.
    /// </summary>
    public static DoubleVector Solve( DoubleMatrix A, DoubleVector b )
    {
      DoubleLUFact lu = new DoubleLUFact( A, false );
      return lu.Solve(b);
    }

    public static DoubleVector NaNSumOfSquares( DoubleMatrix A ) 
    { 
      return A.ApplyColumns( DoubleNaNSumOfSquaresFunction); 
    }

    public static DoubleVector SumOfSquares( DoubleMatrix A )
    { 
      return A.ApplyColumns( DoubleSumOfSquaresFunction); 
    }

    public static DoubleVector NaNVariance( DoubleMatrix A ) 
    { 
      return A.ApplyColumns( DoubleNaNVarianceFunction); 
    }

    public static DoubleVector Variance( DoubleMatrix A )
    { 
      return A.ApplyColumns( DoubleVarianceFunction); 
    }


    /// <summary>
    /// Takes the determinant from a fresh LU factorization of A.
    /// </summary>
    public static double Determinant( DoubleMatrix A )
    {
      DoubleLUFact lu = new DoubleLUFact( A, false );
      return lu.Determinant();
    }

    /// <summary>
    /// Factors with the flag set to true, as EstimateConditionNumber does. The two differ only in
    /// the second argument passed to ConditionNumber.
    /// </summary>
    public static double ConditionNumber( DoubleMatrix A, 
					  NormType norm)
    { 
      DoubleLUFact lu = new DoubleLUFact( A, true );
      return lu.ConditionNumber( norm, false ); 
    }

    public static double EstimateConditionNumber( DoubleMatrix A, 
						  NormType norm)
    { 
      DoubleLUFact lu = new DoubleLUFact( A, true );
      return lu.ConditionNumber( norm, true ); 
    }


    /// <summary>
    /// Runs the same algorithm as the FloatMatrix Expm in double arithmetic. Here sgn is a double,
    /// so sgn·c·X multiplies X by a double scalar.
    /// </summary>
    public static DoubleMatrix Expm( DoubleMatrix A, double delta )
    {
      if (A.Rows != A.Cols)
	throw new MatrixNotSquareException("Expm(A)", A.Rows, A.Cols);

      // Pade approximation.
      double infNorm = A.InfinityNorm();
      // A norm of 100 gives log2 ≈ 6.64, floored to 6, so A is divided by 64 and the result is
      // later squared six times.
      int log2_val = (int)Math.Floor(Math.Log(infNorm)/Math.Log(2.0));
      int k = (log2_val > 0) ? log2_val : 0;
      DoubleMatrix AA = A/Math.Pow(2.0,k);
	
	
      // Compute the order to use based on the desired accuracy.
      double e = delta;
      int p = 0;
      // For the default delta of 1e-15, Eps(5) ≈ 7.8e-13 is still too large and Eps(6) ≈ 3.4e-16
      // falls below it, so p = 6.
      while (e >= delta) {
	p++;
	e = Eps(p);
      }
      
      DoubleMatrix D = new DoubleMatrix(A.Rows, A.Cols);
      D.Diagonal().Set( Slice.All, 1.0 );
      DoubleMatrix N = (DoubleMatrix) D.Clone();
      DoubleMatrix X = (DoubleMatrix) D.Clone();
      double c = 1.0;
      double sgn = -1.0;
      for (int j = 1; j <= p; j++) 
      {
	// Uses the same recurrence as the float version. For p = 6, c_1 = 6/12 = 0.5 and c_2 =
	// 0.5·5/22 ≈ 0.1136.
	c = c*(p - j + 1)/((2*p - j + 1)*j);
	X = Product(AA, X);
	N = N + c*X;
	D = D + sgn*c*X;
	sgn = -sgn;
      }
      
      // Computes F = D⁻¹·N with a fresh LU factorization of D. The loop that follows squares F k
      // times to undo the scaling.
      DoubleMatrix F = Solve(D, N);
      
      // Undo scaling by repeated squaring.
      for (int j = 1; j <= k; j++)
	F = Product(F,F);
      return F;
    }

    /// <summary>
    /// The default tolerance of 1e-15 selects order 6, as traced above.
    /// </summary>
    public static DoubleMatrix Expm( DoubleMatrix A ) 
    { return Expm(A, 1.0e-15); }


    //-- FloatComplexMatrix Functions

    public static FloatMatrix Abs( FloatComplexMatrix A ) 
    { return A.Apply( FloatComplexAbsFunction ); }

    /// <summary>
    /// The complex matrix wrappers reuse the FloatComplex delegates. Abs, Arg, Real and Imag return
    /// real FloatMatrix results through the Function2 delegates.
    /// </summary>
    public static FloatMatrix Arg( FloatComplexMatrix A )
    { return A.Apply( FloatComplexArgFunction ); }

    public static FloatComplexMatrix Conj( FloatComplexMatrix A ) 
    { return A.Apply( FloatComplexConjFunction ); }

    public static FloatComplexMatrix Cos( FloatComplexMatrix A )
    { return A.Apply( FloatComplexCosFunction ); }

    public static FloatComplexMatrix Cosh( FloatComplexMatrix A )
    { return A.Apply( FloatComplexCoshFunction ); }

    /// <summary>
    /// Differences each column of a clone with the complex vector Delta and writes it back, so A is
    /// not modified.
    /// </summary>
    public static FloatComplexMatrix Delta( FloatComplexMatrix A )
    {
      FloatComplexMatrix fm = (FloatComplexMatrix) A.Clone();
      for( int i =0 ; i< fm.Cols ; i++ )
	fm.Col(i)[ Range.All ] = NMathFunctions.Delta( fm.Col(i) );
      return fm;
    }
 
    public static FloatComplexMatrix Exp( FloatComplexMatrix A )
    { return A.Apply( FloatComplexExpFunction ); }

    public static FloatMatrix Imag( FloatComplexMatrix A ) 
    { return A.Apply( FloatComplexImagFunction ); }

    public static FloatComplexMatrix Log( FloatComplexMatrix A ) 
    { return A.Apply( FloatComplexLogFunction ); }

    public static FloatMatrix Real( FloatComplexMatrix A ) 
    { return A.Apply( FloatComplexRealFunction ); }

    public static FloatComplexMatrix Sin( FloatComplexMatrix A )
    { return A.Apply( FloatComplexSinFunction ); }

    public static FloatComplexMatrix Sinh( FloatComplexMatrix A )
    { return A.Apply( FloatComplexSinhFunction ); }

    public static FloatComplexMatrix Tan( FloatComplexMatrix A )
    { return A.Apply( FloatComplexTanFunction ); }

    public static FloatComplexMatrix Tanh( FloatComplexMatrix A )
    { return A.Apply( FloatComplexTanhFunction ); }

    public static FloatComplexMatrix Sqrt( FloatComplexMatrix A )
    { return A.Apply( FloatComplexSqrtFunction ); }
  
    public static FloatComplexMatrix Transpose( FloatComplexMatrix A ) 
    { return A.Transpose(); }

    /// <summary>
    /// Forwards to A.ConjTranspose(), which transposes and conjugates in one call, unlike Transpose
    /// above.
    /// </summary>
    public static FloatComplexMatrix ConjTranspose( FloatComplexMatrix A ) 
    { return A.ConjTranspose(); }

    /// <summary>
    /// Uses the same shape check and strided kernel call as the real Product, with complex data
    /// blocks.
    /// </summary>
    public static FloatComplexMatrix Product( FloatComplexMatrix A, 
					      FloatComplexMatrix B )
    {
      if (A.Cols != B.Rows)
	throw new MismatchedSizeException("Matrix/Matrix multiply", 
					  A.Rows, A.Cols, B.Rows, B.Cols); 
      FloatComplexMatrix result = new FloatComplexMatrix(A.Rows, B.Cols);
      Kernel.DotNetBlas.Product(A.Rows, B.Cols, B.Rows,
				A.DataBlock, A.RowStride, A.ColStride,
				B.DataBlock, B.RowStride, B.ColStride,
				result.DataBlock, result.RowStride, result.ColStride);
      return result;
    }

    /// <summary>
    /// Validates all three shapes, then clears C with complex zeros before the kernel call, so C
    /// must not share storage with A or B.
    /// </summary>
    public static void Product( FloatComplexMatrix A, 
				FloatComplexMatrix B, 
				FloatComplexMatrix C )
    {
      if (A.Cols != B.Rows)
	throw new MismatchedSizeException("Matrix/Matrix multiply",
					  A.Rows, A.Cols, B.Rows, B.Cols);
      if (C.Rows != A.Rows)
	throw new MismatchedSizeException("Matrix/Matrix multiply",
					  A.Rows, A.Cols, C.Rows, C.Cols); 
      if (C.Cols != B.Cols)
	throw new MismatchedSizeException("Matrix/Matrix multiply",
					  B.Rows, B.Cols, C.Rows, C.Cols); 
      for (int i=0; i<C.Rows; i++)
	for (int j=0; j<C.Cols; j++)
	  C[i, j] = (FloatComplex)0.0f;
      Kernel.DotNetBlas.Product(A.Rows, B.Cols, B.Rows,
				A.DataBlock, A.RowStride, A.ColStride,
				B.DataBlock, B.RowStride, B.ColStride,
				C.DataBlock, C.RowStride, C.ColStride);
    }

    /// <summary>
    /// Computes a plain transpose product without conjugation. ConjTransposeProduct below is the
    /// conjugated form.
    /// </summary>
    public static FloatComplexMatrix TransposeProduct( FloatComplexMatrix A, 
						       FloatComplexMatrix B)
    { 
      return Product( A.Transpose(), B );
    }

    public static void TransposeProduct( FloatComplexMatrix A, 
					 FloatComplexMatrix B, 
					 FloatComplexMatrix C)
    {
      Product( A.Transpose(), B, C );
    }

    /// <summary>
    /// Multiplies with the conjugate transpose of A in a single kernel call, without building that
    /// transpose first. A.Rows must equal B.Rows, and C is A.Cols × B.Cols, so A 3 × 2 and B 3 × 4
    /// give a 2 × 4 C. The kernel receives A.Cols, B.Cols and B.Rows as dimensions, together with
    /// A's own strides.
    /// </summary>
    public static FloatComplexMatrix ConjTransposeProduct( FloatComplexMatrix A, 
							   FloatComplexMatrix B)
    { 
      if (A.Rows != B.Rows)
	throw new MismatchedSizeException("Matrix/Matrix multiply", 
					  A.Rows, A.Cols, B.Rows, B.Cols); 
      FloatComplexMatrix C = new FloatComplexMatrix(A.Cols, B.Cols);
      Kernel.DotNetBlas.ConjTransposeProduct(A.Cols, B.Cols, B.Rows,
                                             A.DataBlock, A.RowStride, A.ColStride,
                                             B.DataBlock, B.RowStride, B.ColStride,
                                             C.DataBlock, C.RowStride, C.ColStride);
      return C;
    }

    /// <summary>
    /// C must already be A.Cols × B.Cols. It is zeroed element by element before the kernel call,
    /// so C sharing storage with A or B would clear that input first.
    /// </summary>
    public static void ConjTransposeProduct( FloatComplexMatrix A, 
                                             FloatComplexMatrix B, 
                                             FloatComplexMatrix C)
    {
      if (A.Rows != B.Rows)
	throw new MismatchedSizeException("Matrix/Matrix multiply",
					  A.Rows, A.Cols, B.Rows, B.Cols);
      if (C.Rows != A.Cols || C.Cols != B.Cols)
	throw new MismatchedSizeException("Matrix/Matrix multiply", C.Rows, C.Cols,
                                          A.Cols, B.Cols );
      for (int i=0; i<C.Rows; i++)
	for (int j=0; j<C.Cols; j++)
	  C[i, j] = (FloatComplex)0.0f;
      Kernel.DotNetBlas.ConjTransposeProduct(A.Cols, B.Cols, B.Rows,
				A.DataBlock, A.RowStride, A.ColStride,
				B.DataBlock, B.RowStride, B.ColStride,
				C.DataBlock, C.RowStride, C.ColStride);
    }

    /// <summary>
    /// Applies the complex exponent x to every element through the exp-log Pow.
    /// </summary>
    public static FloatComplexMatrix Pow( FloatComplexMatrix A, 
					  FloatComplex x )
    { return A.Apply( FloatComplexPowFunction, x); }
 
    /// <summary>
    /// Applies the integer power to every element by repeated multiplication, so n = 0 gives 1
    /// everywhere.
    /// </summary>
    public static FloatComplexMatrix Pow( FloatComplexMatrix A, int x )
    { return A.Apply( FloatComplexPow2Function, x); }

    /// <summary>
    /// Computes per-column complex means through the cached Mean delegate.
    /// </summary>
    public static FloatComplexVector Mean( FloatComplexMatrix A ) 
    { 
      return A.ApplyColumns(FloatComplexMeanFunction); 
    }

    /// <summary>
    /// Requires A.Cols == x.Length and returns A.Rows elements from the strided kernel product.
    /// </summary>
    public static FloatComplexVector Product( FloatComplexMatrix A, 
					      FloatComplexVector x )
    {
      if (A.Cols != x.Length)
	throw new MismatchedSizeException("Matrix/Vector multiply", A.Cols, x.Length);

      FloatComplexVector y = new FloatComplexVector( A.Rows );
      Kernel.DotNetBlas.Product( A.Rows, A.Cols, A.DataBlock, A.RowStride, 
                                 A.ColStride, x.DataBlock, x.Stride, 
                                 y.DataBlock, y.Stride );
      return y;
    }

    public static FloatComplexVector Sum( FloatComplexMatrix A )
    { return A.ApplyColumns(FloatComplexSumFunction); }

    public static FloatComplexVector TransposeProduct( FloatComplexMatrix A,
                                                       FloatComplexVector x )
    { return Product( Transpose(A), x ); }

    /// <summary>
    /// Requires x to have A.Rows elements, and y gets A.Cols elements, the shape of the conjugate
    /// transpose of A times x. A 3 × 2 matrix and a length-3 vector give a length-2 vector.
    /// </summary>
    public static FloatComplexVector ConjTransposeProduct( FloatComplexMatrix A,
							   FloatComplexVector x)
    { 
      if (A.Rows != x.Length)
	throw new MismatchedSizeException("Conjugate Transpose Matrix/Vector multiply", 
					  A.Cols, x.Length);

      FloatComplexVector y = new FloatComplexVector( A.Cols );
      Kernel.DotNetBlas.ConjTransposeProduct(A.Rows, A.Cols, A.DataBlock, 
        A.RowStride, A.ColStride, x.DataBlock, x.Stride, y.DataBlock, 
        y.Stride );
      return y;
    }

    /// <summary>
    /// Factors A afresh on every call; the matrix overload below reuses one factorization for every
    /// column of B.
    /// </summary>
    public static FloatComplexVector Solve( FloatComplexMatrix A, 
					    FloatComplexVector b )
    {
      FloatComplexLUFact lu = new FloatComplexLUFact( A, false );
      return lu.Solve(b);
    }

    public static FloatComplexMatrix Solve( FloatComplexMatrix A, 
                                            FloatComplexMatrix B )
    {
      FloatComplexLUFact lu = new FloatComplexLUFact( A, false );
      return lu.Solve(B);
    }

    public static FloatComplexMatrix Inverse( FloatComplexMatrix A )
    {
      FloatComplexLUFact lu = new FloatComplexLUFact( A, false );
      return lu.Inverse();
    }

    public static FloatComplex Determinant( FloatComplexMatrix A )
    {
      FloatComplexLUFact lu = new FloatComplexLUFact( A, false );
      return lu.Determinant();
    }

    public static FloatComplexVector SumOfSquares( FloatComplexMatrix A )
    { return A.ApplyColumns(FloatComplexSumOfSquaresFunction); }
  
    public static FloatComplexVector Variance( FloatComplexMatrix A )
    { return A.ApplyColumns(FloatComplexVarianceFunction); }

    /// <summary>
    /// Factors with the flag set to true; EstimateConditionNumber differs only in passing true to
    /// ConditionNumber.
    /// </summary>
    public static float ConditionNumber( FloatComplexMatrix A, 
					 NormType norm)
    { 
      FloatComplexLUFact lu = new FloatComplexLUFact( A, true );
      return lu.ConditionNumber( norm, false ); 
    }

    public static float EstimateConditionNumber( FloatComplexMatrix A, 
						 NormType norm)
    { 
      FloatComplexLUFact lu = new FloatComplexLUFact( A, true );
      return lu.ConditionNumber( norm, true ); 
    }


    /// <summary>
    /// Follows the same scaling, order selection and Padé steps as the real versions, with delta as
    /// a float. The comparisons with e widen delta to double. The scale 2^k and each coefficient
    /// are converted to FloatComplex before they touch a matrix.
    /// </summary>
    public static FloatComplexMatrix Expm( FloatComplexMatrix A, float delta )
    {
      if (A.Rows != A.Cols)
	throw new MatrixNotSquareException("Expm(A)", A.Rows, A.Cols);

      // Pade approximation.
      double infNorm = A.InfinityNorm();
      int log2_val = (int)Math.Floor(Math.Log(infNorm)/Math.Log(2.0));
      int k = (log2_val > 0) ? log2_val : 0;
      // Divides A by the complex value 2^k + 0i, giving the same scaling as the real versions.
      FloatComplexMatrix AA = A/new FloatComplex( Math.Pow(2.0,k), 0 );

      // Compute the order to use based on the desired accuracy.
      double e = delta;
      int p = 0;
      // The default 1e-8f is widened to double for the comparison, so it is the float nearest 1e-8
      // rather than 1e-8 exactly. It still falls between Eps(4) and Eps(3), giving p = 4.
      while (e >= delta) {
	p++;
	e = Eps(p);
      }
      
      FloatComplexMatrix D = new FloatComplexMatrix(A.Rows, A.Cols);
      D.Diagonal().Set( Slice.All, (FloatComplex)1.0f );
      FloatComplexMatrix N = (FloatComplexMatrix) D.Clone();
      FloatComplexMatrix X = (FloatComplexMatrix) D.Clone();
      float c = 1.0f;
      int sgn = -1;
      for (int j = 1; j <= p; j++) 
      {
	// c stays float. sgn·c is computed as a float and then converted to FloatComplex before
	// scaling X.
	c = c*(p - j + 1)/((2*p - j + 1)*j);
	X = Product(AA, X);
	N = N + (FloatComplex)c*X;
	D = D + (FloatComplex)(sgn*c)*X;
	sgn = -sgn;
      }
      
      FloatComplexMatrix F = Solve(D, N);
      
      // Undo scaling by repeated squaring.
      for (int j = 1; j <= k; j++)
	F = Product(F,F);
      return F;
    }

    /// <summary>
    /// The float default of 1e-8f gives order 4, matching the FloatMatrix Expm.
    /// </summary>
    public static FloatComplexMatrix Expm( FloatComplexMatrix A )
    { return Expm(A, 1.0e-8f); }

    //-- DoubleComplexMatrix Functions

    public static DoubleMatrix Abs( DoubleComplexMatrix A ) 
    { return A.Apply( DoubleComplexAbsFunction ); }

    /// <summary>
    /// Arg returns a real DoubleMatrix through the Function2 delegate, as do Abs, Real and Imag.
    /// Conj and the other functions keep complex results.
    /// </summary>
    public static DoubleMatrix Arg( DoubleComplexMatrix A ) 
    { return A.Apply( DoubleComplexArgFunction ); }

    public static DoubleComplexMatrix Conj( DoubleComplexMatrix A ) 
    { return A.Apply( DoubleComplexConjFunction ); }

    public static DoubleComplexMatrix Cos( DoubleComplexMatrix A )
    { return A.Apply( DoubleComplexCosFunction ); }

    public static DoubleComplexMatrix Cosh( DoubleComplexMatrix A ) 
    { return A.Apply( DoubleComplexCoshFunction ); }

    /// <summary>
    /// Differences each column of a clone with the complex vector Delta, leaving A unchanged.
    /// </summary>
    public static DoubleComplexMatrix Delta( DoubleComplexMatrix A )
    {
      DoubleComplexMatrix fm = (DoubleComplexMatrix) A.Clone();
      for( int i =0 ; i< fm.Cols ; i++ )
	fm.Col(i)[ Range.All ] = NMathFunctions.Delta( fm.Col(i) );
      return fm;
    }

    public static DoubleComplexMatrix Exp( DoubleComplexMatrix A ) 
    { return A.Apply( DoubleComplexExpFunction ); }

    public static DoubleMatrix Imag( DoubleComplexMatrix A ) 
    { return A.Apply( DoubleComplexImagFunction ); }

    public static DoubleComplexMatrix Log( DoubleComplexMatrix A ) 
    { return A.Apply( DoubleComplexLogFunction ); }

    public static DoubleMatrix Real( DoubleComplexMatrix A ) 
    { return A.Apply( DoubleComplexRealFunction ); }

    public static DoubleComplexMatrix Sin( DoubleComplexMatrix A )
    { return A.Apply( DoubleComplexSinFunction ); }

    public static DoubleComplexMatrix Sinh( DoubleComplexMatrix A )
    { return A.Apply( DoubleComplexSinhFunction ); }

    public static DoubleComplexMatrix Tan( DoubleComplexMatrix A )
    { return A.Apply( DoubleComplexTanFunction ); }

    public static DoubleComplexMatrix Tanh( DoubleComplexMatrix A )
    { return A.Apply( DoubleComplexTanhFunction ); }

    public static DoubleComplexMatrix Sqrt( DoubleComplexMatrix A )
    { return A.Apply( DoubleComplexSqrtFunction ); }

    public static DoubleComplexMatrix Transpose( DoubleComplexMatrix A ) 
    { return A.Transpose(); }
  
    /// <summary>
    /// Forwards to A.ConjTranspose(), which conjugates as well as transposing.
    /// </summary>
    public static DoubleComplexMatrix ConjTranspose( DoubleComplexMatrix A ) 
    { return A.ConjTranspose(); }
  
    /// <summary>
    /// Checks A.Cols == B.Rows, allocates the result and calls the strided complex kernel product.
    /// </summary>
    public static DoubleComplexMatrix Product( DoubleComplexMatrix A, 
					       DoubleComplexMatrix B )
    {
      if (A.Cols != B.Rows)
	throw new MismatchedSizeException("Matrix/Matrix multiply", 
					  A.Rows, A.Cols, B.Rows, B.Cols); 
      DoubleComplexMatrix result = new DoubleComplexMatrix(A.Rows, B.Cols);
      Kernel.DotNetBlas.Product(A.Rows, B.Cols, B.Rows,
				A.DataBlock, A.RowStride, A.ColStride,
				B.DataBlock, B.RowStride, B.ColStride,
				result.DataBlock, result.RowStride, result.ColStride);
      return result;
    }

    /// <summary>
    /// Validates all three shapes and clears C to complex zero before the kernel call, so C must
    /// not share storage with A or B.
    /// </summary>
    public static void Product( DoubleComplexMatrix A, 
				DoubleComplexMatrix B, 
				DoubleComplexMatrix C )
    {
      if (A.Cols != B.Rows)
	throw new MismatchedSizeException("Matrix/Matrix multiply",
					  A.Rows, A.Cols, B.Rows, B.Cols);
      if (C.Rows != A.Rows)
	throw new MismatchedSizeException("Matrix/Matrix multiply",
					  A.Rows, A.Cols, C.Rows, C.Cols); 
      if (C.Cols != B.Cols)
	throw new MismatchedSizeException("Matrix/Matrix multiply",
					  B.Rows, B.Cols, C.Rows, C.Cols); 
      for (int i=0; i<C.Rows; i++)
	for (int j=0; j<C.Cols; j++)
	  C[i, j] = (DoubleComplex)0.0;
      Kernel.DotNetBlas.Product(A.Rows, B.Cols, B.Rows,
				A.DataBlock, A.RowStride, A.ColStride,
				B.DataBlock, B.RowStride, B.ColStride,
				C.DataBlock, C.RowStride, C.ColStride);
    }

    /// <summary>
    /// Computes a plain transpose product without conjugation, through the two-argument Product.
    /// </summary>
    public static DoubleComplexMatrix TransposeProduct( DoubleComplexMatrix A, 
							DoubleComplexMatrix B)
    { 
      return Product( A.Transpose(), B );
    }

    public static void TransposeProduct( DoubleComplexMatrix A, 
					 DoubleComplexMatrix B, 
					 DoubleComplexMatrix C)
    {
      Product( A.Transpose(), B, C );
    }

    /// <summary>
    /// Requires A.Rows == B.Rows and produces an A.Cols × B.Cols result from one kernel call on A's
    /// untransposed strides.
    /// </summary>
    public static DoubleComplexMatrix ConjTransposeProduct( DoubleComplexMatrix A, 
							    DoubleComplexMatrix B)
    { 
      if (A.Rows != B.Rows)
	throw new MismatchedSizeException("Matrix/Matrix multiply", 
					  A.Rows, A.Cols, B.Rows, B.Cols); 
      DoubleComplexMatrix C = new DoubleComplexMatrix(A.Cols, B.Cols);
      Kernel.DotNetBlas.ConjTransposeProduct(A.Cols, B.Cols, B.Rows,
                                             A.DataBlock, A.RowStride, A.ColStride,
                                             B.DataBlock, B.RowStride, B.ColStride,
                                             C.DataBlock, C.RowStride, C.ColStride);
      return C;
    }

    /// <summary>
    /// C must already be A.Cols × B.Cols. It is zeroed before the kernel call, so an aliased input
    /// would be cleared first.
    /// </summary>
    public static void ConjTransposeProduct( DoubleComplexMatrix A, 
                                             DoubleComplexMatrix B, 
                                             DoubleComplexMatrix C)
    {
      if (A.Rows != B.Rows)
	throw new MismatchedSizeException("Matrix/Matrix multiply",
					  A.Rows, A.Cols, B.Rows, B.Cols);
      if (C.Rows != A.Cols || C.Cols != B.Cols)
	throw new MismatchedSizeException("Matrix/Matrix multiply", C.Rows, C.Cols,
                                          A.Cols, B.Cols );
      for (int i=0; i<C.Rows; i++)
	for (int j=0; j<C.Cols; j++)
	  C[i, j] = (DoubleComplex)0.0;
      Kernel.DotNetBlas.ConjTransposeProduct(A.Cols, B.Cols, B.Rows,
				A.DataBlock, A.RowStride, A.ColStride,
				B.DataBlock, B.RowStride, B.ColStride,
				C.DataBlock, C.RowStride, C.ColStride);
    }

    /// <summary>
    /// Computes per-column complex means through the cached Mean delegate.
    /// </summary>
    public static DoubleComplexVector Mean( DoubleComplexMatrix A ) 
    { 
      return A.ApplyColumns(DoubleComplexMeanFunction); 
    }

    /// <summary>
    /// Applies the complex exponent to every element through the exp-log Pow.
    /// </summary>
    public static DoubleComplexMatrix Pow( DoubleComplexMatrix A, 
					   DoubleComplex x )
    { return A.Apply( DoubleComplexPowFunction, x); }
 
    public static DoubleComplexMatrix Pow( DoubleComplexMatrix A, int x )
    { return A.Apply( DoubleComplexPow2Function, x); }

    /// <summary>
    /// Requires A.Cols == x.Length and returns A.Rows elements.
    /// </summary>
    public static DoubleComplexVector Product( DoubleComplexMatrix A, 
					       DoubleComplexVector x )
    {
      if (A.Cols != x.Length)
	throw new MismatchedSizeException("Matrix/Vector multiply", A.Cols, x.Length);

      DoubleComplexVector y = new DoubleComplexVector( A.Rows );
      Kernel.DotNetBlas.Product( A.Rows, A.Cols, A.DataBlock, A.RowStride, 
                                 A.ColStride, x.DataBlock, x.Stride, 
                                 y.DataBlock, y.Stride );
      return y;
    }

    public static DoubleComplexVector Sum( DoubleComplexMatrix A )
    { return A.ApplyColumns(DoubleComplexSumFunction); }

    public static DoubleComplexVector TransposeProduct( DoubleComplexMatrix A, 
							DoubleComplexVector x)
    { 
      return Product( Transpose(A), x );
    }

    /// <summary>
    /// x must have A.Rows elements, and y gets A.Cols elements from the kernel's
    /// conjugate-transpose product.
    /// </summary>
    public static DoubleComplexVector ConjTransposeProduct( DoubleComplexMatrix A, 
							    DoubleComplexVector x)
    { 
      if (A.Rows != x.Length)
	throw new MismatchedSizeException("Conjugate Transpose Matrix/Vector multiply", 
					  A.Cols, x.Length);

      DoubleComplexVector y = new DoubleComplexVector( A.Cols );
      Kernel.DotNetBlas.ConjTransposeProduct(A.Rows, A.Cols, A.DataBlock, 
        A.RowStride, A.ColStride, x.DataBlock, x.Stride, y.DataBlock, 
        y.Stride );
      return y;
    }

    /// <summary>
    /// Factors A afresh and solves for one right-hand side.
    /// </summary>
    public static DoubleComplexVector Solve( DoubleComplexMatrix A, 
					     DoubleComplexVector b )
    {
      DoubleComplexLUFact lu = new DoubleComplexLUFact( A, false );
      return lu.Solve(b);
    }

    public static DoubleComplexMatrix Solve( DoubleComplexMatrix A, 
                                             DoubleComplexMatrix B )
    {
      DoubleComplexLUFact lu = new DoubleComplexLUFact( A, false );
      return lu.Solve(B);
    }

    public static DoubleComplexMatrix Inverse( DoubleComplexMatrix A )
    {
      DoubleComplexLUFact lu = new DoubleComplexLUFact( A, false );
      return lu.Inverse();
    }

    public static DoubleComplex Determinant( DoubleComplexMatrix A )
    {
      DoubleComplexLUFact lu = new DoubleComplexLUFact( A, false );
      return lu.Determinant();
    }

    public static DoubleComplexVector SumOfSquares( DoubleComplexMatrix A )
    { return A.ApplyColumns(DoubleComplexSumOfSquaresFunction); }
  
    public static DoubleComplexVector Variance( DoubleComplexMatrix A )
    { return A.ApplyColumns(DoubleComplexVarianceFunction); }

    /// <summary>
    /// Factors with the flag set to true; EstimateConditionNumber passes true as the second
    /// argument instead of false.
    /// </summary>
    public static double ConditionNumber( DoubleComplexMatrix A, 
					  NormType norm)
    { 
      DoubleComplexLUFact lu = new DoubleComplexLUFact( A, true );
      return lu.ConditionNumber( norm, false ); 
    }

    public static double EstimateConditionNumber( DoubleComplexMatrix A, 
						  NormType norm)
    { 
      DoubleComplexLUFact lu = new DoubleComplexLUFact( A, true );
      return lu.ConditionNumber( norm, true ); 
    }


    /// <summary>
    /// Runs the same scaling and squaring with a Padé approximant as the other Expm overloads, in
    /// double-complex arithmetic. The coefficients are double and converted to DoubleComplex before
    /// scaling X.
    /// </summary>
    public static DoubleComplexMatrix Expm( DoubleComplexMatrix A, 
					    double delta )
    {
      if (A.Rows != A.Cols)
	throw new MatrixNotSquareException("Expm(A)", A.Rows, A.Cols);

      // Pade approximation.
      double infNorm = A.InfinityNorm();
      // Uses the same floor-of-log2 scaling rule: a norm of 5 gives 2, so A is divided by 4 and F
      // is squared twice at the end.
      int log2_val = (int)Math.Floor(Math.Log(infNorm)/Math.Log(2.0));
      int k = (log2_val > 0) ? log2_val : 0;
      DoubleComplexMatrix AA = A/(DoubleComplex)Math.Pow( 2.0, k);
 	
      // Compute the order to use based on the desired accuracy.
      double e = delta;
      int p = 0;
      // With the default delta of 1e-15, this loop stops at p = 6, as in the DoubleMatrix Expm.
      while (e >= delta) {
	p++;
	e = Eps(p);
      }
      
      DoubleComplexMatrix D = new DoubleComplexMatrix(A.Rows, A.Cols);
      D.Diagonal().Set( Slice.All, (DoubleComplex)1.0 );
      DoubleComplexMatrix N = (DoubleComplexMatrix) D.Clone();
      DoubleComplexMatrix X = (DoubleComplexMatrix) D.Clone();
      double c = 1.0;
      double sgn = -1.0;
      for (int j = 1; j <= p; j++) 
      {
	// Uses the same coefficient recurrence in double. The sign alternates starting with −1, so D
	// is N evaluated at the negated scaled matrix.
	c = c*(p - j + 1)/((2*p - j + 1)*j);
	X = Product(AA, X);
	N = N + (DoubleComplex)(c)*X;
	D = D + (DoubleComplex)(sgn*c)*X;
	sgn = -sgn;
      }
      
      // Obtains D⁻¹·N from a fresh LU factorization of D, then squares it k times.
      DoubleComplexMatrix F = Solve(D, N);
      
      // Undo scaling by repeated squaring.
      for (int j = 1; j <= k; j++)
	F = Product(F,F);
      return F;
    }

    /// <summary>
    /// The default tolerance of 1e-15 selects order 6.
    /// </summary>
    public static DoubleComplexMatrix Expm( DoubleComplexMatrix A ) 
    { return Expm(A, 1.0e-15); }

    //----
    // Special
    //----

    public static OneVariableFunction Pow( OneVariableFunction f, double s )
    {
      // Composes f with a power. A helper object holds f's delegate and s, and its Evaluate method
      // becomes the delegate of the new OneVariableFunction, so g(x) = f(x)^s. For f(x) = x + 1
      // and s = 2, g(3) = Math.Pow(4, 2) = 16. f.Function is read once, here.
      OneVariableFunctionScalarPow op = new OneVariableFunctionScalarPow( f, s );
      return new OneVariableFunction( new DoubleUnaryFunction( op.Evaluate ) );
    }

    /// <summary>
    /// Holder object for Pow. Each Pow call creates its own instance, so compositions with
    /// different exponents never share state.
    /// </summary>
    private class OneVariableFunctionScalarPow
    {
      /// <summary>
      /// Exponent applied to every result of f_.
      /// </summary>
      private double s_;
      private DoubleUnaryFunction f_;
    
      internal OneVariableFunctionScalarPow( OneVariableFunction f, double s )
      {
	// Stores the delegate itself rather than f, so the composed function depends only on the
	// delegate read at this point.
	f_ = f.Function;
	s_ = s;
      }
    
      /// <summary>
      /// Follows Math.Pow's rules. For example, a negative f(x) with a non-integer s gives NaN, and
      /// f(x) = 2 with s = 0.5 gives about 1.4142.
      /// </summary>
      internal double Evaluate( double x )
      { 
	return(Math.Pow( f_(x), s_ ) );
      }
    }
  }

}
