/*
 * Stores single-precision complex values as a strided view: a data block, a stride giving the
 * physical step between logical elements, and a length. Element access multiplies the logical
 * position by the stride, so slices, reversals and shallow copies can be built over the same Data
 * array. Clone, DeepenThisCopy and a growing Resize instead produce a contiguous block with stride
 * 1. Arithmetic either allocates a result vector or, in the three-argument static forms, writes
 * into a caller-supplied vector after checking that all lengths match, with most loops handed to
 * DotNetBlas routines that take each block together with its stride. Text input is parsed from a
 * bracketed list, text output uses the same bracketed form, and serialization stores only the
 * logical elements as a dense array.
 */
using System;
using System.Data;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Text;

using CenterSpace.NMath.Kernel;

namespace CenterSpace.NMath.Core
{
  /// <summary>Single-precision complex <c>Vector</c></summary>
  [Serializable]
  public class FloatComplexVector : IEnumerable, ICloneable, ISerializable
  {
    /// <summary>
    /// Static constructor: creates a LicenseChecker once, before the first instance is built or any
    /// static member of this type is used.
    /// </summary>
    static FloatComplexVector()
    {
      new LicenseChecker();
    }

    /// <summary>
    /// Element i of this vector lives at block index i*stride_; ShallowCopy copies this reference,
    /// so the two vectors then read and write the same block.
    /// </summary>
    private FloatComplexDataBlock block_;
    /// <summary>
    /// Physical step between consecutive logical elements in block_. It is 1 for a vector that owns
    /// a contiguous block, and a slice multiplies it by the slice stride, so it can be larger than
    /// 1 or negative.
    /// </summary>
    private int stride_ = 1;
    private int current_ = -1;
    /// <summary>
    /// Logical length. Every bounds check and loop uses it rather than the block's capacity, which
    /// stays larger after Resize shrinks the vector.
    /// </summary>
    private int numElements_ = 0;

    // For the serialization code
    private const string DataName = "Data";

    #region Constructors

    /// <summary>
    /// Leaves every field at its initializer; ShallowCopy uses it and then assigns every field
    /// itself.
    /// </summary>
    private FloatComplexVector()
    {}
    /// <summary>
    /// Constructs a FloatComplexVector from a string.
    /// </summary>
    /// <param name="s">A string containing a space separated list of floating point values delineated
    /// by square brackets and single quotes. For example, a vector of length
    /// 2 might be created as follows:
    /// <code>FloatComplexVector v = new FloatComplexVector( "[ (1.0,2.0) (3.0,4.0) ]" );</code>
    /// </param>
    public FloatComplexVector(string s)
      => InternalParse(s);
    /// <summary>
    /// Constructs a FloatComplexVector from a string given a number format.
    /// </summary>
    /// <param name="s">A string containing a space separated list of floating point values delineated
    /// by square brackets and single quotes. For example, a vector of length
    /// 2 might be created as follows:
    /// <code>FloatComplexVector v = new FloatComplexVector( "[ (1.0,2.0) (3.0,4.0) ]",
    ///       NumberStyles.Float | NumberStyles.AllowThousands );</code>
    /// </param>
    /// <param name="styles">A value representing the given number format.</param>
    public FloatComplexVector(string s, NumberStyles styles)
      => InternalParse(s, styles);
    /// <summary>
    /// Constructs a FloatComplexVector from a TextReader stream.
    /// </summary>
    /// <param name="reader">A TextReader that contains a space separated 
    /// list of floating point values delineated
    /// by square brackets. For example, a text stream 
    /// containing a vector of length 2 might look like:
    /// <code> [ (1.0,2.0) (3.0,4.0) ]</code>
    /// </param>
    public FloatComplexVector(TextReader reader)
      => InternalParse(reader);
    /// <summary>
    /// Constructs a FloatComplexVector from a TextReader stream given a number format.
    /// </summary>
    /// <param name="reader">A TextReader that contains a space separated 
    /// list of floating point values delineated
    /// by square brackets. For example, a text stream 
    /// containing a vector of length 2 might look like:
    /// <code> [ (1.0,2.0) (3.0,4.0) ]</code>
    /// </param>
    /// <param name="styles">A value representing the given number format.</param>
    public FloatComplexVector(TextReader reader, NumberStyles styles)
      => InternalParse(reader, styles);

    /// <summary>
    /// Wraps an existing block as given: length elements at block indices 0, stride, 2*stride and
    /// so on. The slice getter and the FloatVector conversion build vectors this way.
    /// </summary>
    internal FloatComplexVector(FloatComplexDataBlock block, int length, int stride)
    {
      block_ = block;
      stride_ = stride;
      numElements_ = length;
      current_ = -stride;
    }

    /// <summary>Constructor. Instantiates a vector of length <c>n</c> with every element zero.</summary>
    public FloatComplexVector( int n )
    {
      block_ = new FloatComplexDataBlock( n );
      numElements_ = n;
    }

    /// <summary>Constructor. Instantiates a vector of length <c>n</c> with every element set to <c>value</c>.</summary>
    public FloatComplexVector( int n, FloatComplex value ) : this( n )
    {
      for ( int i = 0; i < n; i++ ) block_[i] = value;
    }

    /// <summary>Constructor. Pairs element i of <c>reals</c> with element i of <c>imags</c>.</summary>
    public FloatComplexVector( FloatVector reals, FloatVector imags ) : this( reals.Length )
    {
      for ( int i = 0; i < numElements_; i++ ) block_[i] = new FloatComplex( reals[i], imags[i] );
    }

    /// <summary>
    /// Constructs a FloatComplexVector from a System.Data.DataTable
    /// </summary>
    /// <param name="reals">The <c>DataTable</c>
    /// constaining the vector data for the real part of the vector.
    /// </param>
    /// <param name="imags">The <c>DataTable</c>
    /// constaining the vector data for the imaginary part of the vector.
    /// </param>
    public FloatComplexVector(DataTable reals, DataTable imags)
      : this(new FloatVector(reals), new FloatVector(imags))
    {}
    /// <summary>
    /// Same as the DataTable form: each source is read into a FloatVector and the pair is passed on
    /// to the constructor taking two FloatVectors.
    /// </summary>
    public FloatComplexVector(DataView reals, DataView imags)
      : this(new FloatVector(reals), new FloatVector(imags))
    {}
    /// <summary>
    /// Row collections are converted the same way, one FloatVector per part.
    /// </summary>
    public FloatComplexVector(DataRowCollection reals, DataRowCollection imags)
      : this(new FloatVector(reals), new FloatVector(imags))
    {}
    /// <summary>
    /// Row arrays are converted the same way, one FloatVector per part.
    /// </summary>
    public FloatComplexVector(DataRow[] reals, DataRow[] imags)
      : this(new FloatVector(reals), new FloatVector(imags))
    {}
    #endregion // Constructors

    #region Properties

    /// <summary>
    /// The stride, or physical distance between successive vector elements in the data block.
    /// </summary>
    public int Stride { get { return stride_; } }

    /// <summary>
    /// The vector length.
    /// </summary>
    public int Length { get { return numElements_; } }

    /// <summary>
    /// The data block that stores the vector element data. 
    /// </summary>
    /// <remarks>
    /// The data block is a reference to the internal array
    /// used to store the vector data. It is exposed for higher performance
    /// algorithm development and interoperability. 
    /// </remarks>
    public FloatComplexDataBlock DataBlock { get { return block_; } }
    #endregion // Properties

