/*
 * Implements a real-valued vector as a view over a DoubleDataBlock. A length, a stride and a
 * possibly shared block together decide which memory each logical index reaches. Slices, Reverse
 * and ShallowCopy build new views over the same storage, while Clone, DeepenThisCopy and a growing
 * Resize gather the elements into a new block. Single-element access goes through the int indexer,
 * which maps position p to block index p*stride_. Bulk arithmetic passes each operand's block,
 * stride and count to DotNetBlas kernels. Operators and Apply return new vectors, while Transform,
 * ++, -- and the three-operand static methods write into an existing vector.
 */
using System;
using System.IO;
using System.Globalization;
using CenterSpace.NMath.Kernel;
using System.Collections;
using System.Data;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A basic vector of doubles.
  /// </summary>
  /// <remarks>
  /// <para>
  /// <c>DoubleVector</c> implements a one-dimensional vector of doubles. Elements
  /// are stored contiguously in memory and are accessed by an integer index (as a C#
  /// array). As a consequence, the first element of a vector has index 0, and the
  /// last element has index <c>v.Length-1</c>, where <c>v</c> is a vector.
  /// </para>
  /// <para>
  /// Operations on <c>DoubleVector</c> are performed via the NMath Kernel's internal
  /// optimized C code.
  /// </para>
  /// <para>
  /// Arithmetic operations are defined on vectors of the same length. For example,
  /// adding or subtracting two vectors of different lengths results in an exception
  /// of type <see cref="MismatchedSizeException"/>. Performing an operation between
  /// a vector and scalar (e.g., "2 * v" or "v / 4"), in contrast, is valid. Each
  /// element is treated as if it were in a vector of the same length as the vector
  /// with which it is operating.
  /// </para>
  /// <para>
  /// <c>DoubleVector</c> is a reference type. Copies of vectors are "shallow" and refer
  /// to the same memory. This makes it inexpensive to, for example, pass vectors as
  /// parameters to a function. If you wish to make a copy of a vector, and not just
  /// have another reference to the vector, use the <see cref="Clone"/> method.
  /// </para>
  /// <para>
  /// A <c>DoubleVector</c> may be defined by a single subscript or by a pair of subscripts.
  /// Both index ranges start with 0 and go to <c>Length-1</c>.
  /// </para>
  /// </remarks>
  [Serializable]
  public class DoubleVector : IEnumerable, ICloneable, ISerializable
  {
    /// <summary>
    /// Struct enumerator that walks the vector through its int indexer, starting one position
    /// before the first element. MoveNext reads numElements_ on every call, so it follows the
    /// vector's length at that moment rather than the length at creation.
    /// </summary>
    internal struct DoubleVectorEnumerator : IDoubleEnumerator
    {
      const string INVALID_INDEX = "Use MoveNext before calling Current";
      private DoubleVector vector_;
      private int index_;

      /// <summary>
      /// The enumerator keeps a reference to the vector, not a snapshot, so element changes made
      /// during enumeration are seen by later reads of Current.
      /// </summary>
      public DoubleVectorEnumerator(DoubleVector vector)
      {
        index_ = -1;
        vector_ = vector;
      }

      /// <summary>
      /// Non-generic view for IEnumerator; it boxes the double returned by the typed Current.
      /// </summary>
      object IEnumerator.Current
      {
        get
        {
          return Current;
        }
      }

      public double Current
      {
        get
        {
          // Before the first MoveNext, index_ is -1 and this throws. Once MoveNext has returned
          // false, index_ is at or past Length and the vector's indexer throws
          // IndexOutOfRangeException instead.
          if (index_ < 0)
            throw new InvalidOperationException(INVALID_INDEX);
          return vector_[index_];
        }
      }
      public bool MoveNext()
      {
        // index_ keeps growing on every call, even after the end is reached, so repeated calls
        // keep returning false.
        index_++;
        if (index_ >= vector_.numElements_)
          return false;
        return true;
      }

      /// <summary>
      /// Returns to the state before the first MoveNext, so Current throws again until MoveNext is
      /// called.
      /// </summary>
      public void Reset()
      {
        index_ = -1;
      }
    }

#region instance fields

    /// <summary>
    /// Distance in the block between consecutive logical elements. It is 1 for a vector built by
    /// Resize or DeepenThisCopy, the product of strides for a slice, and negative for a view made
    /// by Reverse.
    /// </summary>
    private int stride_ = 1;
    private int current_ = -1;
    /// <summary>
    /// Logical element count. The block may hold more values than this, for example after Resize
    /// has shrunk the vector.
    /// </summary>
    private int numElements_ = 0;
    /// <summary>
    /// Backing storage, possibly shared with vectors made by slicing, Reverse or ShallowCopy. A
    /// write through any of them is visible to all of them.
    /// </summary>
    private DoubleDataBlock block_;

    /// <summary>
    /// Key under which GetObjectData stores a compact double[] of the logical elements.
    /// </summary>
    const string DataName = "Data"; //   For serializing

#endregion

#region constructors

    /// <summary>
    /// Runs once, before the type is first used, and constructs a LicenseChecker whose instance is
    /// not kept.
    /// </summary>
    static DoubleVector()
    {
      new LicenseChecker();
    }

    /// <summary>
    /// Private, default constructor. Does not construct a usable <c>DoubleVector</c>.
    /// </summary>
    private DoubleVector()
    {
    }

    /// <summary>
    /// Constructor. Instantiates a <c>DoubleVector</c> by parsing a string.
    /// </summary>
    /// <param name="s">The <c>string</c> to parse.</param>
    public DoubleVector(string s)
    {
      // Delegates to the string parser with no NumberStyles; Parse(string) reaches this
      // constructor as well.
      InternalParse(s);
    }

    /// <summary>
    /// Constructor. Instantiates a <c>DoubleVector</c> by parsing a string.
    /// </summary>
    /// <param name="s">The <c>string</c> to parse.</param>
    /// <param name="styles">The <c>NumberStyles</c> used in parsing <c>s</c>.</param>
    public DoubleVector(string s, NumberStyles styles)
    {
      // Passes the caller's NumberStyles on, together with a flag saying that they were supplied.
      InternalParse(s, styles);
    }

    /// <summary>
    /// Constructor. Instantiates a <c>DoubleVector</c> by parsing a <c>TextReader</c>.
    /// </summary>
    /// <param name="reader">The <c>TextReader</c> to parse.</param>
    public DoubleVector(TextReader reader)
    {
      // Reads one bracketed vector from the reader; the TextReader parser below describes how much
      // input it consumes.
      InternalParse(reader);
    }

    /// <summary>
    /// Constructor. Instantiates a <c>DoubleVector</c> by parsing a <c>TextReader</c>.
    /// </summary>
    /// <param name="reader">The <c>TextReader</c> to parse.</param>
    /// <param name="styles">The <c>NumberStyles</c> used in parsing <c>s</c>.</param>
    public DoubleVector(TextReader reader, NumberStyles styles)
    {
      // Same as the reader constructor above, but forwards the caller's NumberStyles to the inner
      // string parser.
      InternalParse(reader, styles);
    }

    /// <summary>
    /// Internal constructor called by <c>Slice</c>. Instantiates a
    /// <c>DoubleVector</c> from an existing block of data.
    /// </summary>
    /// <param name="block">The data in the block is shared with the new <c>DoubleVector</c>.</param>
    /// <param name="length">The length of the vector.</param>
    /// <param name="stride">The stride between elements in <c>block</c>.</param>
    /// <seealso cref="Slice"/>
    internal DoubleVector(DoubleDataBlock block, int length, int stride)
    {
      // Shares block instead of copying it, so the new vector is a view whose element p lives at
      // block index p*stride. The slice getter, Reverse and the FloatVector conversion build
      // vectors this way.
      block_ = block;
      stride_ = stride;
      numElements_ = length;
      current_ = -stride;
    }

    /// <summary>Constructor. Instantiates a vector of length <c>n</c> with every element zero.</summary>
    public DoubleVector( int n )
    {
      block_ = new DoubleDataBlock( n );
      numElements_ = n;
    }

    /// <summary>Constructor. Instantiates a vector of length <c>n</c> with every element set to <c>value</c>.</summary>
    public DoubleVector( int n, double value ) : this( n )
    {
      for ( int i = 0; i < n; i++ ) block_[i] = value;
    }

    /// <summary>Constructor. Instantiates a vector holding a copy of the given elements.</summary>
    public DoubleVector( params double[] elements ) : this( elements.Length )
    {
      for ( int i = 0; i < elements.Length; i++ ) block_[i] = elements[i];
    }

    /// <summary>
    /// Constructor. Instantiates a <c>DoubleVector</c> from a single-column
    /// <c>DataView</c>.
    /// </summary>
    /// <param name="view">Source <c>DataView</c>. The data in the <c>DataView</c> <c>view</c>
    /// is copied to the new <c>DoubleVector</c>.</param>
    public DoubleVector(DataView view) : this(view.Count)
    {
      // The chained constructor sizes the vector to view.Count, and then column 0 of each row is
      // unboxed. That cast throws InvalidCastException unless the cell holds a boxed double, so
      // integer or DBNull cells fail the whole construction.
      for (int i = 0; i < numElements_; ++i)
      {
        this[i] = (double) view[i][0];
      }
    }

    /// <summary>
    /// Constructor. Instantiates a <c>DoubleVector</c> from a
    /// <c>DataRowCollection</c>.
    /// </summary>
    /// <param name="rows">Source row collection. The data in the <c>rows</c> is copied
    /// to the new <c>DoubleVector</c>.</param>
    public DoubleVector(DataRowCollection rows) : this(rows.Count)
    {
      // Copies column 0 of each row in collection order. Each cell must hold a boxed double, as in
      // the DataView constructor.
      for (int i = 0; i < numElements_; ++i)
      {
        this[i] = (double) rows[i][0];
      }
    }

    /// <summary>
    /// Constructor. Instantiates a <c>DoubleVector</c> from an array of
    /// <c>DataRow</c>s.
    /// </summary>
    /// <param name="rows">Source array of rows. The data in <c>rows</c> is copied
    /// to the new <c>DoubleVector</c>.
    public DoubleVector(DataRow[] rows) : this(rows.Length)
    {
      // Same per-row copy as above, but over an array; element i comes from rows[i][0].
      for (int i = 0; i < numElements_; ++i)
      {
        this[i] = (double) rows[i][0];
      }
    }

    /// <summary>
    /// Constructor. Instantiates a <c>DoubleVector</c> from a single-column
    /// <c>DataTable</c>.
    /// </summary>
    /// <param name="table">Source <c>DataTable</c>. The data in the <c>DataTable</c>
    /// <c>table</c> is copied to the new <c>DoubleVector</c>.</param>
    public DoubleVector(DataTable table) : this(new DataView(table))
    {
    }

#endregion

    /// <summary>
    /// The stride between elements in the sequence.
    /// </summary>
    /// <remarks>
    /// The stride between elements in memory.
    /// </remarks>
    public int Stride
    {
      get
      {
        // May be negative for a view made by Reverse, or greater than 1 for a strided slice. Bulk
        // kernels receive it together with the block.
        return stride_;
      }
    }

    /// <summary>
    /// The number of elements in the vector.
    /// </summary>
    public int Length
    {
      get
      {
        // Counts logical elements only, so it can be smaller than the block's capacity.
        return numElements_;
      }
    }

    /// <summary>
    /// Direct access to the underlying memory.
    /// </summary>
    /// <seealso cref="Slice"/>
    public DoubleDataBlock DataBlock
    {
      get
      {
        // Returns the live shared block, not a copy. Writes through it change this vector and
        // every view that shares it.
        return block_;
      }
    }

    /// <summary>
    /// Slice operator.  Defines a view into a vector.  Slices allow you to get and
    /// set sub-vectors without constructing a copy of the data.
    /// </summary>
    public DoubleVector this[Slice slice]
    {
      get
      {
        // Begin and Length resolve the slice's positions against this vector's length. Example:
        // with stride_ 3, a slice that starts at 2 with stride 2 gives a view whose block begins 6
        // values further into the same Data array and whose stride is 6.
        int begin = slice.Begin( numElements_ );
        int length = slice.Length( numElements_ );
        // Validates the range before any view is built; CheckSlice holds the exact test.
        CheckSlice( begin, length, slice.Stride );

        DoubleDataBlock data;
        // The offset is counted in units of the underlying array, so the logical begin is scaled
        // by this vector's stride.
        data = new DoubleDataBlock(block_.Data, block_.Offset + begin*stride_);

        DoubleVector slicedVector;

        // Multiplying the strides lets a slice of a slice still address the original storage, and
        // no element is copied.
        slicedVector = new DoubleVector( data, length,
          stride_*slice.Stride );

        return slicedVector;
      }

      set
      {
        // Unlike the getter, assignment copies values element by element into this vector's
        // storage. value is read through its own indexer, so it must have at least length elements
        // or that indexer throws.
        int begin = slice.Begin( numElements_ );
        int length = slice.Length( numElements_ );
        int end = begin + slice.Stride*(length-1);

        // Throws when the computed last position is not below Length; each write below is also
        // range-checked by the int indexer.
        if (end >= numElements_)
        {
          string msg;
          msg = string.Format("Slice({0},{1},{2}) is out of bounds.",
            begin, length, slice.Stride);
          throw new IndexOutOfRangeException(msg);
        }

        // value is read from position 0 upward while the target position advances by the slice
        // stride. Example: a slice starting at 1 with stride 2 and length 3 writes value[0..2]
        // into positions 1, 3 and 5.
        for (int i=0; i<length; i++)
        {
          this[begin] = value[i];
          begin += slice.Stride;
        }
      }
    }

    /// <summary>
    /// Gets or sets the element at a given position in the vector.
    /// </summary>
    /// <param name="position"> Position of element (0-based).
    /// </param>
    /// <returns>If position index is out of range, throws IndexOutOfRangeException.
    /// </returns>
    public double this[int position]
    {
      get
      {
        //  Check for semi-valid bounds
        if (position < 0 || position >= numElements_)
        {
          string s = string.Format( "index {0} is out of bounds.", position );
          throw new IndexOutOfRangeException( s );
        }

        // Maps the logical position to the block through the stride. Example: with stride_ 3,
        // position 2 reads block index 6.
        return block_[position*stride_];
      }
      set
      {
        //  Check for semi-valid bounds
        if (position < 0 || position >= numElements_  )
        {
          string s = string.Format( "index {0} is out of bounds.", position );
          throw new IndexOutOfRangeException( s );
        }

        // The write lands in the shared block, so every other view of the same storage sees the
        // new value.
        block_[position*stride_] = value;
      }
    }

    /// <summary>
    /// Appends the given element to this vector.
    /// </summary>
    /// <param name="x">The element to append.</param>
    /// <returns>This vector, with the element appended.</returns>
    public DoubleVector Append( double x )
    {
      // Resizing to Length+1 always exceeds the current count, so it allocates a new contiguous
      // block and copies every element. Each append therefore costs time in proportion to the
      // length, and it detaches this vector from any storage it shared.
      Resize( Length+1 );
      this[Length-1] = x;
      return this;
    }

    /// <summary>
    /// Appends the given vector to this vector.
    /// </summary>
    /// <param name="v">The vector to append.</param>
    /// <returns>This vector, with the vector appended.</returns>
    public  DoubleVector Append( DoubleVector v )
    {
      // The old length is saved before Resize so that the slice assignment starts right after the
      // original elements. Example: appending a 2-element vector to a 3-element one grows it to 5
      // and fills positions 3 and 4.
      int length = Length;
      Resize( length+v.Length );
      this[new Range(length, Position.End)] = v;
      return this;
    }

    /// <summary>
    /// Typesafe enumerator
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetEnumerator()
    {
      // Returns the struct enumerator boxed as an interface, so foreach over IEnumerable receives
      // each element as a boxed double.
      return GetDoubleEnumerator();
    }

    /// <summary>
    /// Typesafe enumerator
    /// </summary>
    /// <returns></returns>
    public IDoubleEnumerator GetDoubleEnumerator()
    {
      return new DoubleVectorEnumerator( this );
    }

#region ICloneable Members

    /// <summary>
    /// Returns a "shallow" copy of the vector.
    /// </summary>
    /// <returns>A "shallow" copy of the vector.</returns>
    /// <remarks>
    /// <para>
    /// <c>DoubleVector</c> is a reference type. Copies of vectors are "shallow" and refer
    /// to the same memory. This makes it inexpensive to, for example, pass vectors as
    /// parameters to a function. If you wish to make a copy of a vector, and not just
    /// have another reference to the vector, use the <see cref="Clone"/> method.
    /// </para>
    /// </remarks>
    public DoubleVector ShallowCopy()
    {
      // Built with the private constructor, and all four view fields are copied, so the copy
      // shares the block. A later growing Resize or DeepenThisCopy on either vector gives that
      // vector its own storage, while the other keeps the old block.
      DoubleVector sc = new DoubleVector();
      sc.block_ = block_;
      sc.stride_ = stride_;
      sc.current_ = current_;
      sc.numElements_ = numElements_;
      return sc;
    }

    /// <summary>
    /// Makes a deep copy of this <c>DoubleVector</c>.
    /// </summary>
    /// <returns>A deep copy of this <c>DoubleVector</c>.</returns>
    public Object Clone()
    {
      // The BLAS copy gathers elements using the source stride, so the clone is independent of
      // this vector's storage even when this vector is a strided or reversed view.
      DoubleVector clone = new DoubleVector( numElements_ );
      DotNetBlas.copy(numElements_, block_, stride_, clone.block_, clone.stride_);
      return clone;
    }

    /// <summary>
    /// Make this <c>DoubleVector</c> a deep copy of itself.  This vector
    /// will no longer share its elements with others.
    /// </summary>
    public void DeepenThisCopy()
    {
      // Gathers the logical elements into a new contiguous block with stride 1. Other vectors that
      // still hold the old block are unaffected, and this vector stops seeing their writes.
      DoubleDataBlock newBlock = new DoubleDataBlock( numElements_ );
      DotNetBlas.copy(numElements_, block_, stride_, newBlock, 1);
      block_ = newBlock;
      stride_ = 1;
    }
#endregion

    /// <summary>
    /// Overloaded.  Returns the hashcode for this vector.
    /// </summary>
    public override int GetHashCode()
    {
      // XORs the element hashes, starting from 1. Equal vectors give equal hashes, but any
      // reordering of the same values also gives the same hash.
      int hc = 1;
      for (int i=0; i<numElements_; ++i)
      {
        hc ^= this[i].GetHashCode();
      }
      return hc;
    }

    /// <summary>
    /// Overloaded. Returns the <c>string</c> represenation of this vector.
    /// </summary>
    /// <returns>
    /// <c>string</c> representation of the vector.
    /// </returns>
    public override string ToString()
    {
      // Formats each element with double.ToString(), which follows the current culture.
      return FormatVector( false, null );
    }

    /// <summary>
    /// Returns a <c>string</c> representation of the vector using a format
    /// string to format the individual elements.
    /// </summary>
    /// <param name="formatString">Format string.</param>
    /// <returns><c>string</c> representation of this vector.</returns>
    public string ToString(string formatString)
    {
      // formatString is applied to every element separately, so the brackets and spaces do not
      // change.
      return FormatVector( true, formatString );
    }

    /// <summary>
    /// Builds a bracketed, space-separated form. Example: elements 1 and 2 give "[ 1 2 ]", and an
    /// empty vector gives "[]".
    /// </summary>
    private string FormatVector( bool useFormatString, string formatString )
    {
      System.Text.StringBuilder buf = new System.Text.StringBuilder();

      buf.Append('[');

      double d;
      for(int i=0; i<numElements_; ++i)
      {
        buf.Append( ' ' );
        // Reads the block directly through the stride instead of through the indexer, which skips
        // the per-element bounds check.
        d = block_[i*stride_];
        if ( useFormatString )
          buf.Append( d.ToString(formatString) );
        else
          buf.Append( d.ToString() );
      }

      // A buffer longer than "[" means at least one element was written, and only then is a
      // trailing space added before the closing bracket.
      if (buf.Length > 1)
        buf.Append(' ');
      buf.Append(']');

      return buf.ToString();
    }

    /// <summary>
    /// Writes the vector to a <c>TextWriter</c>.
    /// </summary>
    /// <param name="writer"><c>TextWriter</c>.</param>
    public void Write ( TextWriter writer )
    {
      // Writes the same text as ToString, with no line terminator.
      writer.Write( ToString() );
    }

    /// <summary>
    /// Writes the vector to a <c>TextWriter</c> using a format
    /// string to format the individual elements.
    /// </summary>
    /// <param name="writer"><c>TextWriter</c>.</param>
    /// <param name="formatString">Format string.</param>
    public void Write ( TextWriter writer, string formatString )
    {
      writer.Write( ToString( formatString ) );
    }

    /// <summary>
    /// Sets the elements in this vector to a specified
    /// value.
    /// </summary>
    /// <param name="slice"><c>Slice</c> representing the elements in the vector to set.</param>
    /// <param name="d">Value to which to set the elements.</param>
    public void Set(Slice slice, double d)
    {

      // Positions are resolved against the current length, and CheckSlice validates the range
      // before any write happens.
      int begin = slice.Begin( numElements_ );
      CheckSlice( begin, slice.Length( numElements_ ), slice.Stride );

      for (int i=0; i<slice.Length( numElements_ ); ++i)
      {
        // Each assignment goes through the int indexer, so stride_ is applied and views sharing
        // the block see the new values.
        this[begin] = d;
        begin += slice.Stride;
      }
    }

    /// <summary>
    /// Apply a function to this vector.
    /// </summary>
    /// <param name="function">A function that takes one <c>double</c> and returns a <c>double</c>.</param>
    /// <returns>
    /// A new vector with elements <c>v[i]</c> = <c>function(this[i])</c>.
    /// </returns>
    /// <seealso cref="NMathFunctions"/>
    /// <seealso cref="NMathFunctions.DoubleUnaryFunction"/>
    /// <seealso cref="NMathFunctions.DoubleFunction"/>
    public DoubleVector Apply(NMathFunctions.DoubleUnaryFunction function)
    {
      // Allocates a result of the same length; this vector is only read, even when it is a view.
      DoubleVector v = new DoubleVector(numElements_);

      for (int i=0; i<numElements_; ++i)
        v[i] = function( this[i] );

      return v;
    }

     /// <summary>
    /// Apply a function to this vector.
    /// </summary>
    /// <param name="function">A function that takes two <c>double</c>s and returns a <c>double</c>.</param>
    /// <param name="x">A <c>double</c> scalar used in function.</param>
    /// <returns>
    /// A new vector with elements <c>v[i]</c> = <c>function(this[i],x)</c>.
    /// </returns>
    /// <seealso cref="NMathFunctions"/>
    /// <seealso cref="NMathFunctions.DoubleBinaryFunction"/>
    /// <seealso cref="NMathFunctions.DoubleFunction"/>
    public DoubleVector Apply(NMathFunctions.DoubleBinaryFunction function, double x)
    {
      // The scalar x is passed unchanged to every call; the result is a new vector.
      DoubleVector v = new DoubleVector(numElements_);

      for (int i=0; i<numElements_; ++i)
        v[i] = function( this[i], x );

      return v;
    }

     /// <summary>
    /// Apply a function to this vector.
    /// </summary>
    /// <param name="function">A function that takes one <c>double</c> and one int and returns a <c>double</c>.</param>
    /// <param name="x"> <c>int</c> power used in function.</param>
    /// <returns>
    /// A new vector with elements <c>v[i]</c> = <c>function(this[i],x)</c>.
    /// </returns>
    /// <seealso cref="NMathFunctions"/>
    /// <seealso cref="NMathFunctions.DoubleBinaryFunction"/>
    /// <seealso cref="NMathFunctions.DoubleFunction"/>
    public DoubleVector Apply(NMathFunctions.DoubleIntFunction function, int x)
    {
      // Same element-wise pattern with an int second argument; this vector is left as it is.
      DoubleVector v = new DoubleVector(numElements_);

      for (int i=0; i<numElements_; ++i)
        v[i] = function( this[i], x );

      return v;
    }

    /// <summary>
    /// Apply a function to this vector.
    /// </summary>
    /// <param name="function">A function that takes two <c>double</c>s and returns a <c>double</c>.</param>
    /// <param name="v">A <c>DoubleVector</c> used as the second parameter of the function.</param>
    /// <returns>
    /// A new dvector with elements <c>v[i]</c> = <c>function(this[i],v[i])</c>
    /// for <c>i</c> = <c>0...v.Length</c>.
    /// </returns>
    /// <seealso cref="NMathFunctions"/>
    /// <seealso cref="NMathFunctions.DoubleBinaryFunction"/>
    /// <seealso cref="NMathFunctions.DoubleFunction"/>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if this vector and vector <c>v</c> are not the same length.
    /// </exception>
    public DoubleVector Apply(NMathFunctions.DoubleBinaryFunction function, DoubleVector v)
    {
      // The length check runs before allocation, so a mismatch leaves no partial result.
      if( numElements_ != v.numElements_ )
        throw new MismatchedSizeException( "Apply binary function", numElements_, v.numElements_ );

      DoubleVector nv = new DoubleVector(numElements_);

      for (int i=0; i<numElements_; ++i)
        nv[i] = function( this[i], v[i] );

      return nv;
    }

    /// <summary>
    /// Transforms this vector in place. Sets the value of each element to the value
    /// generated by calling the passed function.
    /// </summary>
    /// <param name="function">
    /// A function that takes no arguments and returns a <c>double</c>.
    /// </param>
    /// <returns>The vector itself.</returns>
    /// <seealso cref="NMathFunctions"/>
    /// <seealso cref="NMathFunctions.DoubleFunction"/>
    public DoubleVector Transform(NMathFunctions.DoubleFunction function)
    {
      // Calls the function once per element in index order, so a stateful generator fills
      // positions 0, 1, 2 and so on.
      for (int i=0; i<numElements_; ++i)
        this[i] = function();

      return this;
    }

    /// <summary>
    /// Transforms this vector in place. Sets the value of each element to the result
    /// of calling the passed function.
    /// </summary>
    /// <param name="function">
    /// A function that takes a <c>double</c> and returns a <c>double</c>.
    /// The passed argument is the current value of the element, and the element is
    /// set to the return value.
    /// </param>
    /// <seealso cref="NMathFunctions"/>
    /// <seealso cref="NMathFunctions.DoubleUnaryFunction"/>
    public DoubleVector Transform(NMathFunctions.DoubleUnaryFunction function)
    {
      double d;
      for (int i=0; i<numElements_; ++i)
      {
        // Each element is read and replaced in place. The writes reach the shared block, so other
        // views of it change as well.
        d = this[i];
        this[i] = function(d);
      }

      return this;
    }

    /// <summary>
    /// Transforms this vector in place. Sets the value of each element to the result
    /// of calling the passed function.
    /// </summary>
    /// <param name="function">
    /// A function that takes a <c>double</c> and a <c>int</c> and returns a <c>double</c>.
    /// The <c>double</c> is the current value of the element, and element is
    /// set to the return value.
    /// </param>
    /// <param name="x">A <c>int</c> scalar used in function.</param>
    /// <seealso cref="NMathFunctions"/>
    /// <seealso cref="NMathFunctions.DoubleIntFunction"/>
    public DoubleVector Transform(NMathFunctions.DoubleIntFunction function, int x)
    {
      double d;
      for (int i=0; i<numElements_; ++i)
      {
        d = this[i];
        // The int x is the same on every call; only the element value varies.
        this[i] = function(d, x);
      }

      return this;
    }

    /// <summary>
    /// Transforms this vector in place. Sets the value of each element to the result
    /// of calling the passed function.
    /// </summary>
    /// <param name="function">
    /// A function that takes two <c>double</c>s and returns a <c>double</c>. The first <c>double</c>
    /// is the current value of the element, and the element is
    /// set to the return value.
    /// </param>
    /// <param name="x">A <c>double</c> scalar used in function.</param>
    /// <seealso cref="NMathFunctions"/>
    /// <seealso cref="NMathFunctions.DoubleBinaryFunction"/>
    public DoubleVector Transform(NMathFunctions.DoubleBinaryFunction function, double x)
    {
      double d;
      for (int i=0; i<numElements_; ++i)
      {
        d = this[i];
        // In-place counterpart of Apply with a double scalar; it returns this vector so calls can
        // be chained.
        this[i] = function(d, x);
      }

      return this;
    }

    /// <summary>
    /// Transforms this vector in place. Sets the value of each element to the result
    /// of calling the passed function.
    /// </summary>
    /// <param name="function">
    /// A function that takes two <c>double</c>s and returns a <c>double</c>. The first <c>double</c>
    /// is the current value of the element, and the element is
    /// set to the return value.
    /// </param>
    /// <param name="v">A <c>DoubleVector</c> used as the second parameter of the function.</param>
    /// <seealso cref="NMathFunctions"/>
    /// <seealso cref="NMathFunctions.DoubleBinaryFunction"/>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if this vector and vector <c>v</c> are not the same length.
    /// </exception>
    public DoubleVector Transform(NMathFunctions.DoubleBinaryFunction function, DoubleVector v)
    {
      // Checked before any element is changed, so a mismatch leaves this vector untouched.
      if( numElements_ != v.numElements_ )
        throw new MismatchedSizeException( "Apply binary function", numElements_, v.numElements_ );

      double d;
      for (int i=0; i<numElements_; ++i)
      {
        d = this[i];
        // v is read at the same logical index, so v may be a strided or reversed view.
        this[i] = function( d, v[i] );
      }

      return this;
    }

    /// <summary>
    /// Overloaded.  Returns true if two vectors are elementwise equal.
    /// </summary>
    /// <param name="o"> Object to test.</param>
    /// <returns>
    /// True if the two vectors are elementwise equals; false if not.
    /// </returns>
    public override bool Equals( object o )
    {
      // Requires the exact runtime type, so an instance of a derived type never equals a plain
      // DoubleVector.
      if (o == null || o.GetType() != GetType() )
        return false;

      DoubleVector v = (DoubleVector) o ;

      if (v.numElements_ != numElements_ )
        return false;

      // Uses double inequality, so any NaN element makes the vectors unequal, even to themselves;
      // NaNEquals treats NaNs in matching positions as equal.
      for (int i=0; i<numElements_; ++i)
        if (this[i] != v[i]) return false;

      return true;
    }

    /// <summary>
    /// Returns true if two vectors are elementwise equal or both
    /// contain NaN in the same position.
    /// </summary>
    /// <param name="o"> Object to test.</param>
    /// <returns>
    /// True if the two vectors are elementwise equals or both
    /// contain NaN in the same position; false if not.
    public bool NaNEquals( object o )
    {
      if (o == null || o.GetType() != GetType() )
        return false;

      DoubleVector v = (DoubleVector) o ;

      if (v.numElements_ != numElements_ )
        return false;

      for (int i=0; i<numElements_; ++i)
      {
        // Skips the comparison only when both elements are NaN. Example: [1, NaN] against [1, NaN]
        // is equal here but not in Equals, while [NaN] against [2] is unequal because only one
        // side is NaN.
        if ((!Double.IsNaN(this[i]) || !Double.IsNaN(v[i])) && this[i] != v[i])
          return false;
      }

      return true;
    }

      /// <summary>
    /// Resize vector. The values in the original vector are preserved up to the
    /// new number of elements.
    /// </summary>
    /// <param name="elements">
    /// New number of elements in vector.
    /// </param>
    public void Resize( int elements )
    {
      // Shrinking only lowers the count. The block and stride stay, so the vector still shares
      // storage and the dropped values remain in the block.
      if (elements <= numElements_ )
        numElements_ = elements;
      else
      {
        // Growing gathers the current elements into a new contiguous block. This also detaches the
        // vector from any shared storage and resets the stride to 1.
        DoubleDataBlock newBlock = new DoubleDataBlock( elements );
        DotNetBlas.copy(numElements_, block_, stride_, newBlock, 1);
        block_ = newBlock;
        numElements_ = elements;
        stride_ = 1;
      }
    }

    /// <summary>
    /// Implements interface  <c>ISerializable</c>
    /// </summary>
    /// <param name="si"><c>SerializationInfo</c></param>
    /// <param name="ctx"><c>StreamingContext</c></param>
    public void GetObjectData(SerializationInfo si, StreamingContext ctx)
    {
      // Stores a compact copy of the logical elements. Stride and block sharing are not part of
      // the serialized data, so a view serializes only the values it exposes.
      double[] darr = new double[numElements_];
      for (int c=0; c<numElements_; ++c)
      {
        darr[c] = this[c];
      }
      si.AddValue( DataName, darr, darr.GetType() );
    }

    private void InternalParse(TextReader reader)
    {
      // Passes 0 as the styles and false to tell the shared parser that no NumberStyles were
      // given.
      InternalParse( reader, 0, false );
    }

    private void InternalParse(TextReader reader, NumberStyles styles)
    {
      // The true flag tells the shared parser to honour styles.
      InternalParse( reader, styles, true );
    }

    private void InternalParse(TextReader reader, NumberStyles styles,
      bool style)
    {
      System.Text.StringBuilder s = new System.Text.StringBuilder();

      int c;
      // Skips leading whitespace; c is -1 at end of stream.
      for ( c = reader.Read(); c>-1 && Char.IsWhiteSpace((char) c); c = reader.Read() ) ;

      // Anything other than '[' as the first non-whitespace character is rejected, and so is an
      // empty or all-whitespace stream.
      if ( c < 0 || (char) c != '[')
        throw new NMathFormatException( "Badly formatted stream" );

      // Collects text up to the closing bracket and consumes that bracket, so the reader is left
      // just after it and can supply further vectors. If no ']' appears, everything up to end of
      // stream is collected.
      for ( c = reader.Read(); c>-1 && (char) c != ']'; c = reader.Read() )
        s.Append( (char) c );

      // The inner text, without brackets, goes to the string parser along with the styles and the
      // flag.
      InternalParse( s.ToString(), styles, style );
    }

    private void InternalParse(string s)
    {
      // String counterpart of the reader overload: 0 and false mean that no NumberStyles were
      // supplied.
      InternalParse( s, 0, false );
    }

    private void InternalParse(string s, NumberStyles styles)
    {
      InternalParse( s, styles, true );
    }

    /// <summary>
    /// Parses the elements, separated by white space; brackets are skipped, so both a whole "[ ... ]"
    /// string and the inner text from the reader parser are accepted.
    /// </summary>
    private void InternalParse( string s, NumberStyles styles, bool style )
    {
      string[] tokens = s.Split( new char[] { ' ', '\t', '\r', '\n', '[', ']' }, StringSplitOptions.RemoveEmptyEntries );
      block_ = new DoubleDataBlock( tokens.Length );
      numElements_ = tokens.Length;
      for ( int i = 0; i < tokens.Length; i++ )
        block_[i] = style ? double.Parse( tokens[i], styles ) : double.Parse( tokens[i] );
      stride_ = 1;
    }

    public DataTable ToDataTable()
    {
      // Produces an unnamed table; the overload below gives the table a name.
      return ToDataTable(new DataTable());
    }

    public DataTable ToDataTable(string name)
    {
      return ToDataTable(new DataTable(name));
    }

    /// <summary>
    /// Adds one double column named "column1" to the given table and one row per element in index
    /// order. The DataTable constructor reads the same layout back from column 0.
    /// </summary>
    private DataTable ToDataTable(DataTable table)
    {
      table.Columns.Add("column1", typeof(double));
      // The array is reused for every row. Rows.Add copies its values into the new row, so later
      // overwrites do not affect earlier rows.
      object[] objArr = new object[1];
      for (int i = 0; i < numElements_; i++)
      {
        objArr[0] = this[i];
        table.Rows.Add(objArr);
      }
      return table;
    }

     /// <summary>
     /// Range test shared by slice reads and Set. It throws when the first position or the computed
     /// last position is not below Length. Example: on length 6, start 1 with length 3 and stride 2
     /// gives end 5 and passes, while start 6 throws.
     /// </summary>
     private void CheckSlice(int start, int len, int stride)
    {
      int end = start + stride*(len-1);

      if (start >= numElements_ || end >= numElements_)
      {
        string msg;
        msg = string.Format("Slice({0},{1},{2}) is out of bounds.",
          start, len, stride);
        throw new IndexOutOfRangeException(msg);
      }
    }

    /// <summary>
    ///  Copies the elements of the vector to a new array.
    /// </summary>
    public double[] ToArray()
    {
      // Copies through the indexer, so the array is contiguous and in logical order even for
      // strided or reversed views.
      double[] a = new double[numElements_];
      for (int i = 0; i < a.Length; ++i)
      {
        a[i] = this[i];
      }
      return a;
    }

    /// <summary>
    /// Reverses the elements in a vector.
    /// </summary>
    public DoubleVector Reverse()
    {
      // Returns a view with negative stride over the same storage, not a copy. Example: for a
      // length-4 vector the view starts at element 3 and steps backward, so a write to the
      // reversed view changes the original.
      return this[new Range(Position.End, Position.Start, -1)];
    }

#region Static methods

    /// <summary>
    /// Parses a <c>string</c> to create a new <c>DoubleVector</c>.
    /// </summary>
    /// <param name="s">The <c>string</c> to parse.</param>
    public static DoubleVector Parse(string s)
    {
      // Each Parse overload only forwards to the matching constructor.
      return new DoubleVector(s);
    }

    /// <summary>
    /// Parses a <c>string</c> to create a new <c>DoubleVector</c>.
    /// </summary>
    /// <param name="s">The <c>string</c> to parse.</param>
    /// <param name="styles">The <c>NumberStyles</c> used in parsing <c>s</c>.</param>
    public static DoubleVector Parse(string s, NumberStyles styles)
    {
      return new DoubleVector(s, styles);
    }

    /// <summary>
    /// Parses a <c>TextReader</c> to create a new <c>DoubleVector</c>.
    /// </summary>
    /// <param name="reader">The <c>TextReader</c> to parse.</param>
    public static DoubleVector Parse(TextReader reader)
    {
      return new DoubleVector(reader);
    }

    /// <summary>
    /// Parses a <c>TextReader</c> to create a new <c>DoubleVector</c>.
    /// </summary>
    /// <param name="reader">The <c>TextReader</c> to parse.</param>
    /// <param name="styles">The <c>NumberStyles</c> used in parsing <c>s</c>.</param>
    public static DoubleVector Parse(TextReader reader, NumberStyles styles)
    {
      return new DoubleVector(reader, styles);
    }

    /// <summary>
    /// Static unary negation.  Returns the vector
    /// with each element negated: <c>v = -v</c>.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c></param>
    /// <returns>Negated vector.</returns>
    public static DoubleVector Negate(DoubleVector v)
    {
      // Allocates a new negated vector; v is not changed.
      return -v;
    }

    /// <summary>
    /// Increments a vector by one.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c></param>
    /// <returns>Incremented vector.</returns>
    public static DoubleVector Increment(DoubleVector v)
    {
      // The ++ operator mutates v in place and returns it, so this returns the same instance with
      // every element increased by one.
      return v++;
    }

    /// <summary>
    /// Decrements a vector by one.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c></param>
    /// <returns>Decremented vector.</returns>
    public static DoubleVector Decrement(DoubleVector v)
    {
      // The -- operator mutates v in place, so the returned reference is v itself with every
      // element decreased by one.
      return v--;
    }

    /// <summary>
    /// Static binary addition.  Add two vectors.  Returns the result.
    /// <c>v + w</c>
    /// </summary>
    /// <param name="v"><c>DoubleVector</c></param>
    /// <param name="w">A second <c>DoubleVector</c>.</param>
    /// <returns>New vector, each element the sum of corresponding elements
    /// in <c>v</c> and <c>w</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown when the sizes of two vectors
    /// being operated upon do not match.
    /// </exception>
    public static DoubleVector Add(DoubleVector v, DoubleVector w)
    {
      // Allocates a new result through operator +, which checks the lengths.
      return v + w;
    }

    /// <summary>
    /// Static binary addition.  Add a vector and a double. For example,  <c>v + d</c>.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c></param>
    /// <param name="s"><c>double</c>.</param>
    /// <returns><c>v</c> + <c>d</c>, or vector with each element <c>v[i]</c> + <c>d</c>.</returns>
    public static DoubleVector Add(DoubleVector v, double s)
    {
      return v + s;
    }

    /// <summary>
    /// Static binary addition.  Adds a double and a vector.  For example,  <c>d + v</c>.
    /// </summary>
    /// <param name="s">A <c>double</c>.</param>
    /// <param name="v">A <c>DoubleVector</c>.</param>
    /// <returns><c>d</c> + <c>v</c>, or vector with each element <c>d</c> + <c>v[i]</c>.</returns>
    public static DoubleVector Add(double s, DoubleVector v)
    {
      return s + v;
    }

    /// <summary>
    /// Static binary addition and assignment.  Add two vectors and place the result
    /// into a third.  For example, <c>w = u + v</c>.
    /// </summary>
    /// <param name="u">A <c>DoubleVector</c>.</param>
    /// <param name="v">A <c>DoubleVector</c>.</param>
    /// <param name="w">A <c>DoubleVector</c> holding the result.</param>
    /// <exception cref="MismatchedSizeException">
    /// If the three vectors are not the same size.
    /// </exception>
    public static void Add(DoubleVector u, DoubleVector v, DoubleVector w)
    {
      // All three lengths must match. The result overwrites w's existing elements through w's
      // stride, and no vector is allocated.
      if (u.numElements_ != v.numElements_ ||
          u.numElements_ != w.numElements_ )
        throw new
          MismatchedSizeException("Adding two vectors and placing the result into a third",
                     u.numElements_, v.numElements_, w.numElements_ );

      DotNetBlas.Add(u.Length, u.block_, u.stride_, v.block_, v.stride_, w.block_, w.stride_);
      return ;
    }

    /// <summary>
    /// Static binary addition and assignment.  Add a vector to a double and place the result
    /// into a second vector.  For example, <c>v = d + v</c> or <c>v =  v + d</c>.
    /// </summary>
    /// <param name="u">A <c>DoubleVector</c>.</param>
    /// <param name="s">A double.</param>
    /// <param name="v">A <c>DoubleVector</c> holding the result.</param>
    /// <exception cref="MismatchedSizeException">
    /// If the two vectors are not the same size.
    /// </exception>
    public static void Add(DoubleVector u, double s, DoubleVector v)
    {
      if (u.numElements_ != v.numElements_  )
      throw new
          MismatchedSizeException("Adding a vector and a float and placing the result into a second vector",
                       u.numElements_, v.numElements_);

      // v is first filled with s, and then the kernel combines u into it to give s + u[i].
      v.Set(Range.All, s);
      DotNetBlas.Add(u.Length, u.block_, u.stride_, v.block_, v.stride_);
      return ;
    }

    /// <summary>
    /// Static binary addition and assignment.  Add a double to a vector and place the result
    /// into a second vector.  For example, <c>v = d + v</c> or <c>v = v + d</c>.
    /// </summary>
    /// <param name="s">A <c>double</c>.</param>
    /// <param name="u">A <c>DoubleVector</c>.</param>
    /// <param name="v">A <c>DoubleVector</c> holding the result.</param>
    /// <exception cref="MismatchedSizeException">
    /// If the two vectors are not the same size.
    /// </exception>
    public static void Add(double s, DoubleVector u, DoubleVector v )
    {
      if (u.numElements_ != v.numElements_  )
      throw new
          MismatchedSizeException("Adding a vector and a float and placing the result into a second vector",
                     u.numElements_, v.numElements_);

      // Addition commutes, so this runs the same fill-then-add sequence as the overload above.
      v.Set(Range.All, s);
      DotNetBlas.Add(u.Length, u.block_, u.stride_, v.block_, v.stride_);
      return ;
    }

    /// <summary>
    /// Static binary subtraction.  Subtract two vectors.  For example,
    /// <c>v - w</c>.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c>.</param>
    /// <param name="w">A second <c>DoubleVector</c>.</param>
    /// <returns>
    /// New vector, each element the difference of corresponding elements in
    /// <c>v</c> and <c>w</c>.
    /// </returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown when the sizes of two vectors
    /// being operated upon do not match.
    /// </exception>
    public static DoubleVector Subtract(DoubleVector v, DoubleVector w)
    {
      // Operator form; returns a new vector of element-wise differences.
      return v - w;
    }

    /// <summary>
    /// Static binary subtraction.  Subtract a double from a vector.  For example,
    /// <c>v - s</c>.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c></param>
    /// <param name="s">A double.</param>
    /// <returns><c>v</c> - <c>d</c>, or vector with each element <c>v[i]</c> - <c>d</c>.</returns>
    ///
    public static DoubleVector Subtract(DoubleVector v, double s)
    {
      return v - s;
    }

    /// <summary>
    /// Static binary subtraction.  Subtract a vector from a double.
    /// For example <c>d - v</c>.
    /// </summary>
    /// <param name="s">A double.</param>
    /// <param name="v"><c>DoubleVector</c>.</param>
    /// <returns><c>d</c> - <c>v</c>, or vector with each element <c>d</c> - <c>v[i]</c>.</returns>
    public static DoubleVector Subtract(double s, DoubleVector v)
    {
      return s - v;
    }

    /// <summary>
    /// Static binary multiply.  Multiply two vectors.  Returns the result.
    /// <c>v * w</c>.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c></param>
    /// <param name="w">A second <c>DoubleVector</c>.</param>
    /// <returns>New vector, each element the product of corresponding elements
    /// in <c>v</c> and <c>w</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown when the sizes of two vectors
    /// being operated upon do not match.
    /// </exception>
    public static DoubleVector Multiply(DoubleVector v, DoubleVector w)
    {
      return v * w;
    }

    /// <summary>
    /// Static binary subtraction and assignment.  Subtract two vectors and place the result
    /// into a third.  For example, <c>w = u - v</c>.
    /// </summary>
    /// <param name="u">A <c>DoubleVector</c>.</param>
    /// <param name="v">A <c>DoubleVector</c>.</param>
    /// <param name="w">A <c>DoubleVector</c> holding the result.</param>
    /// <exception cref="MismatchedSizeException">
    /// If the three vectors are not the same size.
    /// </exception>
    public static void Subtract(DoubleVector u, DoubleVector v, DoubleVector w )
    {
      // All three lengths must match; w receives u[i] - v[i] in place.
      if (u.numElements_ != v.numElements_ ||
          u.numElements_ != w.numElements_ )
        throw new
          MismatchedSizeException("Subtracting two vectors and placing the result into a third",
                     u.numElements_, v.numElements_, w.numElements_ );

      DotNetBlas.Subtract(u.Length, u.block_, u.stride_, v.block_, v.stride_, w.block_, w.stride_);
      return ;
    }

    /// <summary>
    /// Static binary subtraction and assignment.  Subtract a double from a  vector and place the result
    /// into a second vector.  For example, <c>w = u - d</c>.
    /// </summary>
    /// <param name="u">A <c>DoubleVector</c>.</param>
    /// <param name="s">A <c>double</c>.</param>
    /// <param name="v">A <c>DoubleVector</c> holding the result.</param>
    /// <exception cref="MismatchedSizeException">
    /// If the two vectors are not the same size.
    /// </exception>
    public static void Subtract(DoubleVector u, double s, DoubleVector v)
    {
      if (u.numElements_ != v.numElements_  )
      throw new
          MismatchedSizeException("Subracting a float from a vector and placing the result into a second vector",
                       u.numElements_, v.numElements_);

      // Filling with -s before adding u gives u[i] - s. Example: with s = 2 and u[i] = 5, the slot
      // holds -2 and then 3.
      v.Set(Range.All, -s);
      DotNetBlas.Add(u.Length, u.block_, u.stride_, v.block_, v.stride_);

      return ;
    }

    /// <summary>
    /// Static binary subtraction and assignment.  Subtract a vector from a double and place the result
    /// into a second vector.  For example, <c>w = w - u</c>.
    /// </summary>
    /// <param name="s">A <c>double</c>.</param>
    /// <param name="u">A <c>DoubleVector</c>.</param>
    /// <param name="v">A <c>DoubleVector</c> holding the result.</param>
    /// <exception cref="MismatchedSizeException">
    /// If the two vectors are not the same size.
    /// </exception>
    public static void Subtract(double s, DoubleVector u, DoubleVector v )
    {
      if (u.numElements_ != v.numElements_  )
      throw new
          MismatchedSizeException("Subtracting a vector from a float and placing the result into a second vector",
                     u.numElements_, v.numElements_);

      // A temporary vector filled with s serves as the left operand, so the three-vector kernel
      // can write s - u[i] into v.
      DoubleVector t = new DoubleVector(u.numElements_, s);
      DotNetBlas.Subtract(t.numElements_, t.block_, t.stride_, u.block_, u.stride_, v.block_, v.stride_);
      return;
    }

    /// <summary>
    /// Static binary multiplication.  Multiplies a double by a vector.  For example,
    /// <c>w = v * d</c>
    /// </summary>
    /// <param name="v"><c>DoubleVector</c>.</param>
    /// <param name="s">A <c>double</c>.</param>
    /// <returns><c>w = v * d</c>.</returns>
    public static DoubleVector Multiply(DoubleVector v, double s)
    {
      return v * s;
    }

    /// <summary>
    /// Static binary multiplication.  Multiplies a double by a vector.  For example,
    /// <c>w = d * v</c>
    /// </summary>
    /// <param name="s">A <c>double</c>.</param>
    /// <param name="v"><c>DoubleVector</c>.</param>
    /// <returns><c>w = d * v</c>.</returns>
    public static DoubleVector Multiply(double s, DoubleVector v)
    {
      return s * v;
    }

    /// <summary>
    /// Static binary multiplication and assignment.  Multiply two vectors and place the result
    /// into a third.  For example, <c>w = u * v</c>.
    /// </summary>
    /// <param name="u">A <c>DoubleVector</c>.</param>
    /// <param name="v">A <c>DoubleVector</c>.</param>
    /// <param name="w">A <c>DoubleVector</c> holding the result.</param>
    /// <exception cref="MismatchedSizeException">
    /// If the three vectors are not the same size.
    /// </exception>
    public static void Multiply(DoubleVector u, DoubleVector v, DoubleVector w )
    {
      // All three lengths must match; w receives the element-wise products in place.
      if (u.numElements_ != v.numElements_ ||
          u.numElements_ != w.numElements_ )
        throw new
          MismatchedSizeException("Multiplying two vectors and placing the result into a third",
                     u.numElements_, v.numElements_, w.numElements_ );

      DotNetBlas.Multiply(u.Length, u.block_, u.stride_, v.block_, v.stride_, w.block_, w.stride_);
      return ;
    }

    /// <summary>
    /// Static binary multiplication and assignment.  Multiply a vector and a double and place the result
    /// into a second vector.  For example, <c>w = u * d</c>.
    /// </summary>
    /// <param name="u">A <c>DoubleVector</c>.</param>
    /// <param name="s">A <c>float</c>.</param>
    /// <param name="v">A <c>DoubleVector</c> holding the result.</param>
    /// <exception cref="MismatchedSizeException">
    /// If the two vectors are not the same size.
    /// </exception>
    public static void Multiply(DoubleVector u, double s, DoubleVector v )
    {
      if (u.numElements_ != v.numElements_  )
      throw new
          MismatchedSizeException("Multiplying a vector and a double and placing the result into a second vector",
                     u.numElements_, v.numElements_);

      // Scales u by s straight into v; nothing is filled beforehand.
      DotNetBlas.Multiply(u.numElements_, s, u.block_, u.stride_, v.block_, v.stride_);
      return;
    }

    /// <summary>
    /// Static binary multiplication and assignment.  Multiplies a vector by a double and places the result
    /// into a second vector.  For example, <c>v = d * u</c>.
    /// </summary>
    /// <param name="s">A <c>float</c>.</param>
    /// <param name="u">A <c>DoubleVector</c>.</param>
    /// <param name="v">A <c>DoubleVector</c> holding the result.</param>
    public static void Multiply(double s, DoubleVector u, DoubleVector v)
    {
      // Multiplication is commutative
      Multiply( u, s, v );
    }

    /// <summary>
    /// Static binary division.  Divides two vectors.  For example,  <c>v / w</c>
    /// </summary>
    /// <param name="v"><c>DoubleVector</c></param>
    /// <param name="w">A second <c>DoubleVector</c>.</param>
    /// <exception cref="MismatchedSizeException">
    /// Thrown when the sizes of two vectors
    /// being operated upon do not match.
    /// </exception>
    public static DoubleVector Divide(DoubleVector v, DoubleVector w)
    {
      return v / w;
    }

    /// <summary>
    /// Static binary division.  Divides a vector by a  double.  For example,  <c>v / d</c>
    /// </summary>
    /// <param name="v"><c>DoubleVector</c></param>
    /// <param name="s">A <c>double</c>.</param>
    /// <returns><c>vesult</c> divided by <c>d</c>.</returns>
    public static DoubleVector Divide(DoubleVector v, double s)
    {
      return v / s;
    }

     /// <summary>
    /// Static binary division.  Divides a double by a vector.  For example,  <c>d / v</c>
    /// </summary>
    /// <param name="s">double</param>
    /// <param name="v"><c>DoubleVector</c></param>
    /// <returns><c>d</c> divided by <c>v</c>.</returns>
    public static DoubleVector Divide(double s, DoubleVector v)
    {
      return s / v;
    }

    /// <summary>
    /// Static binary division and assignment.  Divides two vectors and put the result in
    /// a third.  For example,  <c>w = u / v</c>.
    /// </summary>
    /// <param name="u">A <c>DoubleVector</c>.</param>
    /// <param name="v">A <c>DoubleVector</c>.</param>
    /// <param name="w">A <c>DoubleVector</c> holding the result.</param>
    /// <exception cref="MismatchedSizeException">
    /// If the three vectors are not the same size.
    /// </exception>
    public static void Divide(DoubleVector u, DoubleVector v, DoubleVector w )
    {
      // All three lengths must match; w receives u[i] / v[i] in place.
      if (u.numElements_ != v.numElements_ ||
          u.numElements_ != w.numElements_ )
        throw new
          MismatchedSizeException("Dividing a vector by another vector and placing the result into a third",
                     u.numElements_, v.numElements_, w.numElements_ );

      DotNetBlas.Divide(u.Length, u.block_, u.stride_, v.block_, v.stride_, w.block_, w.stride_);
      return ;
    }

    /// <summary>
    /// Static binary division and assignment.  Divides a vector by a double and put the result in
    /// a second vector.  For example,  <c>v = u / d</c>.
    /// </summary>
    /// <param name="u">A <c>DoubleVector</c>.</param>
    /// <param name="s">A <c>double</c>.</param>
    /// <param name="v">A <c>DoubleVector</c> holding the result.</param>
    /// <exception cref="MismatchedSizeException">
    /// If the three vectors are not the same size.
    /// </exception>
    public static void Divide(DoubleVector u, double s, DoubleVector v )
    {
      if (u.numElements_ != v.numElements_  )
      throw new
          MismatchedSizeException("Dividing a vector by a scalar and placing the result into a second vector",
                     u.numElements_, v.numElements_);

      // Divides by multiplying with the reciprocal. Example: s = 4 scales by 0.25, while s = 0
      // gives an infinite factor, so nonzero elements become infinities and zero elements become
      // NaN.
      DotNetBlas.Multiply(u.numElements_, 1.0 / s, u.block_, u.stride_, v.block_, v.stride_);
      return;
    }

    /// <summary>
    /// Static binary division and assignment.  Divides a double by a vector and put the result in
    /// a second vector.  For example,  <c>v = d / u</c>.
    /// </summary>
    /// <param name="s">A <c>double</c>.</param>
    /// <param name="u">A <c>DoubleVector</c>.</param>
    /// <param name="v">A <c>DoubleVector</c> holding the result.</param>
    /// <exception cref="MismatchedSizeException">
    /// If the three vectors are not the same size.
    /// </exception>
    public static void Divide(double s, DoubleVector u, DoubleVector v )
    {
      if (u.numElements_ != v.numElements_  )
      throw new
          MismatchedSizeException("Dividing a scalar by a vector and placing the result into a second vector",
                     u.numElements_, v.numElements_);

      // A temporary vector filled with s is the dividend, so v receives s / u[i].
      DoubleVector t = new DoubleVector(u.numElements_, s);
      DotNetBlas.Divide(t.numElements_, t.block_, t.stride_, u.block_, u.stride_, v.block_, v.stride_);
      return;
    }

#endregion

    /// <summary>
    /// Implicit widinging conversion from FloatVector to DoubleVector
    /// </summary>
    /// <param name="v"><c>FloatVector</c> to convert.</param>
    public static implicit operator DoubleVector(FloatVector v)
    {
      // Each of v's elements, in order, is widened to double in a new block. The result is a
      // stride-1 vector over that block and shares nothing with the FloatVector.
      DoubleDataBlock ddata = new DoubleDataBlock(v.Length);
      for (int i = 0; i < v.Length; ++i)
      {
        ddata[i] = v[i];
      }
      return new DoubleVector(ddata, v.Length, 1);
    }

#region Operators

    /// <summary>
    /// Overloaded.  Compares two <c>DoubleVector</c>s.  Returns true if each element in <c>v</c>  is
    /// equal to each element in <c>w</c> and both vectors have the same number of elements.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c> to compare.</param>
    /// <param name="w"><c>DoubleVector</c> to compare.</param>
    /// <returns>True if the each element in <c>v</c>  is
    /// equal to each element in <c>w</c> and both vectors have the same number of elements;
    /// returns false otherwise.</returns>
    public static bool operator == ( DoubleVector v, DoubleVector w )
    {
      // The object casts compare references, so this operator is not entered again. Two nulls are
      // equal; a null and a non-null vector are not.
      if ( (object) v == null )
        return (object) w == null;

      return v.Equals(w);
    }

    /// <summary>
    /// Overloaded. Compares two <c>DoubleVector</c>s.  Returns true if any element in <c>v</c>
    /// is not equal to the corresponding element in <c>w</c> or if <c>v</c> and <c>w</c> have a
    /// different number of elements.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c> to compare.</param>
    /// <param name="w"><c>DoubleVector</c> to compare.</param>
    /// <returns>True if any element in <c>v</c>
    /// is not equal to the corresponding element in <c>w</c> or if <c>v</c> and <c>w</c>
    /// have a different number of elements; returns false otherwise.</returns>
    public static bool operator !=( DoubleVector v, DoubleVector w )
    {
      // Defined as the negation of ==, so null handling and NaN behaviour are the same as there.
      return !(v == w);
    }

    /// <summary>
    /// Unary plus returns the <c>DoubleVector</c> itself.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c> to plus.</param>
    /// <returns><c>v</c> itself.</returns>
    public static DoubleVector operator +( DoubleVector v )
    {
      // Returns v itself, not a copy.
      return v;
    }

    /// <summary>
    /// Unary negation operator returns <c>DoubleVector</c> with negative of each
    /// element in <c>v</c>.
    /// </summary>
    /// <param name="v">Vector to negate</param>
    /// <returns><c>w[i]</c> = -<c>v[i]</c> for <c>i</c> = <c>0</c> to <c>v.Length</c></returns>
    public static DoubleVector operator -( DoubleVector v )
    {
      // Negates into a new vector; v is only read.
      DoubleVector negV = new DoubleVector(v.numElements_);

      DotNetBlas.Negate(v.numElements_, v.block_, v.stride_, negV.block_, negV.stride_);
      return negV;
    }

    /// <summary>
    /// Overloaded. Prefix increment operator. Increments each element in
    /// vector by one.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c> to be incremented.</param>
    /// <returns>Incremented vector.</returns>
    public static DoubleVector operator ++( DoubleVector v )
    {
      // Increments in place through v's stride, so every view that shares v's block sees the
      // change.
      DotNetBlas.Increment(v.numElements_, v.block_, v.stride_);
      return v;
    }

    /// <summary>
    /// Overloaded. Prefix decrement operator. Decrements each element in
    /// vector by one.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c> to be decremented.</param>
    /// <returns>Decremented vector.</returns>
    public static DoubleVector operator --( DoubleVector v )
    {
      // Decrements in place, with the same effect on shared views as ++.
      DotNetBlas.Decrement(v.numElements_, v.block_, v.stride_);

      return v;
    }

    /// <summary>
    /// Overloaded.  Binary addition operator.  Adds two vectors.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c> to add.</param>
    /// <param name="w"><c>DoubleVector</c> to add.</param>
     /// <returns>New vector, each elements is sum of the corresponding elements in
    /// v and w.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown when the sizes of two vectors
    /// being operated upon do not match.
    /// </exception>
    /// <remarks>Doesn't destroy vector being added to.</remarks>
    public static DoubleVector operator +( DoubleVector v, DoubleVector w )
    {
      // The lengths are checked before the result is allocated.
      if (v.numElements_ != w.numElements_  )
      throw new
        MismatchedSizeException("Adding two vectors",
                     v.numElements_, w.numElements_);

      DoubleVector result = new DoubleVector(v.numElements_);

      DotNetBlas.Add(v.numElements_, v.block_, v.stride_, w.block_,
                 w.stride_, result.block_, result.stride_);
      return result;
    }

    /// <summary>
    /// Overloaded.  Binary addition operator.  Adds a vector and a double.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c> </param>
    /// <param name="s">double</param>
    /// <returns><c>v</c> + <c>d</c>, or vector with each element
    /// <c>v[i]</c> + <c>d</c>.</returns>
    public static DoubleVector operator +( DoubleVector v, double s )
    {
      // The result starts filled with s and the kernel adds v into it, so v is only read.
      DoubleVector result = new DoubleVector(v.numElements_, s);
      DotNetBlas.Add(v.numElements_, v.block_, v.stride_, result.block_,
                 result.stride_);

      return result;
    }

    /// <summary>
    /// Overloaded.  Binary addition operator.  Adds a double and a vector.
    /// </summary>
    /// <param name="w"><c>DoubleVector</c> </param>
    /// <param name="s">double</param>
    /// <returns><c>s</c> + <c>v</c>, or vector with each element
    /// <c>s</c> + <c>v[i]</c>.</returns>
    public static DoubleVector operator +( double s, DoubleVector v )
    {
      // Same fill-then-add sequence as the vector-plus-scalar operator, since addition commutes.
      DoubleVector result = new DoubleVector(v.numElements_, s);
      DotNetBlas.Add(v.numElements_, v.block_, v.stride_, result.block_,
                 result.stride_);
      return result;
    }

    /// <summary>
    /// Overloaded.  Binary subtraction operator.  Subtracts two vectors.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c> </param>
    /// <param name="w">Another<c>DoubleVector</c>.</param>
    /// <returns><c>v</c> - <c>w</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown when the sizes of two vectors
    /// being operated upon do not match.
    /// </exception>
    public static DoubleVector operator -( DoubleVector v, DoubleVector w )
    {
      // The lengths are checked before the result is allocated; the result holds v[i] - w[i].
      if (v.numElements_ != w.numElements_  )
      throw new
        MismatchedSizeException("Subtracting two vectors",
                     v.numElements_, w.numElements_);

      DoubleVector result = new DoubleVector(v.numElements_);

      DotNetBlas.Subtract(v.numElements_, v.block_, v.stride_,
                   w.block_, w.stride_, result.block_, result.stride_);
      return result;
    }

    /// <summary>
    /// Overloaded.  Binary subtraction operator.  Subtracts a double from a vector.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c> </param>
    /// <param name="s">double</param>
    /// <returns><c>v</c> - <c>d</c>, or vector with each element
    /// <c>v[i]</c> - <c>d</c>.</returns>
    public static DoubleVector operator -( DoubleVector v, double s )
    {
      // Filling with -s turns subtraction of a scalar into addition. Example: v[i] = 7 and s = 3
      // give -3 + 7 = 4.
      DoubleVector result = new DoubleVector(v.numElements_, -s);
      DotNetBlas.Add(v.numElements_, v.block_, v.stride_, result.block_,
                 result.stride_);

      return result;
    }

    /// <summary>
    /// Overloaded.  Binary subtraction operator.  Subtracts a vector from
    /// a double.
    /// </summary>
    /// <param name="s">double</param>
    /// <param name="v"><c>DoubleVector</c></param>
    /// <returns><c>d</c> - <c>v</c>, or vector with each element
    /// <c>d</c> - <c>v[i]</c>.</returns>
    public static DoubleVector operator -( double s, DoubleVector v )
    {
      // The result starts at s, and the kernel subtracts v from it element by element.
      DoubleVector result = new DoubleVector(v.numElements_, s);
      DotNetBlas.Subtract(v.numElements_, result.block_, result.stride_, v.block_,
                   v.stride_);

      return result;
    }

    /// <summary>
    /// Overloaded. Binary multiplication operator. Multiplies
    /// each element in <c>v</c> by the corresponding element in <c>w</c>.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c> </param>
    /// <param name="w">Another<c>DoubleVector</c>.</param>
    /// <returns><c>v</c> * <c>w</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown when the sizes of two vectors
    /// being operated upon do not match.
    /// </exception>
    public static DoubleVector operator *( DoubleVector v, DoubleVector w )
    {
      // Element-wise product, not a dot product; the lengths must match.
      if (v.numElements_ != w.numElements_  )
      throw new
        MismatchedSizeException("Multiplying two vectors",
                     v.numElements_, w.numElements_);

      DoubleVector result = new DoubleVector(v.numElements_);

      DotNetBlas.Multiply(v.numElements_, v.block_, v.stride_, w.block_, w.stride_,
                   result.block_, result.stride_);
      return result;
    }

    /// <summary>
    /// Overloaded. Binary multiplication operator. Multiplies
    /// each element in <c>v</c> by <c>d</c>.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c> </param>
    /// <param name="s">A double.</param>
    /// <returns><c>v</c> * <c>d</c>.</returns>
    public static DoubleVector operator *( DoubleVector v, double s )
    {
      // Scales v into a new vector; v is unchanged.
      DoubleVector result = new DoubleVector(v.numElements_);

      DotNetBlas.Multiply(v.numElements_, s, v.block_, v.stride_, result.block_,
                 result.stride_);
      return result;
    }

    /// <summary>
    /// Overloaded. Binary multiplication operator. Multiplies
    /// each element in <c>v</c> by <c>d</c>.
    /// </summary>
    /// <param name="s">float.</param>
    /// <param name="v"><c>DoubleVector</c> </param>
    /// <returns><c>v</c> * <c>d</c>.</returns>
    public static DoubleVector operator *( double s, DoubleVector v )
    {
      // Multiplication is commutative
      DoubleVector result = new DoubleVector(v.numElements_);

      // Identical to the vector-times-scalar operator.
      DotNetBlas.Multiply(v.numElements_, s, v.block_, v.stride_, result.block_,
                 result.stride_);
      return result;
    }

    /// <summary>
    /// Overloaded.  Binary division operator.  Divides two vectors.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c>  </param>
    /// <param name="w">Another <c>DoubleVector</c>.</param>
    /// <returns><c>v</c> / <c>w</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown when the sizes of two vectors
    /// being operated upon do not match.
    /// </exception>
    public static DoubleVector operator /( DoubleVector v, DoubleVector w )
    {
      // Element-wise quotient; the lengths are checked before allocation.
      if (v.numElements_ != w.numElements_  )
      throw new
        MismatchedSizeException("Dividing two vectors",
                     v.numElements_, w.numElements_);

      DoubleVector result = new DoubleVector(v.numElements_);

      DotNetBlas.Divide(v.Length, v.block_, v.stride_, w.block_, w.stride_,
                 result.block_, result.stride_);
      return result;
    }

    /// <summary>
    /// Overloaded.  Binary division operator.  Divides a vector by a double.
    /// </summary>
    /// <param name="v"><c>DoubleVector</c>  </param>
    /// <param name="s">double.</param>
    /// <returns><c>v</c> / <c>d</c>.</returns>
    public static DoubleVector operator /( DoubleVector v, double s )
    {
      // Uses the reciprocal, like the three-argument Divide, so s = 0 gives infinities or NaN
      // rather than an exception.
      return (1.0 / s) * v;
    }

    /// <summary>
    /// Overloaded.  Binary division operator.  Divides a double by a vector.
    /// </summary>
    /// <param name="s">double</param>
    /// <param name="v"><c>DoubleVector</c>  </param>
    /// <returns><c>s</c> / <c>v</c>.</returns>
    public static DoubleVector operator /( double s, DoubleVector v )
    {
      // The result starts filled with s and is divided element by element by v; a zero element of
      // v gives an infinity, or NaN when s is also zero.
      DoubleVector result = new DoubleVector(v.numElements_, s);

      DotNetBlas.Divide(v.numElements_, result.block_, result.stride_, v.block_,
                 v.stride_);
      return result;
    }

#endregion

  }
}

#pragma warning restore 1591
