/*
 * Holds a single-precision complex value in two public float fields, so each copy is independent
 * and either part can be set directly. String input from both constructors and both static Parse
 * overloads goes into one three-argument InternalParse, which splits the text into tokens and
 * writes Real and Imag in place. The named static helpers (Add, Subtract, Multiply, Divide,
 * Negate) only forward to the operators, and the operators do all the component arithmetic.
 * Constructors taking double narrow each part to float, and equality, hashing and text output all
 * pass through Equals and ToString.
 */
using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A single-precision complex number type.
  /// </summary>
  /// <remarks>
  /// <para>
  /// FloatComplex is a value type exactly analogous to the built-in .NET float
  /// type. It represents a unit of storage for a single-precision complex
  /// number.
  /// </para>
  /// <para>
  /// Note that although FloatComplex is a value type, it's still useful to
  /// think of complex numbers as holding reference to their component real
  /// and imaginary parts. This alternative conception is useful when
  /// correctly using indexers that return FloatComplex values. 
  /// See <see cref="CenterSpace.NMath.Core.FloatComplexVector"/> for more discussion.
  /// </para> 
  /// <para>
  /// The writing of the FloatComplex class
  /// is based on the .NET Framework Double class.
  /// </para>
  /// </remarks>
  [Serializable]
  public struct FloatComplex {

    /// <summary>
    /// The real part of the complex number.
    /// </summary>
    public float Real;

    /// <summary>
    /// The imaginary part of the complex number.
    /// </summary>
    public float Imag;


    /// <summary>
    /// Constructs a <see cref="FloatComplex"/> whose real part is the specified value
    /// and whose imaginary part is <c>0.0</c>.
    /// </summary>
    /// <param name="real">Real part of the complex number.</param>
    public FloatComplex( float real ) : this(real, 0.0f ) 
    {} 

    /// <summary>
    /// Constructs a <see cref="FloatComplex"/> whose real part is the specified value
    /// and whose imaginary part is <c>0.0</c>.
    /// </summary>
    /// <param name="real">Real part of the complex number.</param>
    public FloatComplex( double real ) : this((float)real, 0.0f)
    {} 

    /// <summary>
    /// Constructs a <see cref="FloatComplex"/> with the specified real and imaginary
    /// values.
    /// </summary>
    /// <param name="real">Real part of the complex number.</param>
    /// <param name="imag">Imaginary part of the complex number.</param>
    public FloatComplex(float real, float imag) {
      // Every other constructor chains here, either directly or after narrowing doubles to float,
      // so this is the one place where both parts are assigned.
      this.Real = real;
      this.Imag = imag;
    } 

    /// <summary>
    /// Constructs a <see cref="FloatComplex"/> with the specified real and imaginary
    /// values.
    /// </summary>
    /// <param name="real">Real part of the complex number.</param>
    /// <param name="imag">Imaginary part of the complex number.</param>
    public FloatComplex(double real, double imag) : this((float)real, (float)imag)
    {} 

    /// <summary>
    /// Constructs a <see cref="FloatComplex"/> from a string.
    /// </summary>
    /// <remarks>
    /// <para>The formats that can be parsed are of the forms:</para>
    /// <list type="">
    /// <item><description>"(3,4.2)" </description></item>
    /// <item><description>"(3.5, 4e5)" </description></item>
    /// <item><description>"(1e10,       1e11)" </description></item>
    /// </list>
    /// </remarks>
    /// <param name="s">String from which to construct the <see cref="FloatComplex"/>.</param>
    public FloatComplex( string s ) : this(0.0f, 0.0f) {
      // The chained this(0.0f, 0.0f) zeroes both parts first, so a string holding only one number
      // leaves Imag at 0; for example "(7)" gives (7,0).
      InternalParse(s);
    }

    /// <summary>
    /// Constructs a <see cref="FloatComplex"/> given a string and a
    /// <see cref="System.Globalization.NumberStyles"/> object.
    /// </summary>
    /// <remarks>
    /// <para>The formats that can be parsed are of the forms:</para>
    /// <list type="">
    /// <item><description>"(3,4.2)" </description></item>
    /// <item><description>"(3.5, 4e5)" </description></item>
    /// <item><description>"(1e10,       1e11)" </description></item>
    /// </list>
    /// <para>Note that the called method should already have done any 
    /// argument checking so that none is done here.</para>
    /// </remarks>
    /// <param name="s">String from which to construct the 
    /// <see cref="FloatComplex"/>.</param>
    /// <param name="styles">Bitwise combination of enumeration value
    /// that indicates the style elements that can present in <c>s</c>.</param>
    public FloatComplex( string s, System.Globalization.NumberStyles styles ) : this(0.0f, 0.0f) {
      // Works like the string-only constructor except that styles is passed to double.Parse for
      // each part, so the caller decides which signs, exponents or separators each number may
      // contain.
      InternalParse(s, styles);
    }


    /// <summary>
    /// Determines whether this instance and another specified object have
    /// the same value.
    /// </summary>
    /// <param name="o">Object to compare.</param>
    /// <returns>
    /// <c>true</c> if the object is a <see cref="FloatComplex"/> and
    /// equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object o) {
      // The GetType comparison means a boxed DoubleComplex or a boxed float never equals a
      // FloatComplex, even when the numbers match.
      if ( (o == null) || (o.GetType() != this.GetType()) ) {
        return false;
      }
      else {
        FloatComplex other = (FloatComplex)o;
        // This is an exact float comparison, so 0.0 and -0.0 compare equal, and a NaN part makes
        // the result false even against an identical value.
        return ( (this.Real == other.Real) && (this.Imag == other.Imag) ); 
      }
    }

    /// <summary>
    /// Determines whether this instance and another specified object have
    /// the same value, ignoring <c>NaN</c>s.
    /// </summary>
    /// <param name="o">Object to compare.</param>
    /// <returns>
    /// <c>true</c> if both the object and this instance are <c>NaN</c>,
    /// or the object is a <see cref="FloatComplex"/> and
    /// equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool NaNEquals(object o) {
      if ( (o == null) || (o.GetType() != this.GetType()) ) {
        return false;
      }
      else {
        FloatComplex other = (FloatComplex)o;
        // A part matches when both sides are NaN or when they compare equal. The float parts widen
        // to double for IsNaN, which keeps NaN as NaN. For example, (NaN,1) NaN-equals (NaN,1),
        // while Equals returns false for the same pair.
        return ( ( double.IsNaN(this.Real) && double.IsNaN(other.Real) )
          ||  (this.Real == other.Real) ) 
            && ( ( double.IsNaN(this.Imag) && double.IsNaN(other.Imag) )
          ||  (this.Imag == other.Imag) );
      }
    }

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>The hash code.</returns>
    public override int GetHashCode() {
      // Built from both parts' own hashes, which agree for 0 and -0 and for any two NaNs, as Equals
      // does.
      return HashCode.Combine(Real, Imag);
    }

    /// <summary>
    /// Converts the value of this instance to its
    /// equivalent string representation using the unformatted
    /// "(Real,Imag)" style.
    /// </summary>
    /// <remarks>
    /// <para>The string returned the following form:</para>
    /// <para>"(real,imag)"</para>
    /// </remarks>
    /// <returns>
    /// The string representation of the value of this instance.
    /// </returns>
    public override string ToString() {
      // Formats under the invariant culture, which Parse reads back, so Real 3 and Imag 4.2 give
      // "(3,4.2)" whatever the current culture.
      return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0},{1})", this.Real, this.Imag);
    }

    /// <summary>
    /// Converts the string representation of the value of this instance to its
    /// equivalent string representation using the unformatted
    /// "(Real,Imag)" style.
    /// </summary>
    /// <remarks>
    /// <para>Uses the specified format string to format the real and imaginary
    /// parts.</para>
    /// <para>The string returned the following form:</para>
    /// <para>"(real,imag)"</para>
    /// </remarks>
    /// <param name="formatString">A .Net Framework numeric
    /// fomat string.</param>
    /// <returns>
    /// The string representation of the value of this instance formatted with
    /// the specified format string.
    /// </returns>
    public string ToString(string formatString) {
      // The format string is applied to each part separately, so "F2" on (1,0.5) gives
      // "(1.00,0.50)". A format string that float.ToString rejects throws FormatException.
      return string.Format("({0},{1})",
        Real.ToString(formatString, System.Globalization.CultureInfo.InvariantCulture),
        Imag.ToString(formatString, System.Globalization.CultureInfo.InvariantCulture));
    }
 

    /// <summary>
    /// Private method to parse the given string and store the real and
    /// imaginary parts in the calling object.
    /// </summary>
    /// <param name="s">String from which to construct the <see cref="FloatComplex"/>.</param>
    private void InternalParse(string s) {
      // Because the flag is false, the styles argument is never read, and each part is parsed with
      // double.Parse's default styles and the invariant culture.
      InternalParse(s, System.Globalization.NumberStyles.None, false);
    }

    /// <summary>
    /// Private method to parse the given string and store the real and
    /// imaginary parts in the calling object. (Uses the
    /// given <see cref="System.Globalization.NumberStyles"/> object.)
    /// </summary>
    /// <param name="s">String from which to construct the 
    /// <see cref="FloatComplex"/>.</param>
    /// <param name="styles">Bitwise combination of enumeration value
    /// that indicates the style elements that can present in <c>s</c>.</param>
    private void InternalParse(string s, System.Globalization.NumberStyles styles) {
      // Passing true makes the worker hand styles to every double.Parse call.
      InternalParse(s, styles, true);
    }

    /// <summary>
    /// Private method to parse the given string and store the real and
    /// imaginary parts in the calling object, with or without using
    /// the given styles object.
    /// </summary>
    /// <param name="s">String from which to construct the 
    /// <see cref="FloatComplex"/>.</param>
    /// <param name="styles">Bitwise combination of enumeration value
    /// that indicates the style elements that can present in <c>s</c>.</param>
    /// <param name="style"><c>true</c> if using the styles object.</param>
    private void InternalParse(string s, System.Globalization.NumberStyles styles, bool style) {
      // Trim runs on s directly, so a null string throws NullReferenceException here before any
      // parsing.
      s = s.Trim();
      string t = s;

      // Splitting on space, parentheses and comma turns "(3.5, 4e5)" into "", "3.5", "", "4e5" and
      // "". The empty pieces come from adjacent separators and are skipped below.
      string [] list = t.Split(' ', '(', ')', ',');
      // There are only two slots: index 0 receives the real part and index 1 the imaginary part. A
      // third non-empty token, as in "(1,2,3)", indexes past them and throws
      // IndexOutOfRangeException.
      float [] floats = new float[2];

      // index counts the numeric tokens read so far and is also the next slot to fill.
      int index = 0;
      for (int i=0; i<list.Length; i++) {
        // Trim strips whitespace the split does not handle, such as tabs or newlines, so "(1,\t2)"
        // still yields the tokens "1" and "2".
        list[i] = list[i].Trim();
        // Empty pieces are skipped without using a slot, so "3.5 4e5" parses the same as
        // "(3.5,4e5)". Each kept piece is parsed as a double and then narrowed to float, so "1e40"
        // becomes positive infinity. A token that double.Parse rejects, such as "2i", throws
        // FormatException.
        if (list[i].Length < 1) 
          continue;
        else if (style) 
          floats[index] = (float)double.Parse(list[i], styles, System.Globalization.CultureInfo.InvariantCulture);
        else               
          floats[index] = (float)double.Parse(list[i], System.Globalization.CultureInfo.InvariantCulture);
        index++;
      }

      // Input with no number at all, such as "" or "()", is rejected here, and the message
      // includes the trimmed input.
      if (index < 1) throw new FormatException("Invalid string format for FloatComplex: "+s);
      // Real is always overwritten, but Imag changes only when a second number was read. Every
      // caller in this type zeroes the instance first, so a single number gives Imag 0.
      Real = floats[0]; 
      if (index > 1) Imag = floats[1];

    }

    /// <summary>
    /// Parses the given string and returns a new <see cref="FloatComplex"/>.
    /// </summary>
    /// <remarks>
    /// <para>The formats that can be parsed are of the forms:</para>
    /// <list type="">
    /// <item><description>"(3,4.2)" </description></item>
    /// <item><description>"(3.5, 4e5)" </description></item>
    /// <item><description>"(1e10,       1e11)" </description></item>
    /// </list>
    /// </remarks>
    /// <param name="s">String from which to construct the 
    /// <see cref="FloatComplex"/>.</param>
    /// <returns>
    /// The new <see cref="FloatComplex"/>.
    /// </returns>
    public static FloatComplex Parse(string s) {
      // new FloatComplex() gives (0,0). InternalParse then fills this local copy, which is
      // returned by value.
      FloatComplex c = new FloatComplex();
      c.InternalParse(s);
      return c;
    }

    /// <summary>
    /// Parses the given string and returns a new <see cref="FloatComplex"/>
    /// (using the given <see cref="System.Globalization.NumberStyles"/> object).
    /// </summary>
    /// <remarks>
    /// <para>The formats that can be parsed are of the forms:</para>
    /// <list type="">
    /// <item><description>"(3,4.2)" </description></item>
    /// <item><description>"(3.5, 4e5)" </description></item>
    /// <item><description>"(1e10,       1e11)" </description></item>
    /// </list>
    /// </remarks>
    /// <param name="s">String from which to construct the
    /// <see cref="FloatComplex"/>.</param>
    /// <param name="styles">Bitwise combination of enumeration value
    /// that indicates the style elements that can present in <c>s</c>.</param>
    /// <returns>
    /// The new <see cref="FloatComplex"/>.
    /// </returns>
    public static FloatComplex Parse(string s, System.Globalization.NumberStyles styles) {
      // Same as Parse(string), except that styles governs how each token is parsed.
      FloatComplex c = new FloatComplex();
      c.InternalParse(s,styles);
      return c;
    }


    /// <summary>
    /// Returns the additive inverse of a specified complex number.
    /// </summary>
    /// <param name="c">A complex number.</param>
    /// <returns>
    /// The result of the <c>c</c> parameter multiplied by negative one
    /// (-1).
    /// </returns>
    public static FloatComplex Negate(FloatComplex c) {
      // Forwards to unary minus, which flips the sign of both parts, so (1,-2) becomes (-1,2).
      return -c;
    }

    /// <summary>
    /// Returns the sum of two complex numbers.
    /// </summary>
    /// <param name="c1">A complex number.</param>
    /// <param name="c2">A complex number.</param>
    /// <returns>
    /// A <see cref="FloatComplex"/> number that is the sum of <c>c1</c> and 
    /// <c>c2</c>.
    /// </returns>
    public static FloatComplex Add(FloatComplex c1, FloatComplex c2) {
      return c1 + c2;
    }

    /// <summary>
    /// Returns the sum of a real and a complex number.
    /// </summary>
    /// <param name="f">A real number.</param>
    /// <param name="c">A complex number.</param>
    /// <returns>
    /// A <see cref="FloatComplex"/> number that is the sum of <c>f</c> and <c>c</c>.
    /// </returns>
    public static FloatComplex Add(float f, FloatComplex c) {
      // Resolves to operator +(float, FloatComplex), which adds f to Real only and leaves Imag
      // unchanged.
      return f + c;
    }

    /// <summary>
    /// Returns the sum of a complex and a real number.
    /// </summary>
    /// <param name="c">A complex number.</param>
    /// <param name="f">A real number.</param>
    /// <returns>
    /// A <see cref="FloatComplex"/> number that is the sum of <c>c</c> and <c>f</c>.
    /// </returns>
    public static FloatComplex Add(FloatComplex c, float f) {
      // The operands are swapped so the float-first operator can be reused; addition commutes, so
      // the result is the same.
      return f + c;
    }

    /// <summary>
    /// Returns the difference of two complex numbers.
    /// </summary>
    /// <param name="c1">A complex number.</param>
    /// <param name="c2">A complex number.</param>
    /// <returns>
    /// A <see cref="FloatComplex"/> number that is the difference of <c>c1</c>
    /// and <c>c2</c>.
    /// </returns>
    public static FloatComplex Subtract(FloatComplex c1, FloatComplex c2) {
      return c1 - c2;
    }

    /// <summary>
    /// Returns the difference between a real and a complex number.
    /// </summary>
    /// <param name="f">A real number.</param>
    /// <param name="c">A complex number.</param>
    /// <returns>
    /// A <see cref="FloatComplex"/> number that is the difference of <c>f</c> and 
    /// <c>c</c>.
    /// </returns>
    public static FloatComplex Subtract(float f, FloatComplex c) {
      // Resolves to operator -(float, FloatComplex). Unlike Add, the order matters here: the
      // complex value is subtracted from f.
      return f - c;
    }

    /// <summary>
    /// Returns the difference between a complex and a real number.
    /// </summary>
    /// <param name="c">A complex number.</param>
    /// <param name="f">A real number.</param>
    /// <returns>
    /// A <see cref="FloatComplex"/> number that is the difference of <c>c</c> 
    /// and <c>f</c>.
    /// </returns>
    public static FloatComplex Subtract(FloatComplex c, float f) {
      return c - f;
    }

    /// <summary>
    /// Returns the product of two complex numbers.
    /// </summary>
    /// <param name="c1">A complex number.</param>
    /// <param name="c2">A complex number.</param>
    /// <returns>
    /// A <see cref="FloatComplex"/> number that is the product of <c>c1</c> and 
    /// <c>c2</c>.
    /// </returns>
    public static FloatComplex Multiply(FloatComplex c1, FloatComplex c2) {
      return c1 * c2;
    }

    /// <summary>
    /// Returns the product of a real and a complex number.
    /// </summary>
    /// <param name="f">A real number.</param>
    /// <param name="c">A complex number.</param>
    /// <returns>
    /// A <see cref="FloatComplex"/> number that is the product of <c>f</c> and 
    /// <c>c</c>.
    /// </returns>
    public static FloatComplex Multiply(float f, FloatComplex c) {
      return f * c;
    }

    /// <summary>
    /// Returns the product of a complex and a real number.
    /// </summary>
    /// <param name="c">A complex number.</param>
    /// <param name="f">A real number.</param>
    /// <returns>
    /// A <see cref="FloatComplex"/> number that is the product of <c>f</c> and 
    /// <c>c</c>.
    /// </returns>
    public static FloatComplex Multiply(FloatComplex c, float f) {
      // The operands are swapped so the float-first operator can be reused; scaling by a real
      // number commutes.
      return f * c;
    }

    /// <summary>
    /// Returns the quotient of two complex numbers.
    /// </summary>
    /// <param name="c1">The complex dividend.</param>
    /// <param name="c2">The divisor.</param>
    /// <returns>
    /// The <see cref="FloatComplex"/> quotient of the <c>c1</c> parameter
    /// divided by the <c>c2</c> parameter.
    /// </returns>
    public static FloatComplex Divide(FloatComplex c1, FloatComplex c2) {
      return c1 / c2;
    }

    /// <summary>
    /// Returns the quotient of a real number and a complex number.
    /// </summary>
    /// <param name="f">The real dividend.</param>
    /// <param name="c">The divisor.</param>
    /// <returns>
    /// A <see cref="FloatComplex"/> number that is the quotient of <c>f</c> and 
    /// <c>c</c>.
    /// </returns>
    public static FloatComplex Divide(float f, FloatComplex c) {
      // Resolves to operator /(float, FloatComplex), which treats f as the complex value (f,0).
      return f / c;
    }

    /// <summary>
    /// Returns the quotient of a complex number and a real number.
    /// </summary>
    /// <param name="c">The complex dividend.</param>
    /// <param name="f">The divisor.</param>
    /// <returns>
    /// A <see cref="FloatComplex"/> number that is the quotient of <c>c</c> and 
    /// <c>f</c>.
    /// </returns>
    public static FloatComplex Divide(FloatComplex c, float f) {
      // Resolves to operator /(FloatComplex, float), so a zero f gives infinite or NaN parts rather
      // than an exception.
      return c / f;
    }



    /// <summary>
    /// Returns the phase angle (in radians) of a complex number.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The phase angle is the counterclockwise angle from the positive
    /// real axis to the point in the complex plane corresponding
    /// to the complex number <c>c</c>.
    /// </para>
    /// <para>
    /// The calculation is performed by 
    /// <see cref="System.Math.Atan2(double,double)"/>
    /// and thus has the range <c>-pi</c> to <c>pi</c> (both
    /// exclusive).
    /// </para>
    /// </remarks>
    /// <param name="c">A complex number.</param>
    /// <returns>The phase angle of complex number <c>c</c>.</returns>
    public static float Arg(FloatComplex c) {
      // Atan2 takes the imaginary part first and the real part second, works in double and is then
      // narrowed. (0,1) gives pi/2, (1,0) gives 0, and (0,0) gives 0.
      return (float) Math.Atan2(c.Imag, c.Real);
    }

    /// <summary>
    /// Return the complex conjugate of the specified complex number.
    /// </summary>
    /// <param name="c">A complex number.</param>
    /// <returns>The complex conjugate of complex number <c>c</c>.</returns>
    public static FloatComplex Conj(FloatComplex c) {
      // Only Imag changes sign, so (3,4) becomes (3,-4).
      return new FloatComplex(c.Real, -c.Imag);
    }

    /// <summary>
    /// Returns the square root of the sum of the squares of the real and
    /// imaginary parts of the specified complex number.
    /// </summary>
    /// <param name="c">A complex number.</param>
    /// <returns>The square root of the sum of the squares of the real and
    /// imaginary parts of complex number <c>c</c>.</returns>
    public static float Norm(FloatComplex c) {
      // The squares are formed in double before the cast back, so a part such as 3e20f, whose
      // float square would overflow, still gives 3e20 instead of infinity. For (3,4) the result is
      // 5.
      return (float) Math.Sqrt( Math.Pow(c.Real,2.0) 
        + Math.Pow(c.Imag,2.0) );
    }

    /// <summary>
    /// Returns a <see cref="FloatComplex"/> number specified by its
    /// polar coordinates.
    /// </summary>
    /// <param name="r">Magnitude of the complex number.</param>
    /// <param name="theta">The phase angle.</param>
    /// <returns>
    /// A <see cref="FloatComplex"/> number corresponding the the point.
    /// in the complex plane whose polar coordinates are <c>(r, theta)</c>.
    /// </returns>
    public static FloatComplex FromPolar(float r, float theta) {
      // r times the cosine and sine of theta are computed in double and then narrowed, so r=2,
      // theta=0 gives (2,0). r is not checked, so a negative r lands on the opposite side of the
      // origin.
      return new FloatComplex((float)(r * Math.Cos(theta)),(float)(r * Math.Sin(theta)));
    }


    /// <summary>
    /// Defines an implicit conversion of a real number to
    /// a complex number.
    /// </summary>
    /// <param name="real">The real number.</param>
    /// <returns>
    /// The <see cref="FloatComplex"/> number equivalent to <c>real</c>.
    /// </returns>
    public static implicit operator FloatComplex( float real ) {
      // Lets a float appear wherever a FloatComplex is expected, with Imag set to 0.
      return new FloatComplex(real);
    }

    /// <summary>
    /// Returns the additive inverse of a specified complex number.
    /// </summary>
    /// <param name="c">A complex number.</param>
    /// <returns>
    /// The result of the <c>c</c> parameter multiplied by negative one
    /// (-1).
    /// </returns>
    public static FloatComplex operator -(FloatComplex c) {
      // Negation is done part by part; a zero part becomes -0.0, which still compares equal to
      // 0.0.
      return new FloatComplex(-c.Real, -c.Imag);
    }

    /// <summary>
    /// Returns the sum of two complex numbers.
    /// </summary>
    /// <param name="left">A complex number.</param>
    /// <param name="right">A complex number.</param>
    /// <returns>
    /// The <see cref="FloatComplex"/> number that is the sum of <c>left</c>
    /// and <c>right</c>.
    /// </returns>
    public static FloatComplex operator +(FloatComplex left, 
      FloatComplex right ) {
      // Adds part by part, so (1,2)+(3,4) gives (4,6).
      return new FloatComplex(left.Real+right.Real,
        left.Imag+right.Imag);
    }

    /// <summary>
    /// Returns the sum of a real and a complex number.
    /// </summary>
    /// <param name="left">A real number.</param>
    /// <param name="right">A complex number.</param>
    /// <returns>
    /// The <see cref="FloatComplex"/> number that is the sum of <c>left</c> 
    /// and <c>right</c>.
    /// </returns>
    public static FloatComplex operator +(float left, FloatComplex right ) {
      // A real number has no imaginary part, so only Real receives left.
      return new FloatComplex(left+right.Real, right.Imag);
    }

    /// <summary>
    /// Returns the sum of a complex and a real number.
    /// </summary>
    /// <param name="left">A complex number.</param>
    /// <param name="right">A real number.</param>
    /// <returns>
    /// The <see cref="FloatComplex"/> number that is the sum of <c>left</c>
    /// and <c>right</c>.
    /// </returns>
    public static FloatComplex operator +(FloatComplex left, float right ) {
      // The operands are swapped so the float-first overload can be reused.
      return right + left;
    }

    /// <summary>
    /// Returns the difference of two complex numbers.
    /// </summary>
    /// <param name="left">A complex number.</param>
    /// <param name="right">A complex number.</param>
    /// <returns>
    /// The <see cref="FloatComplex"/> number that is the difference of <c>left</c>
    /// and <c>right</c>.
    /// </returns>
    public static FloatComplex operator -(FloatComplex left, FloatComplex right ) {
      // Subtracts part by part, so (5,1)-(2,3) gives (3,-2).
      return new FloatComplex(left.Real-right.Real,
        left.Imag-right.Imag);
    }

    /// <summary>
    /// Returns the difference of a real number and a complex number.
    /// </summary>
    /// <param name="left">A real number.</param>
    /// <param name="right">A complex number.</param>
    /// <returns>
    /// The <see cref="FloatComplex"/> number that is the difference of <c>left</c> 
    /// and <c>right</c>.
    /// </returns>
    public static FloatComplex operator -(float left, FloatComplex right ) {
      // The real number contributes nothing to the imaginary part, so Imag is just negated: 5 -
      // (2,3) gives (3,-3).
      return new FloatComplex(left-right.Real, -right.Imag);
    }

    /// <summary>
    /// Returns the difference between a complex and a real number.
    /// </summary>
    /// <param name="left">A complex number.</param>
    /// <param name="right">A real number.</param>
    /// <returns>
    /// The <see cref="FloatComplex"/> number that is the difference of <c>left</c> 
    /// and <c>right</c>.
    /// </returns>
    public static FloatComplex operator -(FloatComplex left, float right ) {
      // Only Real is shifted, so (2,3) - 5 gives (-3,3).
      return new FloatComplex(left.Real-right, left.Imag);
    }

    /// <summary>
    /// Returns the product of two complex numbers.
    /// </summary>
    /// <param name="left">A complex number.</param>
    /// <param name="right">A complex number.</param>
    /// <returns>
    /// The <see cref="FloatComplex"/> number that is the product of <c>left</c>
    /// and <c>right</c>.
    /// </returns>
    public static FloatComplex operator *(FloatComplex left, 
      FloatComplex right ) {
      // Uses (a+bi)(c+di) = (ac-bd) + (ad+bc)i. For (1,2)*(3,4) the real part is 3-8 = -5 and the
      // imaginary part is 4+6 = 10, giving (-5,10).
      float a = left.Real*right.Real - left.Imag*right.Imag;
      float b = left.Real*right.Imag + left.Imag*right.Real;
      return new FloatComplex(a,b);
    }

    /// <summary>
    /// Returns the product of a real and a complex number.
    /// </summary>
    /// <param name="left">A real number.</param>
    /// <param name="right">A complex number.</param>
    /// <returns>
    /// The <see cref="FloatComplex"/> number that is the product of <c>left</c> 
    /// and <c>right</c>.
    /// </returns>
    public static FloatComplex operator *(float left, FloatComplex right ) {
      // Scales both parts by the real factor, so 2*(1,-3) gives (2,-6).
      return new FloatComplex(left*right.Real, left*right.Imag);
    }

    /// <summary>
    /// Returns the product of a complex and a real number.
    /// </summary>
    /// <param name="left">A complex number.</param>
    /// <param name="right">A real number.</param>
    /// <returns>
    /// The <see cref="FloatComplex"/> number that is the product of <c>left</c>
    /// and <c>right</c>.
    /// </returns>
    public static FloatComplex operator *(FloatComplex left, 
      float right ) {
      // The operands are swapped so the float-first overload can be reused.
      return right*left;
    }

    /// <summary>
    /// Returns the quotient of two complex numbers.
    /// </summary>
    /// <param name="left">The complex dividend.</param>
    /// <param name="right">The complex divisor.</param>
    /// <returns>
    /// The <see cref="FloatComplex"/> quotient of the <c>left</c> parameter
    /// divided by the <c>right</c> parameter.
    /// </returns>
    public static FloatComplex operator /(FloatComplex left, 
      FloatComplex right) {
      // The denominator is the squared magnitude of right, formed with Math.Pow in double and
      // narrowed to float. The quotient is left times the conjugate of right, divided by this
      // value. A zero divisor makes denom 0, and float division then gives infinities or NaN
      // rather than an exception.
      float denom = (float)(Math.Pow(right.Real,2.0) + Math.Pow(right.Imag,2.0));
      // For (1,2)/(3,4): denom is 25, re = (1*3 + 2*4)/25 = 0.44, and the next line gives im =
      // (2*3 - 1*4)/25 = 0.08.
      float re = (left.Real*right.Real + left.Imag*right.Imag) / denom;
      float im = (left.Imag*right.Real - left.Real*right.Imag) / denom;
      return new FloatComplex(re,im);
    }

    /// <summary>
    /// Returns the quotient of a real number and a complex number.
    /// </summary>
    /// <param name="left">The real dividend.</param>
    /// <param name="right">The complex divisor.</param>
    /// <returns>
    /// The <see cref="FloatComplex"/> quotient of the <c>left</c> parameter
    /// divided by the <c>right</c> parameter.
    /// </returns>
    public static FloatComplex operator /(float left, FloatComplex right ) {
      // Same formula as complex division with left's imaginary part set to zero. For 1/(0,2),
      // denom is 4, re is 0 and im is -2/4 = -0.5.
      float denom = (float)(Math.Pow(right.Real,2.0) + Math.Pow(right.Imag,2.0));
      float re = left*right.Real / denom;
      float im = (-left*right.Imag) / denom;
      return new FloatComplex(re,im);
    }

    /// <summary>
    /// Returns the quotient of a complex number and a real number.
    /// </summary>
    /// <param name="left">The complex dividend.</param>
    /// <param name="right">The real divisor.</param>
    /// <returns>
    /// The <see cref="FloatComplex"/> quotient of the <c>left</c> parameter
    /// divided by the <c>right</c> parameter.
    /// </returns>
    public static FloatComplex operator /(FloatComplex left, float right ) {
      // Divides each part by right, so (6,4)/2 gives 3 and 2. When right is 0, each part becomes an
      // infinity, or NaN where that part is 0.
      float re = left.Real / right;
      float im = left.Imag / right;
      return new FloatComplex(re,im);
    }

    /// <summary>
    /// Determines whether two <see cref="FloatComplex"/> have the
    /// same value.
    /// </summary>
    /// <param name="left">A complex number.</param>
    /// <param name="right">A complex number.</param>
    /// <returns>
    /// <c>true</c> if <c>left</c> and <c>right</c> are equal.
    /// </returns>
    public static bool operator ==(FloatComplex left, FloatComplex right) {
      // The result comes from Equals with right boxed, so both parts are compared exactly and any
      // NaN part makes == false. NaNEquals treats NaN parts as matching.
      if ( left == null )
        return ( right == null );
      else
        return left.Equals(right);
    }

    /// <summary>
    /// Determines whether two .<see cref="FloatComplex"/> objects do
    /// not have the same value.
    /// </summary>
    /// <param name="left">A complex number.</param>
    /// <param name="right">A complex number.</param>
    /// <returns>
    /// <c>true</c> if <c>left</c> and <c>right</c> are not equal.
    /// </returns>
    public static bool operator !=(FloatComplex left, FloatComplex right) {
      // Defined as the negation of ==, so (NaN,0) != (NaN,0) is true.
      return !(left == right);
    }

  }
}