    #region Indexers

    /// <summary>
    /// Subvector operator.
    /// </summary>
    public FloatComplexVector this[Slice slice]
    {
      // Builds a new block over block_.Data whose offset is the physical position of element
      // start, with a stride equal to this stride times the slice stride. Example: with this
      // stride 2, a slice with start 1, stride 3 and length 2 gives offset Offset+2 and stride 6,
      // which reaches this[1] and then this[4].
      get
      {
        int start = slice.Begin( numElements_ );
        int len = slice.Length( numElements_ );
        CheckSlice( start, len, slice.Stride );

        FloatComplexDataBlock b = new FloatComplexDataBlock( block_.Data,
                    block_.Offset + (start * stride_) );

        return new FloatComplexVector( b, len,
                    stride_* slice.Stride );
      }
      // Copies value into positions start, start+stride and so on through the int indexer, reading
      // value[0] to value[len-1]. value must therefore have at least len elements.
      set
      {
        // Start and length are resolved against this vector's length in the same way as in the
        // getter.
        int start = slice.Begin( numElements_ );
        int len = slice.Length( numElements_ );
        int end = start + slice.Stride*(len-1);
        if (end >= numElements_)
        {
          string message = String.Format(
            "Slice({0},{1},{2}) is out of bounds.", start, len, slice.Stride);
          throw new IndexOutOfRangeException(message);
        }

        for (int i=0; i<len; i++)
        {
          this[start] = value[i];
          start += slice.Stride;
        }
      }
    }

    /// <summary>
    /// Returns the value of a vector element at a given position (0-based).
    /// </summary>
    /// <param name="position">The 0-based position.</param>
    public FloatComplex this[int position]
    {
      // Reads block_ at position*stride_. Example: with stride 3, position 2 reads block index 6.
      get
      {
        if ( position<0 || position>=numElements_ )
        {
          string message = String.Format(
            "index {0} is out of bounds.", position );
          throw new IndexOutOfRangeException( message );
        }

        return block_[ position*stride_ ];
      }
      // Writes through the same position*stride_ mapping, so on a slice or shallow copy the new
      // value is seen by every vector that holds the same block_.
      set
      { 
        if ( position<0 || position>=numElements_ )
        {
          string message = String.Format(
            "index {0} is out of bounds.", position );
          throw new IndexOutOfRangeException( message );
        }

        block_[ position*stride_ ] = value;
      }
    }

    #endregion // Indexers

    #region Methods

    /// <summary>
    /// Appends an element to the end of this vector.  Can be used with FormatterServices.
    /// </summary>
    /// <param name="x">The value to append to this vector.</param>
    /// <returns>A reference to this <c>FloatComplexVector</c>.</returns>
    /// <seealso cref="Clone"/>        
    public FloatComplexVector Append( FloatComplex x )
    {
      // Resize always grows here, which reallocates a contiguous block with stride 1. After
      // appending, this vector no longer shares storage with views or shallow copies taken
      // earlier.
      Resize( Length+1 );
      this[ Length-1 ] = x;
      return this;
    }

    /// <summary>
    /// Appends the specified vector to the end of this vector.  Can be used with FormatterServices.
    /// </summary>
    /// <param name="v">The <c>FloatComplexVector</c> that should be appended to this vector.</param>
    /// <returns>A reference to this <c>FloatComplexVector</c>.</returns>
    /// <seealso cref="Clone"/>
    public FloatComplexVector Append( FloatComplexVector v )
    {
      // The old length is kept because it is where the appended data starts after Resize. Example:
      // length 3 plus a v of length 2 resizes to 5, and the slice from 3 to End receives v[0] and
      // v[1].
      int len = Length;
      Resize( len + v.Length );

      this[new Range(len, Position.End)] = v;
      return this;
    }

    /// <summary>
    /// Returns a <c>IEnumerator</c> for the <c>FloatComplexVector</c>.
    /// </summary>
    public IEnumerator GetEnumerator()
      => GetFloatComplexEnumerator();
    /// <summary>
    /// Returns a <c>IFloatComplexEnumerator</c> for the <c>FloatComplexVector</c>.
    /// </summary>
    public IFloatComplexEnumerator GetFloatComplexEnumerator()
      => new FloatComplexVectorEnumerator( this );

    /// <summary>
    /// Returns a shallow copy of the <c>FloatComplexVector</c>.
    /// </summary>
    public FloatComplexVector ShallowCopy()
    {
      // Copies every field, including the block_ reference. Both vectors therefore read and write
      // the same storage until one of them calls DeepenThisCopy or grows through Resize or Append.
      FloatComplexVector newVector = new FloatComplexVector();

      newVector.block_ = block_;
      newVector.stride_ = stride_;
      newVector.current_ = current_;
      newVector.numElements_ = numElements_;
      return newVector;
    }

    /// <summary>
    /// Returns a deep copy of the <c>FloatComplexVector</c>.
    /// </summary>
    public object Clone()
    {
      // Allocates a vector of the same length and copies the logical elements with
      // DotNetBlas.copy. It reads this block at stride_ and writes into the new vector's block at
      // that vector's own stride.
      FloatComplexVector newVector = new FloatComplexVector( numElements_ );

      DotNetBlas.copy( numElements_, block_, stride_, newVector.block_, newVector.stride_ );

      return newVector;
    }

    /// <summary>
    /// Deepen a shallow copy vector.
    /// </summary>
    public void DeepenThisCopy()
    {
      // Replaces block_ with a new contiguous block that holds only the numElements_ logical
      // elements, and resets the stride to 1. Example: a length-3 slice with stride 4 gets a
      // 3-element block. Vectors that shared the old block keep it and stop seeing this vector's
      // writes.
      FloatComplexDataBlock newBlock = new FloatComplexDataBlock( numElements_ );
      DotNetBlas.copy( numElements_, block_, stride_, newBlock, 1 );
      block_ = newBlock;
      stride_ = 1;
    }

    /// <summary>
    /// Returns a hashcode for this <c>FloatComplexVector</c>.
    /// </summary>
    /// <returns>A 32-bit signed integer hash code.</returns>
    public override int GetHashCode()
    {
      // XOR of the element hashes, seeded with 1. An empty vector hashes to 1, element order does
      // not change the result, and a pair of equal elements cancels, so [a, a] also hashes to 1.
      int retval = 1;
      for (int i=0; i<Length; ++i)
        retval ^= this[i].GetHashCode();
      return retval;
    }


    /// <summary>
    /// Converts the numeric values of this vector to their equivalent string representations.
    /// </summary>
    /// <remarks>
    /// This method calls the <c>FloatComplex.ToString()</c>
    /// method and uses its default settings.
    /// </remarks>
    /// <returns>A string representation of the values of the elements of this vector.</returns>
    public override string ToString()
      => FormatVector( false, null );

    /// <summary>
    /// Converts the numeric values of this vector to their equivalent string representations, using the specified format.
    /// </summary>
    /// <param name="formatString">A format string.</param>
    /// <returns>A string representation of the values of the elements of this vector, as specified by <c>formatString</c>.</returns>
    public string ToString( string formatString )
      => FormatVector( true, formatString );

