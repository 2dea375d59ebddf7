/*
 * Holds a double-precision complex value in two public double fields, with the same set of
 * operators, helpers and string handling as the single-precision type. Float and FloatComplex
 * inputs widen exactly into double parts, and an implicit conversion lets a FloatComplex be used
 * wherever this type is expected. String input from both constructors and both Parse overloads
 * goes into one three-argument InternalParse that fills the parts in place. The named static
 * helpers take float reals, widen them and forward to the double operators, which do all the
 * component arithmetic.
 */
using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A double-precision complex number type.
  /// </summary>
  /// <remarks>
  /// <para>
  /// DoubleComplex is a value type exactly analogous to the built-in .NET double
  /// type. It represents a unit of storage for a double-precision complex
  /// number.
  /// </para>
  /// <para>
  /// Note that although DoubleComplex is a value type, it's still useful to
  /// think of complex numbers as holding reference to their component real
  /// and imaginary parts. This alternative conception is useful when
  /// correctly using indexers that return DoubleComplex values. 
  /// See <see cref="CenterSpace.NMath.Core.DoubleComplex"/> for more discussion.
  /// </para> 
  /// <para>
  /// The writing of DoubleComplex class
  /// is based on the .NET Framework double class.
  /// </para>
  /// </remarks>
  [Serializable]
  public struct DoubleComplex {

    /// <summary>
    /// The real part of the complex number.
    /// </summary>
    public double Real;

    /// <summary>
    /// The imaginary part of the complex number.
    /// </summary>
    public double Imag;


    /// <summary>
    /// Constructs a <see cref="DoubleComplex"/> whose real part is the specified value
    /// and whose imaginary part is <c>0.0</c>.
    /// </summary>
    /// <param name="real">Real part of the complex number.</param>
    public DoubleComplex( double real ) : this(real, 0.0 ) 
    {} 

    /// <summary>
    /// Constructs a <see cref="DoubleComplex"/> whose real part is the specified value
    /// and whose imaginary part is <c>0.0</c>.
    /// </summary>
    /// <param name="real">Real part of the complex number.</param>
    public DoubleComplex( float real ) : this(real, 0.0)
    {} 

    /// <summary>
    /// Constructs a <see cref="DoubleComplex"/> with the specified real and imaginary
    /// values.
    /// </summary>
    /// <param name="real">Real part of the complex number.</param>
    /// <param name="imag">Imaginary part of the complex number.</param>
    public DoubleComplex(double real, double imag) {
      // Every constructor ends here, including the float and FloatComplex ones after widening, and
      // widening loses no precision.
      this.Real = real;
      this.Imag = imag;
    } 

    /// <summary>
    /// Constructs a <see cref="DoubleComplex"/> from a single-precision
    /// complex number.
    /// </summary>
    /// <param name="f">A <see cref="FloatComplex"/> number.</param>
    public DoubleComplex( FloatComplex f ) : this(f.Real, f.Imag)
    {} 

    /// <summary>
    /// Constructs a <see cref="DoubleComplex"/> with the specified real and imaginary
    /// values.
    /// </summary>
    /// <param name="real">Real part of the complex number.</param>
    /// <param name="imag">Imaginary part of the complex number.</param>
    public DoubleComplex(float real, float imag) : this((double)real, (double)imag)
    {} 

    /// <summary>
    /// Constructs a <see cref="DoubleComplex"/> from a string.
    /// </summary>
    /// <remarks>
    /// <para>The formats that can be parsed are of the forms:</para>
    /// <list type="">
    /// <item><description>"(3,4.2)" </description></item>
    /// <item><description>"(3.5, 4e5)" </description></item>
    /// <item><description>"(1e10,       1e11)" </description></item>
    /// </list>
    /// </remarks>
    /// <param name="s">String from which to construct the <see cref="DoubleComplex"/>.</param>
    public DoubleComplex( string s ) : this(0.0, 0.0) {
      // Parsing starts from (0,0), so "(2.5)" leaves Imag at 0 and gives (2.5,0).
      InternalParse(s);
    }

    /// <summary>
    /// Constructs a <see cref="DoubleComplex"/> given a string and a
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
    /// <see cref="DoubleComplex"/>.</param>
    /// <param name="styles">Bitwise combination of enumeration value
    /// that indicates the style elements that can present in <c>s</c>.</param>
    public DoubleComplex( string s, System.Globalization.NumberStyles styles ) : this(0.0, 0.0) {
      // Each part is parsed with the caller's styles; for example NumberStyles.AllowLeadingSign
      // alone rejects "1.5", because it does not allow a decimal point.
      InternalParse(s, styles);
    }


    /// <summary>
    /// Determines whether this instance and another specified object have
    /// the same value.
    /// </summary>
    /// <param name="o">Object to compare.</param>
    /// <returns>
    /// <c>true</c> if the object is a <see cref="DoubleComplex"/> and
    /// equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object o) {
      // A boxed FloatComplex with the same parts still returns false, because GetType differs.
      if ( (o == null) || (o.GetType() != this.GetType()) ) {
        return false;
      }
      else {
        DoubleComplex other = (DoubleComplex)o;
        // This is an exact double comparison, so -0.0 equals 0.0 and a NaN part never matches.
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
    /// or the object is a <see cref="DoubleComplex"/> and
    /// equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool NaNEquals(object o) {
      if ( (o == null) || (o.GetType() != this.GetType()) ) {
        return false;
      }
      else {
        DoubleComplex other = (DoubleComplex)o;
        // A NaN in the same part on both sides counts as a match, so (1,NaN) NaN-equals (1,NaN),
        // while (NaN,1) and (1,NaN) still differ.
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
      // Formats under the invariant culture, which Parse reads back, so parts 0.1 and -2 give
      // "(0.1,-2)" whatever the current culture.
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
      // The format string is applied to each part alone, so "E1" on (1500,0) gives
      // "(1.5E+003,0.0E+000)".
      return string.Format("({0},{1})",
        Real.ToString(formatString, System.Globalization.CultureInfo.InvariantCulture),
        Imag.ToString(formatString, System.Globalization.CultureInfo.InvariantCulture));
    }
 

    /// <summary>
    /// Private method to parse the given string and store the real and
    /// imaginary parts in the calling object.
    /// </summary>
    /// <param name="s">String from which to construct the <see cref="DoubleComplex"/>.</param>
    private void InternalParse(string s) {
      // With the flag false the styles argument is not read, and each part goes through
      // double.Parse's default styles.
      InternalParse(s, System.Globalization.NumberStyles.None, false);
    }

    /// <summary>
    /// Private method to parse the given string and store the real and
    /// imaginary parts in the calling object. (Uses the
    /// given <see cref="System.Globalization.NumberStyles"/> object.)
    /// </summary>
    /// <param name="s">String from which to construct the 
    /// <see cref="DoubleComplex"/>.</param>
    /// <param name="styles">Bitwise combination of enumeration value
    /// that indicates the style elements that can present in <c>s</c>.</param>
    private void InternalParse(string s, System.Globalization.NumberStyles styles) {
      // The true flag makes styles govern every token.
      InternalParse(s, styles, true);
    }

    /// <summary>
    /// Private method to parse the given string and store the real and
    /// imaginary parts in the calling object, with or without using
    /// the given styles object.
    /// </summary>
    /// <param name="s">String from which to construct the 
    /// <see cref="DoubleComplex"/>.</param>
    /// <param name="styles">Bitwise combination of enumeration value
    /// that indicates the style elements that can present in <c>s</c>.</param>
    /// <param name="style"><c>true</c> if using the styles object.</param>
    private void InternalParse(string s, System.Globalization.NumberStyles styles, bool style) {
      // A null string throws NullReferenceException at Trim.
      s = s.Trim();
      string t = s;

      // The split leaves only the numeric text. "(1e10,       1e11)" yields "", "1e10", one empty
      // string for each separator in the run of spaces, "1e11" and a trailing "".
      string [] list = t.Split(' ', '(', ')', ',');
      // There are two slots, one for the real and one for the imaginary part. A third non-empty
      // token indexes past them and throws IndexOutOfRangeException.
      double [] doubles = new double[2];

      int index = 0;
      for (int i=0; i<list.Length; i++) {
        // Trim removes tabs and newlines, which the split does not treat as separators.
        list[i] = list[i].Trim();
        // Empty tokens from adjacent separators are skipped and use no slot. A token that
        // double.Parse rejects, such as "1i", throws FormatException.
        if (list[i].Length < 1) 
          continue;
        else if (style) 
          doubles[index] = double.Parse(list[i], styles, System.Globalization.CultureInfo.InvariantCulture);
        else               
          doubles[index] = double.Parse(list[i], System.Globalization.CultureInfo.InvariantCulture);
        index++;
      }

      // Input with no number at all, such as "( , )", ends here with FormatException.
      if (index < 1) throw new FormatException("Invalid string format for DoubleComplex: "+s);
      Real = doubles[0]; 
      // Imag is set only when a second number was read; otherwise it keeps the 0 set before
      // parsing.
      if (index > 1) Imag = doubles[1];

    }

    /// <summary>
    /// Parses the given string and returns a new <see cref="DoubleComplex"/>.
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
    /// <see cref="DoubleComplex"/>.</param>
    /// <returns>
    /// The new <see cref="DoubleComplex"/>.
    /// </returns>
    public static DoubleComplex Parse(string s) {
      // The parameterless constructor zeroes both parts, and parsing then fills the local copy
      // that is returned.
      DoubleComplex c = new DoubleComplex();
      c.InternalParse(s);
      return c;
    }

    /// <summary>
    /// Parses the given string and returns a new <see cref="DoubleComplex"/>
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
    /// <see cref="DoubleComplex"/>.</param>
    /// <param name="styles">Bitwise combination of enumeration value
    /// that indicates the style elements that can present in <c>s</c>.</param>
    /// <returns>
    /// The new <see cref="DoubleComplex"/>.
    /// </returns>
    public static DoubleComplex Parse(string s, System.Globalization.NumberStyles styles) {
      // Same as Parse(string), except that styles decides what each token may contain.
      DoubleComplex c = new DoubleComplex();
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
    public static DoubleComplex Negate(DoubleComplex c) {
      // Forwards to unary minus, so (0.5,-1) becomes (-0.5,1).
      return -c;
    }

    /// <summary>
    /// Returns the sum of two complex numbers.
    /// </summary>
    /// <param name="c1">A complex number.</param>
    /// <param name="c2">A complex number.</param>
    /// <returns>
    /// A <see cref="DoubleComplex"/> number that is the sum of <c>c1</c> and 
    /// <c>c2</c>.
    /// </returns>
    public static DoubleComplex Add(DoubleComplex c1, DoubleComplex c2) {
      return c1 + c2;
    }

    /// <summary>
    /// Returns the sum of a real and a complex number.
    /// </summary>
    /// <param name="f">A real number.</param>
    /// <param name="c">A complex number.</param>
    /// <returns>
    /// A <see cref="DoubleComplex"/> number that is the sum of <c>f</c> and <c>c</c>.
    /// </returns>
    public static DoubleComplex Add(float f, DoubleComplex c) {
      // The float widens to double, and operator +(double, DoubleComplex) adds it to Real only.
      return f + c;
    }

    /// <summary>
    /// Returns the sum of a complex and a real number.
    /// </summary>
    /// <param name="c">A complex number.</param>
    /// <param name="f">A real number.</param>
    /// <returns>
    /// A <see cref="DoubleComplex"/> number that is the sum of <c>c</c> and <c>f</c>.
    /// </returns>
    public static DoubleComplex Add(DoubleComplex c, float f) {
      // The operands are swapped so the double-first overload can be reused; the sum is the same.
      return f + c;
    }

    /// <summary>
    /// Returns the difference of two complex numbers.
    /// </summary>
    /// <param name="c1">A complex number.</param>
    /// <param name="c2">A complex number.</param>
    /// <returns>
    /// A <see cref="DoubleComplex"/> number that is the difference of <c>c1</c>
    /// and <c>c2</c>.
    /// </returns>
    public static DoubleComplex Subtract(DoubleComplex c1, DoubleComplex c2) {
      return c1 - c2;
    }

    /// <summary>
    /// Returns the difference between a real and a complex number.
    /// </summary>
    /// <param name="f">A real number.</param>
    /// <param name="c">A complex number.</param>
    /// <returns>
    /// A <see cref="DoubleComplex"/> number that is the difference of <c>f</c> and 
    /// <c>c</c>.
    /// </returns>
    public static DoubleComplex Subtract(float f, DoubleComplex c) {
      // The widened f minus c gives Real = f - c.Real and Imag = -c.Imag.
      return f - c;
    }

    /// <summary>
    /// Returns the difference between a complex and a real number.
    /// </summary>
    /// <param name="c">A complex number.</param>
    /// <param name="f">A real number.</param>
    /// <returns>
    /// A <see cref="DoubleComplex"/> number that is the difference of <c>c</c> 
    /// and <c>f</c>.
    /// </returns>
    public static DoubleComplex Subtract(DoubleComplex c, float f) {
      // Uses operator -(DoubleComplex, double), which leaves Imag unchanged.
      return c - f;
    }

    /// <summary>
    /// Returns the product of two complex numbers.
    /// </summary>
    /// <param name="c1">A complex number.</param>
    /// <param name="c2">A complex number.</param>
    /// <returns>
    /// A <see cref="DoubleComplex"/> number that is the product of <c>c1</c> and 
    /// <c>c2</c>.
    /// </returns>
    public static DoubleComplex Multiply(DoubleComplex c1, DoubleComplex c2) {
      return c1 * c2;
    }

    /// <summary>
    /// Returns the product of a real and a complex number.
    /// </summary>
    /// <param name="f">A real number.</param>
    /// <param name="c">A complex number.</param>
    /// <returns>
    /// A <see cref="DoubleComplex"/> number that is the product of <c>f</c> and 
    /// <c>c</c>.
    /// </returns>
    public static DoubleComplex Multiply(float f, DoubleComplex c) {
      // The float widens to double and scales both parts.
      return f * c;
    }

    /// <summary>
    /// Returns the product of a complex and a real number.
    /// </summary>
    /// <param name="c">A complex number.</param>
    /// <param name="f">A real number.</param>
    /// <returns>
    /// A <see cref="DoubleComplex"/> number that is the product of <c>f</c> and 
    /// <c>c</c>.
    /// </returns>
    public static DoubleComplex Multiply(DoubleComplex c, float f) {
      // The operands are swapped so the double-first overload can be reused; scaling commutes.
      return f * c;
    }

    /// <summary>
    /// Returns the quotient of two complex numbers.
    /// </summary>
    /// <param name="c1">The complex dividend.</param>
    /// <param name="c2">The divisor.</param>
    /// <returns>
    /// The <see cref="DoubleComplex"/> quotient of the <c>c1</c> parameter
    /// divided by the <c>c2</c> parameter.
    /// </returns>
    public static DoubleComplex Divide(DoubleComplex c1, DoubleComplex c2) {
      return c1 / c2;
    }

    /// <summary>
    /// Returns the quotient of a real number and a complex number.
    /// </summary>
    /// <param name="f">The real dividend.</param>
    /// <param name="c">The divisor.</param>
    /// <returns>
    /// A <see cref="DoubleComplex"/> number that is the quotient of <c>f</c> and 
    /// <c>c</c>.
    /// </returns>
    public static DoubleComplex Divide(float f, DoubleComplex c) {
      // Resolves to operator /(double, DoubleComplex) after widening f.
      return f / c;
    }

    /// <summary>
    /// Returns the quotient of a complex number and a real number.
    /// </summary>
    /// <param name="c">The complex dividend.</param>
    /// <param name="f">The divisor.</param>
    /// <returns>
    /// A <see cref="DoubleComplex"/> number that is the quotient of <c>c</c> and 
    /// <c>f</c>.
    /// </returns>
    public static DoubleComplex Divide(DoubleComplex c, float f) {
      // Resolves to operator /(DoubleComplex, double), so f = 0 gives infinite or NaN parts.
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
    public static double Arg(DoubleComplex c) {
      // Atan2 takes the imaginary part first, so (-1,-1) gives -3*pi/4 and (0,0) gives 0.
      return Math.Atan2(c.Imag, c.Real);
    }

    /// <summary>
    /// Return the complex conjugate of the specified complex number.
    /// </summary>
    /// <param name="c">A complex number.</param>
    /// <returns>The complex conjugate of complex number <c>c</c>.</returns>
    public static DoubleComplex Conj(DoubleComplex c) {
      // Only Imag changes sign, so (2,-5) becomes (2,5).
      return new DoubleComplex(c.Real, -c.Imag);
    }

    /// <summary>
    /// Returns the square root of the sum of the squares of the real and
    /// imaginary parts of the specified complex number.
    /// </summary>
    /// <param name="c">A complex number.</param>
    /// <returns>The square root of the sum of the squares of the real and
    /// imaginary parts of complex number <c>c</c>.</returns>
    public static double Norm(DoubleComplex c) {
      // The squares are formed directly in double, so (5,12) gives 13, while a part above about
      // 1.3e154 squares to infinity and the norm becomes infinity.
      return Math.Sqrt( c.Real*c.Real + c.Imag*c.Imag );
    }

    /// <summary>
    /// Returns a <see cref="DoubleComplex"/> number specified by its
    /// polar coordinates.
    /// </summary>
    /// <param name="r">Magnitude of the complex number.</param>
    /// <param name="theta">The phase angle.</param>
    /// <returns>
    /// A <see cref="DoubleComplex"/> number corresponding the the point.
    /// in the complex plane whose polar coordinates are <c>(r, theta)</c>.
    /// </returns>
    public static DoubleComplex FromPolar(double r, double theta) {
      // r=1, theta=pi/2 gives about (6.1e-17,1), because the cosine of the double nearest pi/2 is
      // not exactly zero.
      return new DoubleComplex(r * Math.Cos(theta),r * Math.Sin(theta));
    }


    /// <summary>
    /// Defines an implicit conversion of a single-precision complex number
    /// to a double-precision complex number.
    /// </summary>
    /// <param name="f">The <see cref="FloatComplex"/> number.</param>
    /// <returns>
    /// The <see cref="DoubleComplex"/> number equivalent to <c>f</c>.
    /// </returns>
    public static implicit operator DoubleComplex( FloatComplex f ) {
      // Widening each float part to double is exact, so this conversion loses nothing.
      return new DoubleComplex(f.Real, f.Imag);
    }

    /// <summary>
    /// Defines an implicit conversion of a real number to
    /// a complex number.
    /// </summary>
    /// <param name="real">The real number.</param>
    /// <returns>
    /// The <see cref="DoubleComplex"/> number equivalent to <c>real</c>.
    /// </returns>
    public static implicit operator DoubleComplex( double real ) {
      // Any double, and through it any int or float, converts to a complex value with Imag 0.
      return new DoubleComplex(real);
    }

    /// <summary>
    /// Returns the additive inverse of a specified complex number.
    /// </summary>
    /// <param name="c">A complex number.</param>
    /// <returns>
    /// The result of the <c>c</c> parameter multiplied by negative one
    /// (-1).
    /// </returns>
    public static DoubleComplex operator -(DoubleComplex c) {
      // Each part is negated, so a zero part becomes -0.0, which still equals 0.0.
      return new DoubleComplex(-c.Real, -c.Imag);
    }

    /// <summary>
    /// Returns the sum of two complex numbers.
    /// </summary>
    /// <param name="left">A complex number.</param>
    /// <param name="right">A complex number.</param>
    /// <returns>
    /// The <see cref="DoubleComplex"/> number that is the sum of <c>left</c>
    /// and <c>right</c>.
    /// </returns>
    public static DoubleComplex operator +(DoubleComplex left, 
      DoubleComplex right ) {
      // Adds part by part, so (1.5,2)+(0.5,-2) gives (2,0).
      return new DoubleComplex(left.Real+right.Real,
        left.Imag+right.Imag);
    }

    /// <summary>
    /// Returns the sum of a real and a complex number.
    /// </summary>
    /// <param name="left">A real number.</param>
    /// <param name="right">A complex number.</param>
    /// <returns>
    /// The <see cref="DoubleComplex"/> number that is the sum of <c>left</c> 
    /// and <c>right</c>.
    /// </returns>
    public static DoubleComplex operator +(double left, DoubleComplex right ) {
      // Only Real receives the real number.
      return new DoubleComplex(left+right.Real, right.Imag);
    }

    /// <summary>
    /// Returns the sum of a complex and a real number.
    /// </summary>
    /// <param name="left">A complex number.</param>
    /// <param name="right">A real number.</param>
    /// <returns>
    /// The <see cref="DoubleComplex"/> number that is the sum of <c>left</c>
    /// and <c>right</c>.
    /// </returns>
    public static DoubleComplex operator +(DoubleComplex left, double right ) {
      // The operands are swapped so the double-first overload can be reused.
      return right + left;
    }

    /// <summary>
    /// Returns the difference of two complex numbers.
    /// </summary>
    /// <param name="left">A complex number.</param>
    /// <param name="right">A complex number.</param>
    /// <returns>
    /// The <see cref="DoubleComplex"/> number that is the difference of <c>left</c>
    /// and <c>right</c>.
    /// </returns>
    public static DoubleComplex operator -(DoubleComplex left, DoubleComplex right ) {
      // Subtracts part by part, so (4,4)-(1,5) gives (3,-1).
      return new DoubleComplex(left.Real-right.Real,
        left.Imag-right.Imag);
    }

    /// <summary>
    /// Returns the difference of a real number and a complex number.
    /// </summary>
    /// <param name="left">A real number.</param>
    /// <param name="right">A complex number.</param>
    /// <returns>
    /// The <see cref="DoubleComplex"/> number that is the difference of <c>left</c> 
    /// and <c>right</c>.
    /// </returns>
    public static DoubleComplex operator -(double left, DoubleComplex right ) {
      // 3 - (1,4) gives (2,-4), because the real number has no imaginary part to subtract from.
      return new DoubleComplex(left-right.Real, -right.Imag);
    }

    /// <summary>
    /// Returns the difference between a complex and a real number.
    /// </summary>
    /// <param name="left">A complex number.</param>
    /// <param name="right">A real number.</param>
    /// <returns>
    /// The <see cref="DoubleComplex"/> number that is the difference of <c>left</c> 
    /// and <c>right</c>.
    /// </returns>
    public static DoubleComplex operator -(DoubleComplex left, double right ) {
      // (1,4) - 3 gives (-2,4).
      return new DoubleComplex(left.Real-right, left.Imag);
    }

    /// <summary>
    /// Returns the product of two complex numbers.
    /// </summary>
    /// <param name="left">A complex number.</param>
    /// <param name="right">A complex number.</param>
    /// <returns>
    /// The <see cref="DoubleComplex"/> number that is the product of <c>left</c>
    /// and <c>right</c>.
    /// </returns>
    public static DoubleComplex operator *(DoubleComplex left, 
      DoubleComplex right ) {
      // Real part ac - bd: for (2,3)*(4,-1) this is 8 - (-3) = 11.
      double a = left.Real*right.Real - left.Imag*right.Imag;
      // Imaginary part ad + bc: 2*(-1) + 3*4 = 10, so the product is (11,10).
      double b = left.Real*right.Imag + left.Imag*right.Real;
      return new DoubleComplex(a,b);
    }

    /// <summary>
    /// Returns the product of a real and a complex number.
    /// </summary>
    /// <param name="left">A real number.</param>
    /// <param name="right">A complex number.</param>
    /// <returns>
    /// The <see cref="DoubleComplex"/> number that is the product of <c>left</c> 
    /// and <c>right</c>.
    /// </returns>
    public static DoubleComplex operator *(double left, DoubleComplex right ) {
      // Scales both parts, so -1 times (a,b) gives (-a,-b), the same as unary minus.
      return new DoubleComplex(left*right.Real, left*right.Imag);
    }

    /// <summary>
    /// Returns the product of a complex and a real number.
    /// </summary>
    /// <param name="left">A complex number.</param>
    /// <param name="right">A real number.</param>
    /// <returns>
    /// The <see cref="DoubleComplex"/> number that is the product of <c>left</c>
    /// and <c>right</c>.
    /// </returns>
    public static DoubleComplex operator *(DoubleComplex left, 
      double right ) {
      // The operands are swapped so the double-first overload can be reused.
      return right*left;
    }

    /// <summary>
    /// Returns the quotient of two complex numbers.
    /// </summary>
    /// <param name="left">The complex dividend.</param>
    /// <param name="right">The complex divisor.</param>
    /// <returns>
    /// The <see cref="DoubleComplex"/> quotient of the <c>left</c> parameter
    /// divided by the <c>right</c> parameter.
    /// </returns>
    public static DoubleComplex operator /(DoubleComplex left, 
      DoubleComplex right) {
      // The denominator is the squared magnitude of right, and the result is left times the
      // conjugate of right divided by it. A zero divisor gives a zero denominator, and the parts
      // become infinities or NaN, since double division does not throw.
      double denom = Math.Pow(right.Real,2.0) + Math.Pow(right.Imag,2.0);
      // For (11,10)/(4,-1): denom is 17, and re = (11*4 + 10*(-1))/17 = 34/17 = 2.
      double re = (left.Real*right.Real + left.Imag*right.Imag) / denom;
      // im = (10*4 - 11*(-1))/17 = 51/17 = 3, which recovers (2,3) from the product example above.
      double im = (left.Imag*right.Real - left.Real*right.Imag) / denom;
      return new DoubleComplex(re,im);
    }

    /// <summary>
    /// Returns the quotient of a real number and a complex number.
    /// </summary>
    /// <param name="left">The real dividend.</param>
    /// <param name="right">The complex divisor.</param>
    /// <returns>
    /// The <see cref="DoubleComplex"/> quotient of the <c>left</c> parameter
    /// divided by the <c>right</c> parameter.
    /// </returns>
    public static DoubleComplex operator /(double left, DoubleComplex right ) {
      // Complex division with left's imaginary part set to zero: 2/(1,1) has denom 2, re 1 and im
      // -1.
      double denom = Math.Pow(right.Real,2.0) + Math.Pow(right.Imag,2.0);
      double re = left*right.Real / denom;
      double im = (-left*right.Imag) / denom;
      return new DoubleComplex(re,im);
    }

    /// <summary>
    /// Returns the quotient of a complex number and a real number.
    /// </summary>
    /// <param name="left">The complex dividend.</param>
    /// <param name="right">The real divisor.</param>
    /// <returns>
    /// The <see cref="DoubleComplex"/> quotient of the <c>left</c> parameter
    /// divided by the <c>right</c> parameter.
    /// </returns>
    public static DoubleComplex operator /(DoubleComplex left, double right ) {
      // Divides each part by right, so (3,-9)/3 gives 1 and -3. right = 0 makes each part an
      // infinity, or NaN where that part is 0.
      double re = left.Real / right;
      double im = left.Imag / right;
      return new DoubleComplex(re,im);
    }

    /// <summary>
    /// Determines whether two <see cref="DoubleComplex"/> have the
    /// same value.
    /// </summary>
    /// <param name="left">A complex number.</param>
    /// <param name="right">A complex number.</param>
    /// <returns>
    /// <c>true</c> if <c>left</c> and <c>right</c> are equal.
    /// </returns>
    public static bool operator ==(DoubleComplex left, DoubleComplex right) {
      // The result comes from Equals with right boxed, so the parts compare exactly and any NaN
      // part makes == false.
      if ( left == null )
        return ( right == null );
      else
        return left.Equals(right);
    }

    /// <summary>
    /// Determines whether two .<see cref="DoubleComplex"/> objects do
    /// not have the same value.
    /// </summary>
    /// <param name="left">A complex number.</param>
    /// <param name="right">A complex number.</param>
    /// <returns>
    /// <c>true</c> if <c>left</c> and <c>right</c> are not equal.
    /// </returns>
    public static bool operator !=(DoubleComplex left, DoubleComplex right) {
      // Defined as the negation of ==, so a value with a NaN part is != even to itself.
      return !(left == right);
    }

  }
}