    private string FormatVector( bool useFormatString, string formatString )
    {
      // Emits "[", then a space and the text of each element, then a closing " ]". An empty vector
      // gives "[]" because the trailing space is added only when something follows the opening
      // bracket. Elements are read at i*stride_, so a slice prints only its own elements.
      StringBuilder sb = new StringBuilder();
      sb.Append('[');
        
      for (int i = 0; i < numElements_; i++)
      {
        sb.Append(' ');

        FloatComplex t = block_[i*stride_];
        if (useFormatString)
          sb.Append(t.ToString(formatString));
        else
          sb.Append(t.ToString());
      }

      if (sb.Length > 1)
        sb.Append(' ');

      sb.Append(']');
      return sb.ToString();		
    }


    /// <summary>
    /// Converts this numeric values of this vector to their equivalent string representations, and
    /// writes them to a text stream.
    /// </summary>
    /// <remarks>
    /// This method produces the same text output as the
    /// ToString() method.
    /// </remarks>
    /// <param name="writer">The textstream where the string representation
    /// of the values of the elements of this vector should be written.
    /// </param>
    public void Write(TextWriter writer)
    {
      // Goes through ToString, so the writer receives exactly the bracketed text with no newline
      // added.
      writer.Write(ToString()); 
    }

    /// <summary>
    /// Converts this numeric values of this vector to their equivalent string representations, and
    /// writes them to a text stream using a specified format.
    /// </summary>
    /// <remarks>
    /// This method produces the same text output as the ToString(string)
    /// method.
    /// </remarks>
    /// <param name="writer">The textstream where the string representation
    /// of the values of the elements of this vector should be written.
    /// </param>
    /// <param name="formatString">A format string.</param>
    public void Write( TextWriter writer, string formatString )
    {
      // The same format string is applied to every element.
      writer.Write( ToString(formatString) ); 
    }

    /// <summary>
    /// Sets the values in a vector slice to <c>d</c>.
    /// </summary>
    /// <param name="slice">The slice of the vector whose values should be set
    /// to the value <c>d</c>.
    /// </param>
    /// <param name="d">The value
    /// to set the vector values to.
    /// </param>
    public void Set( Slice slice, FloatComplex d )
    {
      // CheckSlice validates the whole slice before anything is written, so an out-of-range slice
      // throws without changing any element. Each targeted position is then set through the int
      // indexer, stepping by slice.Stride.
      int start = slice.Begin( numElements_ );
      int len = slice.Length( numElements_ );
      CheckSlice( start, len, slice.Stride );

      for (int i=0; i<len; i++)
      {
        this[start] = d;
        start += slice.Stride;
      }
    }

    /// <summary>
    /// Returns a vector that is the result of applying a function to each
    /// element of the vector.
    /// </summary>
    public FloatComplexVector Apply(
      NMathFunctions.FloatComplexUnaryFunction function )
    {
      // Results go into a new vector of the same length and this vector is left unchanged.
      // function is called once per element, in order from 0 to Length-1.
      FloatComplexVector newVector = new FloatComplexVector( numElements_ );

      for (int i=0; i<numElements_; i++)
        newVector[i] = function( this[i] );

      return newVector;
    }

    public FloatVector Apply(
      NMathFunctions.FloatComplexUnaryFunction2 function )
    {
      // Same pattern, but the function maps each complex element to a float, so the result is a
      // FloatVector of equal length.
      FloatVector result = new FloatVector( numElements_ );

      for (int i=0; i<numElements_; i++)
        result[i] = function( this[i] );

      return result;
    }

    /// <summary>
    /// Returns a vector that is the result of applying a function to each
    /// element of the vector and a second floating point argument.
    /// </summary>
    public FloatComplexVector Apply( NMathFunctions.FloatComplexBinaryFunction function,
      FloatComplex x )
    {
      // x is passed as the second argument of every call; this vector is unchanged.
      FloatComplexVector newVector = new FloatComplexVector( numElements_ );

      for (int i=0; i<numElements_; i++)
        newVector[i] = function( this[i], x );

      return newVector;
    }

    public FloatComplexVector Apply( NMathFunctions.FloatComplexIntFunction function,
      int x )
    {
      // Like the complex-argument form, with the int x passed unchanged to every call.
      FloatComplexVector newVector = new FloatComplexVector( numElements_ );

      for (int i=0; i<numElements_; i++)
        newVector[i] = function( this[i], x );

      return newVector;
    }

    /// <summary>
    /// Returns a vector that is the result of applying a binary function
    /// to each element of the vectors.
    /// </summary>
    public FloatComplexVector Apply( NMathFunctions.FloatComplexBinaryFunction function,
      FloatComplexVector v )
    {
      // The lengths must match, and a mismatch throws MismatchedSizeException before function is
      // called. Elements are paired by logical position, so operands with different strides still
      // line up.
      if (numElements_ != v.numElements_)
          throw new MismatchedSizeException(
            "Apply binary function", numElements_, v.numElements_ );

      FloatComplexVector newVector = new FloatComplexVector( numElements_ );
      for (int i=0; i<numElements_; i++)
          newVector[i] = function( this[i], v[i] );

      return newVector;
    }

    /// <summary>
    /// Transforms a vector using a function.  This is an in place algorithm.
    /// </summary>
    public FloatComplexVector Transform( NMathFunctions.FloatComplexFunction function )
    {
      // Overwrites each element with a fresh call to the parameterless function, in order from 0
      // to Length-1, and never reads the old values. Returns this so calls can be chained.
      for (int i=0; i<numElements_; i++)
        this[i] = function();
      return this;
    }

    /// <summary>
    /// Transforms a vector using a function.  This is an in place algorithm.
    /// </summary>
    public FloatComplexVector Transform( NMathFunctions.FloatComplexUnaryFunction function )
    {
      FloatComplex d;

      // Each element is read, passed to function and written back through the indexer, so on a
      // slice the change lands in the shared block.
      for (int i=0; i<numElements_; i++)
      {
        d = this[i];
        this[i] = function( d );
      }
      return this;
    }

    /// <summary>
    /// Transforms a vector using a function and a floating point argument.
    /// This is an in place algorithm.
    /// </summary>
    public FloatComplexVector Transform( NMathFunctions.FloatComplexBinaryFunction function,
      FloatComplex x )
    {
      FloatComplex d;

      // Like the unary form, with x as the second argument of every call.
      for (int i=0; i<numElements_; i++)
      {
        d = this[i];
        this[i] = function( d, x );
      }
      return this;
    }

    public FloatComplexVector Transform( NMathFunctions.FloatComplexIntFunction function,
      int x )
    {
      FloatComplex d;

      // Like the unary form, with the int x as the second argument of every call.
      for (int i=0; i<numElements_; i++)
      {
        d = this[i];
        this[i] = function( d, x );
      }
      return this;
    }

    /// <summary>
    /// Transforms a vector using a binary function.  This is an in place
    /// algorithm.  The vectors themselves are used as the function's
    /// arguments.
    /// </summary>
    public FloatComplexVector Transform(
      NMathFunctions.FloatComplexBinaryFunction function, FloatComplexVector v )
    {
      // The lengths must match, and a mismatch throws before any element is changed.
      if (numElements_ !=v.numElements_)
          throw new MismatchedSizeException(
            "Apply binary function", numElements_, v.numElements_ );

      FloatComplex d;

      for (int i=0; i<numElements_; i++)
      {
        d = this[i];
        this[i] = function( d, v[i] );
      }
      return this;
    }

    /// <overloads>
    /// <summary>
    /// A function to test two vectors for equality.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Tests for equality of two vectors. To be equal, two vectors
    /// must have the same number of elements, and corresponding elements
    /// must be equal.
    /// </summary>
    public override bool Equals( object o )
    {
      // Requires the exact runtime type, so an instance of a derived type never equals a plain
      // FloatComplexVector. The lengths must match, and elements are then compared pairwise by
      // logical position with FloatComplex !=, regardless of stride or storage layout.
      if (o==null || o.GetType()!= this.GetType())
        return false;
      FloatComplexVector v = (FloatComplexVector)o;
      if (v.numElements_ != numElements_)
        return false;

      for (int i=0; i<numElements_; i++)
        if (this[i] != v[i])
            return false;

      return true;
    }

    public bool NaNEquals( object o )
    {
      // Makes the same checks as Equals, but compares each pair with FloatComplex.NaNEquals
      // instead of the != operator.
      if (o==null || o.GetType()!= this.GetType())
        return false;
      FloatComplexVector v = (FloatComplexVector)o;
      if (v.numElements_ != numElements_)
        return false;

      for (int i=0; i<numElements_; i++)
        if (!this[i].NaNEquals(v[i]))
            return false;

      return true;
    }
/// <summary>
/// Resizes a vector without necessarily saving the contents of the vector.
/// This method may avoid copying the vector contents if the resize will decrease
/// vector size.
/// </summary>
    public void Resize( int elements )
    {
      if (elements <= numElements_)
      {
        numElements_ = elements;
        return;
      }

      FloatComplexDataBlock newBlock = new FloatComplexDataBlock( elements );
      DotNetBlas.copy( numElements_, block_, stride_, newBlock, 1 );
      block_ = newBlock;
      numElements_ = elements;
      stride_ = 1;
    }
    #endregion // Methods

    #region ISerializable interface

    /// <summary>
    /// Method for supporting ISerializable interface.
    /// </summary>
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      // Serializes only the logical elements, gathered through the indexer into a dense array
      // stored under the name in DataName. The stride, the block offset and any sharing with other
      // vectors are not recorded.
      FloatComplex[] data = new FloatComplex[numElements_];
      for (int i=0; i<numElements_; ++i)
        data[i] = this[i];
      si.AddValue(DataName, data, data.GetType());
    }

    #endregion // ISerializable interface
    #region Parsing

    /// <summary>
    /// With no NumberStyles given, styles is 0 and the flag is false.
    /// </summary>
    private void InternalParse( TextReader reader )
      => InternalParse( reader, 0, false );
    private void InternalParse( TextReader reader, NumberStyles styles )
      => InternalParse( reader, styles, true );

    /// <summary>
    /// Skips leading whitespace and requires '[' as the first other character, otherwise throwing
    /// NMathFormatException. Every character up to the first ']' is then collected and the inner
    /// text goes to the string parser with the same styles and flag. Reading stops at ']' or at end
    /// of stream, so text after the bracket stays in the reader, and a missing ']' does not throw
    /// here.
    /// </summary>
    private void InternalParse( TextReader reader, NumberStyles styles, bool style )
    {
      StringBuilder sb = new StringBuilder();
      int x = reader.Read(); // eat up any whitespace
      while (x > -1 && Char.IsWhiteSpace((char)x))
        x = reader.Read();
      if (x < 0 || (char)x != '[')
        throw new NMathFormatException("Badly formatted stream");
      x = reader.Read();
      while (x > -1 && ((char)x != ']'))
      {
        sb.Append((char)x);
        x = reader.Read();
      }
      InternalParse( sb.ToString(), styles, style );
    }

    /// <summary>
    /// Same flag convention as the reader overloads: false means no NumberStyles was supplied.
    /// </summary>
    private void InternalParse( string s )
      => InternalParse( s, 0, false );
    private void InternalParse( string s, NumberStyles styles )
      => InternalParse( s, styles, true );

    /// <summary>
    /// Parses the elements, separated by white space; brackets are skipped, so both a whole "[ ... ]"
    /// string and the inner text from the reader parser are accepted.
    /// </summary>
    private void InternalParse( string s, NumberStyles styles, bool style )
    {
      // Each element ends with its closing parenthesis.
      System.Collections.Generic.List<FloatComplex> list = new System.Collections.Generic.List<FloatComplex>();
      foreach ( string token in s.Split( ')', '[', ']' ) )
        if ( token.Trim().Length > 0 )
          list.Add( style ? FloatComplex.Parse( token, styles ) : FloatComplex.Parse( token ) );
      block_ = new FloatComplexDataBlock( list.ToArray(), 0 );
      numElements_ = list.Count;
      stride_ = 1;
    }

    #endregion // Parsing

    #region Exports

    /// <summary>
    /// Takes the real parts through NMathFunctions.Real, which gives a FloatVector, and converts
    /// that to a DataTable; the overload with a name passes the table name along.
    /// </summary>
    public DataTable ToRealDataTable() => NMathFunctions.Real( this ).ToDataTable();
    public DataTable ToRealDataTable( string name) => NMathFunctions.Real( this ).ToDataTable( name );

    /// <summary>
    /// Same as the real-part export, using the imaginary parts from NMathFunctions.Imag.
    /// </summary>
    public DataTable ToImagDataTable() => NMathFunctions.Imag( this ).ToDataTable();
    public DataTable ToImagDataTable( string name ) => NMathFunctions.Imag( this ).ToDataTable( name );

    /// <summary>
    /// end is the logical index of the last element the slice touches; start 1, length 3 and stride
    /// 2 give end 5. Throws IndexOutOfRangeException naming the slice when start or end is not below
    /// the length.
    /// </summary>
    private void CheckSlice( int start, int len, int stride )
    {
      int end = start + stride*(len - 1);
      if (start >= numElements_ || end >= numElements_)
      {
        string message = String.Format(
          "Slice({0},{1},{2}) is out of bounds.", start, len, stride);
        throw new IndexOutOfRangeException(message);
      }
    }

    /// <summary>
    /// Returns a dense copy in logical order that does not refer to block_; an empty vector gives
    /// an empty array.
    /// </summary>
    public FloatComplex[] ToArray()
    {
      FloatComplex[] result = new FloatComplex[numElements_];
      for (int i = 0; i < result.Length; i++)
        result[i] = this[i];
      return result;
    }

    /// <summary>
    /// Runs from the last element to the first with a slice stride of -1. The result comes from the
    /// slice getter, so it is built over the same Data array rather than copied.
    /// </summary>
    public FloatComplexVector Reverse()
      => this[new Range( Position.End, Position.Start, -1 )];

    #endregion // Exports

    #region "Static" methods

    /// <summary>
    /// <c>Parses</c> a string that is suppose to contain a FloatComplexVector,
    /// and returns it.
    /// </summary>
    /// <param name="s">The string to parse for vector values. </param>
    public static FloatComplexVector Parse( string s )
      => new FloatComplexVector( s );
    /// <summary>
    /// <c>Parses</c> a string that is suppose to contain a FloatComplexVector,
    /// and returns it.
    /// </summary>
    /// <param name="s">The string to parse for vector values. </param>
    /// <param name="styles">The preferred <c>NumberStyles</c> to use for parsing.</param>
    public static FloatComplexVector Parse( string s, NumberStyles styles )
      => new FloatComplexVector( s, styles );

    /// <summary>
    ///  <c>Parses</c> and returns a vector from a textstream.
    /// </summary>
    /// <param name="reader">A <c>TextReader</c> that contains
    /// the vector contents.  The vector values should be white space
    /// separated and delineated with square brackets.
    /// </param>
    public static FloatComplexVector Parse( TextReader reader )
      => new FloatComplexVector( reader );

    /// <summary>
    ///  <c>Parses</c> and returns a vector from a textstream.
    /// </summary>
    /// <param name="reader">A <c>TextReader</c> that contains
    /// the vector contents.  The vector values should be white space
    /// separated and delineated with square brackets.
    /// </param>
    /// <param name="styles">The preferred <c>NumberStyles</c> to use for parsing.</param>
    public static FloatComplexVector Parse( TextReader reader, NumberStyles styles )
      => new FloatComplexVector( reader, styles );

    /// <summary>
    /// Unary minus operator.  Returns a vector whose elements are the
    /// negation of the elements of another vector.
    /// </summary>
    public static FloatComplexVector Negate( FloatComplexVector v )
      => -v;

    /// <overloads>
    /// <summary>
    /// Adds two vectors, a vector and a float complex, or a float complex and a vector
    /// and returns the result.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Returns the sum of two vectors.  That is, each element of the result is the
    /// sum of corresponding elements of the two input vectors.
    /// </summary>
    public static FloatComplexVector Add( FloatComplexVector v,
      FloatComplexVector w ) => v + w;

    /// <summary>
    /// Returns the sum of a vector and a float complex. That is, the float complex is added
    /// to every element of the vector.
    /// </summary>
    public static FloatComplexVector Add( FloatComplexVector v, FloatComplex s )
      => v + s;
    /// <summary>
    /// Returns the sum of a float complex and vector. That is, the float complex is added
    /// to every element of the vector.
    /// </summary>
    public static FloatComplexVector Add( FloatComplex s, FloatComplexVector v )
      => s + v;

    /// <overloads>
    /// <summary>
    /// Adds two vectors, or a vector and a float complex and returns the result in the
    /// third vector argument.
    /// </summary>
    /// <remarks>
    /// This is is typically more efficient than using the string of
    /// operators (e.g. v = x * y + a) because intermediate vectors are not created.
    /// </remarks>
    /// </overloads>
    /// <summary>
    ///  Returns the sum of two vectors.  That is, each element of the result is the
    /// sum of corresponding elements of the two input vectors.
    /// </summary>
    public static void Add( FloatComplexVector u, FloatComplexVector v,
      FloatComplexVector w )
    {
      // All three lengths must match. DotNetBlas.Add then writes u+v into w element by element,
      // with each vector read or written at its own stride.
      if (u.numElements_!=v.numElements_ || u.numElements_ != w.numElements_)
        throw new MismatchedSizeException(
          "Adding two vectors and placing the result into a third",
          u.numElements_, v.numElements_, w.numElements_ );

      DotNetBlas.Add( u.Length, u.block_, u.stride_, v.block_, v.stride_, 
        w.block_, w.stride_ );
    }

    /// <summary>
    /// Returns the sum of a vector and a float complex.  That is, the float complex is added
    /// to every element of the vector.
    /// </summary>
    public static void Add( FloatComplexVector u, FloatComplex s,
      FloatComplexVector v )
    {
      // v is overwritten with s first and u is then added into it, so v must not share storage
      // with u; otherwise u would already hold s when it is read.
      if (u.numElements_ != v.numElements_)
        throw new MismatchedSizeException(
          "Adding a vector and a float complex and placing the result into a second vector",
          u.numElements_, v.numElements_ );

      v.Set( Range.All, s );
      DotNetBlas.Add( u.Length, u.block_, u.stride_, v.block_, v.stride_ );
    }

    /// <summary>
    /// Returns the sum of a vector and a float complex.  That is, the float complex is added
    /// to every element of the vector.
    /// </summary>
    public static void Add( FloatComplex s, FloatComplexVector u, FloatComplexVector v )
    {
      // Same order as the other overload: v is filled with s before u is added in, so u and v must
      // not share storage.
      if (u.numElements_ != v.numElements_)
        throw new MismatchedSizeException(
          "Adding a vector and a float complex and placing the result into a second vector",
          u.numElements_, v.numElements_ );

      v.Set( Range.All, s );
      DotNetBlas.Add( u.Length, u.block_, u.stride_, v.block_, v.stride_ );
    }

    /// <overloads>
    /// <summary>
    /// Subtracts two vectors, or a vector and a float complex, and returns the result
    /// as a new vector or float complex.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Returns the difference of two vectors.  That is, each element of the
    /// subtrahend vector is subtracted from the corresponding element of
    /// the minuend vector.
    /// </summary>
    public static FloatComplexVector Subtract( FloatComplexVector v,
      FloatComplexVector w )
      => v - w;

    /// <summary>
    /// Returns the difference between a vector and a float complex.  That is, the
    /// float complex is subtracted from each element of the vector.
    /// </summary>
    public static FloatComplexVector Subtract( FloatComplexVector v, FloatComplex s )
      => v - s;
    /// <summary>
    /// Returns the difference between a float complex and a vector.  That is, each element of
    /// the vector is subtracted from the float complex.
    /// </summary>
    public static FloatComplexVector Subtract( FloatComplex s, FloatComplexVector v )
      => s - v;

    /// <overloads>
    /// <summary>
    /// Subtracts two vectors, or a vector and a float complex, and returns the result
    /// as a third vector argument.
    /// </summary>
    /// <remarks>
    /// This is is typically more efficient than using the string of
    /// operators (e.g. v = x * y - a) because intermediate vectors are
    /// not created.
    /// </remarks>
    /// </overloads>
    /// <summary>
    /// Returns the difference of two vectors.  That is, each element of the
    /// subtrahend vector is subtracted from the corresponding element of
    /// the minuend vector.  The result is returned in the third argument.
    /// </summary>
    public static void Subtract( FloatComplexVector u, FloatComplexVector v,
      FloatComplexVector w )
    {
      // The lengths of u, v and w must all match; w receives u[i] - v[i].
      if (u.numElements_!=v.numElements_ || u.numElements_ != w.numElements_)
        throw new MismatchedSizeException(
          "Subtracting two vectors and placing the result into a third",
          u.numElements_, v.numElements_, w.numElements_ );

      DotNetBlas.Subtract( u.Length, u.block_, u.stride_, v.block_, v.stride_, 
        w.block_, w.stride_ );
    }

    /// <summary>
    /// Returns the difference of a vector and a float complex.  That is, the
    /// float complex is subtracted from each element of the vector. The result
    /// is returned in the third argument.
    /// </summary>
    public static void Subtract( FloatComplexVector u, FloatComplex s,
      FloatComplexVector v )
    {
      // Computed as u + (-s): v is seeded with -s and u is added in, which reuses the two-block
      // Add. As with Add, u must not share storage with v.
      if (u.numElements_ != v.numElements_)
        throw new MismatchedSizeException(
          "Subracting a complex number from a vector and placing the result into a second vector",
          u.numElements_, v.numElements_ );

      v.Set( Range.All, -s );
      DotNetBlas.Add( u.Length, u.block_, u.stride_, v.block_, v.stride_ );
    }

    /// <summary>
    /// Returns the difference between a float complex and a vector.  That is, each element of
    /// the vector is subtracted from the float complex. The result
    /// is returned in the third argument.
    /// </summary>
    public static void Subtract( FloatComplex s, FloatComplexVector u, FloatComplexVector v )
    {
      // A temporary vector built from s supplies the minuend, so the three-block Subtract writes s
      // - u[i] into v.
      if (u.numElements_ != v.numElements_)
        throw new MismatchedSizeException(
          "Subtracting a vector from a complex number and placing the result into a second vector",
          u.numElements_, v.numElements_ );

      FloatComplexVector tmp = new FloatComplexVector( u.numElements_, s );

      DotNetBlas.Subtract( tmp.Length, tmp.block_, tmp.stride_,
        u.block_, u.stride_, v.block_, v.stride_ );
    }

    /// <overloads>
    /// <summary>
    /// Multiplies two vectors, or a vector or float complex, and returns the result
    /// as a new vector or float complex.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Returns the element by element product of two vectors.  That is, each
    /// element of the first vector is multiplied by the corresponding element
    /// of the second vector.
    /// </summary>
    public static FloatComplexVector Multiply( FloatComplexVector v,
    FloatComplexVector w ) => v * w;
    /// <summary>
    /// Returns the element by element product of a vector and a float complex.  That is, each
    /// element of the vector is multiplied by the float complex.
    /// </summary>
    public static FloatComplexVector Multiply( FloatComplexVector v, FloatComplex s )
      => v * s;
    /// <summary>
    /// Returns the element by element product of a float complex and a vector.  That is, each
    /// element of the vector is multiplied by the float complex.
    /// </summary>
    public static FloatComplexVector Multiply( FloatComplex s, FloatComplexVector v )
      => s * v;

    /// <overloads>
    /// <summary>
    /// Multiplies two vectors, or a parameter of type vector and a parameter of
    /// type float complex, and returns the result
    /// in a third parameter of type vector. 
    /// </summary>
    /// <remarks>
    /// This is is typically more efficient than using the string of
    /// operators (e.g. v = x * y * a) because intermediate vectors are
    /// not created.
    /// </remarks>
    /// </overloads>
    /// <summary>
    /// Returns the element by element product of two vectors.  That is, each
    /// element of the first vector is multiplied by the corresponding element
    /// of the second vector.
    /// </summary>
    public static void Multiply( FloatComplexVector u, FloatComplexVector v,
      FloatComplexVector w )
    {
      // All three lengths must match; DotNetBlas.Multiply writes the elementwise product into w.
      if (u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_)
        throw new MismatchedSizeException(
          "Multiplying two vectors and placing the result into a third",
          u.numElements_, v.numElements_,
          w.numElements_ );

      DotNetBlas.Multiply( u.Length, u.block_, u.stride_,
        v.block_, v.stride_, w.block_, w.stride_ );
    }

    /// <summary>
    /// Returns the element by element multiplication of a vector and a float complex.  That is, the
    /// each element of the vector is multiplied by the float complex.  The result is returned
    /// in the third argument.
    /// </summary>
    public static void Multiply( FloatComplexVector u, FloatComplex s,
      FloatComplexVector v )
    {
      // Scales u by s into v with the scalar Multiply, without creating a temporary vector.
      if (u.numElements_ != v.numElements_)
        throw new MismatchedSizeException(
          "Multiplying a vector and a complex number and placing the result into a second vector",
          u.numElements_, v.numElements_ );

      DotNetBlas.Multiply( u.numElements_, s, u.block_, u.stride_, v.block_, v.stride_ );
    }

    /// <summary>
    /// Returns the element by element multiplication of a vector and a float complex.  That is, the
    /// each element of the vector is multiplied by the float complex.  The result is returned
    /// in the third argument.
    /// </summary>
    public static void Multiply( FloatComplex s, FloatComplexVector u, FloatComplexVector v )
    {
      // Complex multiplication is commutative, so this form makes the same call as Multiply(u, s,
      // v).
      if (u.numElements_ != v.numElements_)
        throw new MismatchedSizeException(
          "Multiplying a vector and a complex number and placing the result into a second vector",
          u.numElements_, v.numElements_ );

      DotNetBlas.Multiply( u.numElements_, s, u.block_, u.stride_, v.block_, v.stride_ );
    }

    /// <overloads>
    /// <summary>
    /// Divides two vectors, or a vector and a float complex, and returns the result
    /// as a new vector or float complex.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Returns the element by element quotient of two vectors.  That is, each
    /// element of the dividend vector is divided by the corresponding element
    /// of the divisor vector.
    /// </summary>
    public static FloatComplexVector Divide( FloatComplexVector v,
      FloatComplexVector w ) => v / w;
    /// <summary>
    /// Returns the element by element quotient of a vector and a float complex.  That is, each
    /// element of the vector is divided by the float complex.
    /// </summary>
    public static FloatComplexVector Divide( FloatComplexVector v, FloatComplex s )
      => v / s;

    /// <summary>
    /// Returns the element by element quotient of a float complex and a vector.  That is, the
    /// float complex is divided by each element of the vector.
    /// </summary>
    public static FloatComplexVector Divide( FloatComplex s, FloatComplexVector v )
        => s / v;

    /// <overloads>
    /// <summary>
    /// Divides two vectors, or a parameter of type vector by a parameter of
    /// type float complex, and returns the result
    /// in a third parameter of type vector.
    /// </summary>
    /// <remarks>
    /// This is is typically more efficient than using the string of
    /// operators (e.g. v = x * y / a) because intermediate vectors are
    /// not created.
    /// </remarks>
    /// </overloads>
    /// <summary>
    /// Returns the element by element quotient of two vectors.  That is, each
    /// element of the dividend vector is divided by the corresponding element
    /// of the divisor vector.  The result is returned in the thirds argument.
    /// </summary>
    public static void Divide( FloatComplexVector u, FloatComplexVector v,
        FloatComplexVector w )
    {
      // The lengths must match; w receives the elementwise quotient u[i]/v[i].
      if (u.numElements_!=v.numElements_ || u.numElements_!=w.numElements_)
        throw new MismatchedSizeException(
            "Dividing a vector by another vector and placing the result into a third",
              u.numElements_, v.numElements_, w.numElements_ );

      DotNetBlas.Divide( u.Length, u.block_, u.stride_, v.block_, v.stride_, 
        w.block_, w.stride_ );
    }

    /// <summary>
    /// Returns the element by element quotient of a vector and a float complex.  That is, the
    /// each element of the vector is divided by the float complex.  The result is returned
    /// in the third argument.
    /// </summary>
    public static void Divide( FloatComplexVector u, FloatComplex s,
      FloatComplexVector v )
    {
      // Divides by multiplying with the reciprocal 1/s, computed once. Example: s = 2 gives a
      // factor of 0.5 for every element.
      if (u.numElements_ != v.numElements_)
        throw new MismatchedSizeException(
          "Dividing a vector by a complex number and placing the result into a second vector",
          u.numElements_, v.numElements_ );

      DotNetBlas.Multiply( u.numElements_,
        1.0F/s, u.block_, u.stride_, v.block_, v.stride_ );
    }

    /// <summary>
    /// Returns the element by element quotient of a float complex and a vector.  That is, the
    /// float complex is divided by each element of the vector.  The result is returned
    /// in the third argument.
    /// </summary>
    public static void Divide( FloatComplex s, FloatComplexVector u, FloatComplexVector v )
    {
      // A temporary vector built from s serves as the dividend, so v receives s/u[i] for each
      // element.
      if (u.numElements_ != v.numElements_)
        throw new MismatchedSizeException(
          "Dividing a complex number by a vector and placing the result into a second vector",
          u.numElements_, v.numElements_ );

      FloatComplexVector tmp = new FloatComplexVector( u.numElements_, s );
      DotNetBlas.Divide(u.numElements_, tmp.block_, tmp.stride_, 
        u.block_, u.stride_, v.block_, v.stride_);
    }
    #endregion "Static" methods

    #region Type conversions

    /// <summary>
    /// Implicit conversion from a single precision floating point vector to a single precision
    /// complex vector.
    /// </summary>
    /// <param name="v">A single precision floating point vector.</param>
    /// <returns>
    /// A single precision floating point complex vector.
    /// </returns>
    public static implicit operator FloatComplexVector( FloatVector v )
    {
      // Reads v's elements in order and makes one FloatComplex per element with the
      // single-argument constructor. The values go into a new contiguous block of v's length,
      // wrapped with stride 1.
      FloatComplexDataBlock b = new FloatComplexDataBlock( v.Length );
      for (int i=0; i<v.Length; i++)
        b[i] = new FloatComplex(v[i]);

      return new FloatComplexVector( b, v.Length, 1 );
    }

    #endregion // Type conversions

    #region Operators

    /// <summary>
    /// Equality operator.  Returns true if the vectors are considered equal.
    /// </summary>
    public static bool operator == ( FloatComplexVector v,
        FloatComplexVector w )
    {
      // The object casts make the null tests reference comparisons rather than calls back into
      // this operator. Two nulls are equal and one null is not; otherwise Equals decides.
      if ((object)v == null)
        return (object)w == null;
      return v.Equals(w);
    }

    /// <summary>
    /// Inequality operator.  Returns true if the vectors are not considered equal.
    /// </summary>
    public static bool operator != ( FloatComplexVector v,
        FloatComplexVector w ) => !(v == w);

    /// <summary>
    /// Negation operator.  Returns a vector whose elements are the negation of the
    /// elements of the input vector.
    /// </summary>
    public static FloatComplexVector operator -(FloatComplexVector v)
    {
      // Allocates a result of the same length and writes the negation of each element of v into
      // it; v is unchanged.
      FloatComplexVector result = new FloatComplexVector(v.numElements_);
      DotNetBlas.Negate(v.numElements_, v.block_, v.stride_,
        result.block_, result.stride_);
      return result;
    }

    /// <overloads>
    /// <summary>
    /// Returns the sum of two vectors, or a vector and a float complex.
    /// </summary>
    /// <remarks>
    /// You can also use the <see cref="Add(FloatComplexVector, FloatComplexVector, FloatComplexVector)"/>,
    /// <see cref="Add(FloatComplexVector, FloatComplex, FloatComplexVector)"/>, or
    /// <see cref="Add(FloatComplex, FloatComplexVector, FloatComplexVector)"/> methods.  These methods
    /// may be faster because intermediate vectors are resued rather than created and
    /// garbage collected.
    /// </remarks>
    /// </overloads>
    /// <summary>
    /// Returns the sum of two vectors.  That is, each element of the result is the
    /// sum of the corresponding elements of the two input vectors.
    /// </summary>
    public static FloatComplexVector operator +(
      FloatComplexVector v, FloatComplexVector w )
    {
      // Throws MismatchedSizeException when the lengths differ; otherwise allocates the result and
      // writes v+w into it with DotNetBlas.Add.
      if (v.numElements_ != w.numElements_)
        throw new MismatchedSizeException(
          "Adding two vectors", v.numElements_, w.numElements_ );

      FloatComplexVector result = new FloatComplexVector( v.numElements_ );
      DotNetBlas.Add(v.numElements_, v.block_, v.stride_, w.block_, w.stride_,
        result.block_, result.stride_);

      return result;
    }

    /// <summary>
    /// Returns the sum of a vector and a float complex.  That is, each element of the
    /// result is the sum of the correspoding element of the input vector
    /// and the input float complex.
    /// </summary>
    public static FloatComplexVector operator +( FloatComplexVector v, FloatComplex s )
    {
      // The result is built from s at v's length and v is then added into it in place, so only one
      // new vector is allocated.
      FloatComplexVector result = new FloatComplexVector( v.Length, s );
      DotNetBlas.Add(result.Length, v.block_, v.stride_,
        result.block_, result.stride_);

      return result;
    }

    /// <summary>
    /// Returns the sum of a vector and a float complex.  That is, each element of the
    /// result is the sum of the correspoding element of the input vector
    /// and the input float complex.
    /// </summary>
    public static FloatComplexVector operator +( FloatComplex s, FloatComplexVector v )
    {
      // Addition is commutative, so this builds the result exactly as v + s does.
      FloatComplexVector result = new FloatComplexVector( v.Length, s );
      DotNetBlas.Add(result.Length, v.block_, v.stride_,
        result.block_, result.stride_);

      return result;
    }

    /// <overloads>
    /// <summary>
    /// Returns the difference of two vectors, or a vector and a float complex.
    /// </summary>
    /// <remarks>
    /// You can also use the <see cref="Subtract(FloatComplexVector, FloatComplexVector, FloatComplexVector)"/>,
    /// <see cref="Subtract(FloatComplexVector, FloatComplex, FloatComplexVector)"/>, or
    /// <see cref="Subtract(FloatComplex, FloatComplexVector, FloatComplexVector)"/> methods.  These methods
    /// may be faster because intermediate vectors are resued rather than created and
    /// garbage collected.
    /// </remarks>
    /// </overloads>
    /// <summary>
    /// Returns the difference of two vectors.  That is, each element of the
    /// subtrahend vector is subtracted from the corresponding element of
    /// the minuend vector.
    /// </summary>
    public static FloatComplexVector operator -( FloatComplexVector v,
      FloatComplexVector w )
    {
      // Throws when the lengths differ, then writes v[i] - w[i] into a new vector.
      if (v.numElements_ != w.numElements_)
        throw new MismatchedSizeException(
          "Subtracting two vectors", v.numElements_, w.numElements_ );

      FloatComplexVector result = new FloatComplexVector( v.numElements_ );
      DotNetBlas.Subtract(v.numElements_, v.block_,v.stride_,
        w.block_, w.stride_, result.block_, result.stride_);

      return result;
    }

    /// <summary>
    /// Returns the difference of a vector and a float complex.  That is, the
    /// float complex is subtracted from every element of the input vector.
    /// </summary>
    public static FloatComplexVector operator - ( FloatComplexVector v, FloatComplex s )
    {
      // Computed as v + (-s): the result starts from -s and v is added into it.
      FloatComplexVector result = new FloatComplexVector( v.numElements_, -s );
      DotNetBlas.Add(v.numElements_, v.block_,v.stride_, result.block_, result.stride_);

      return result;
    }

    /// <summary>
    /// Returns the difference of a complex and vector.  That is, each element of
    /// the vector is subtracted from the float complex.
    /// </summary>
    public static FloatComplexVector operator - ( FloatComplex s, FloatComplexVector v )
    {
      // The result starts from s and v is subtracted from it in place, giving s - v[i] for each
      // element. Example: s = 5 and v = [1, 2] give [4, 3].
      FloatComplexVector result = new FloatComplexVector( v.numElements_, s );		
      DotNetBlas.Subtract(result.numElements_, result.block_, result.stride_,
        v.block_, v.stride_);

      return result;
    }

    /// <overloads>
    /// <summary>
    /// Returns the elementwise product of two vectors, or a vector and a float complex.
    /// </summary>
    /// <remarks>
    /// You can also use the <see cref="Multiply(FloatComplexVector, FloatComplexVector, FloatComplexVector)"/>,
    /// <see cref="Multiply(FloatComplexVector, FloatComplex, FloatComplexVector)"/>, or
    /// <see cref="Multiply(FloatComplex, FloatComplexVector, FloatComplexVector)"/> methods.  These methods
    /// may be faster because intermediate vectors are resued rather than created and
    /// garbage collected.
    /// </remarks>
    /// </overloads>
    /// <summary>
    /// Returns the element by element product of two vectors.  That is, each
    /// element of the first vector is multiplied by the corresponding element
    /// of the second vector.
    /// </summary>
    public static FloatComplexVector operator * (
      FloatComplexVector v, FloatComplexVector w )
    {
      // Throws when the lengths differ, then writes the elementwise product into a new vector.
      if (v.numElements_ != w.numElements_)
        throw new MismatchedSizeException(
          "Multiplying two vectors", v.numElements_, w.numElements_ );

      FloatComplexVector result = new FloatComplexVector( v.numElements_ );
      DotNetBlas.Multiply(v.numElements_, v.block_, v.stride_, w.block_, w.stride_, 
        result.block_, result.stride_);

      return result;
    }

    /// <summary>
    /// Returns the element by element product of a vector and a float complex.  That is, each
    /// element of the vector is multiplied by the float complex.
    /// </summary>
    public static FloatComplexVector operator * ( FloatComplexVector v, FloatComplex s )
    {
      // Scales v by s into a new vector of the same length; the scalar-first operator makes the
      // same call.
      FloatComplexVector result = new FloatComplexVector( v.numElements_ );
      DotNetBlas.Multiply(v.numElements_, s, v.block_, v.stride_,
        result.block_, result.stride_);

      return result;
    }

    /// <summary>
    /// Returns the element by element product of a float complex and a vector.  That is, each
    /// element of the vector is multiplied by the float complex.
    /// </summary>
    public static FloatComplexVector operator * ( FloatComplex s, FloatComplexVector v )
    {
      FloatComplexVector result = new FloatComplexVector( v.numElements_ );
      DotNetBlas.Multiply(v.numElements_, s, v.block_, v.stride_,
        result.block_, result.stride_);

      return result;
    }

    /// <overloads>
    /// <summary>
    /// Returns the elementwise quotient of two vectors, a vector and a float complex,
    /// or a float complex and a vector.
    /// </summary>
    /// <remarks>
    /// You can also use the <see cref="Divide(FloatComplexVector, FloatComplexVector, FloatComplexVector)"/>,
    /// <see cref="Divide(FloatComplexVector, FloatComplex, FloatComplexVector)"/>, or
    /// <see cref="Divide(FloatComplex, FloatComplexVector, FloatComplexVector)"/> methods.  These methods
    /// may be faster because intermediate vectors are resued rather than created and
    /// garbage collected.
    /// </remarks>
    /// </overloads>
    /// <summary>
    /// Returns the element by element quotient of two vectors.  That is, each
    /// element of the dividend vector is divided by the corresponding element
    /// of the divisor vector.
    /// </summary>
    public static FloatComplexVector operator / (
    FloatComplexVector v, FloatComplexVector w )
    {
      // Throws when the lengths differ, then writes v[i]/w[i] into a new vector.
      if (v.numElements_ != w.numElements_)
        throw new MismatchedSizeException(
            "Dividing two vectors", v.numElements_, w.numElements_ );

      FloatComplexVector result = new FloatComplexVector( w.numElements_ );
      DotNetBlas.Divide(v.numElements_, v.block_, v.stride_, w.block_, w.stride_,
          result.block_, result.stride_);

      return result;
    }

    /// <summary>
    /// Returns the element by element quotient of a vector and a float complex.  That is, each
    /// element of the vector is divided by the float complex.
    /// </summary>
    public static FloatComplexVector operator / ( FloatComplexVector v, FloatComplex s )
    {
      // Multiplies by the reciprocal 1/s, computed once, instead of dividing each element.
      FloatComplexVector result = new FloatComplexVector( v.numElements_ );
      DotNetBlas.Multiply(v.numElements_, 1.0F/s,
        v.block_, v.stride_, result.block_, result.stride_);

      return result;
    }

    /// <summary>
    /// Returns the element by element quotient of a float complex and a vector.  That is, the
    /// float complex is divided by each element of the vector.
    /// </summary>
    public static FloatComplexVector operator / ( FloatComplex s, FloatComplexVector v )
    {
      // Starts from s and divides it in place by each element of v, giving s/v[i]. Example: s = 6
      // and v = [2, 3] give [3, 2].
      FloatComplexVector result = new FloatComplexVector( v.numElements_, s );
      DotNetBlas.Divide(v.numElements_, result.block_, result.stride_, 
        v.block_, v.stride_);

      return result;
    }

    #endregion // Operators

    #region FloatComplexVectorEnumerator inner class

    /// <summary>
    /// Enumerate the float complex elements of a <c>FloatComplexVector</c>.
    /// </summary>
    internal struct FloatComplexVectorEnumerator : IFloatComplexEnumerator
    {
      private const string INVALID_INDEX = "Use MoveNext before calling Current";

      /// <summary>
      /// Reads go through the live vector's indexer, so writes made during enumeration are seen and
      /// nothing is copied up front.
      /// </summary>
      private FloatComplexVector vector_;
      /// <summary>
      /// -1 means before the first element; Current throws InvalidOperationException until MoveNext
      /// has run.
      /// </summary>
      private int index_;

      /// <summary>
      /// Because this is a struct, it is boxed when GetFloatComplexEnumerator returns it as
      /// IFloatComplexEnumerator, and MoveNext and Reset then act on that one boxed copy.
      /// </summary>
      public FloatComplexVectorEnumerator( FloatComplexVector vector)
      {
        index_ = -1;
        vector_ = vector;
      }

      /// <summary>
      /// Boxes the FloatComplex for the non-generic interface.
      /// </summary>
      object System.Collections.IEnumerator.Current { get { return Current; } }
      public FloatComplex Current
      {
        get
        {
          // Past the end, index_ is at least the length, and the vector indexer throws
          // IndexOutOfRangeException instead.
          if (index_ < 0) throw new System.InvalidOperationException(INVALID_INDEX );
          return vector_[index_];
        }
      }

      /// <summary>
      /// Advances the index and reports whether it still names an element. Example: for length 2,
      /// three calls return true, true and false, and later calls keep incrementing and return
      /// false.
      /// </summary>
      public bool MoveNext()
      {
        index_++;
        if (index_ >= vector_.numElements_)
          return false;
        return true;
      }

      /// <summary>
      /// Returns to the before-first state, so the next MoveNext starts again at element 0.
      /// </summary>
      public void Reset() => index_ = -1;
    }
    #endregion FloatComplexVectorEnumerator inner class
  }
}
