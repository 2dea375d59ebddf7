/*
 * Stores a complex vector as a view onto a DoubleComplexDataBlock, described by a stride between
 * elements and an element count. Slicing, Reverse and ShallowCopy make new views that share that
 * storage. Clone, DeepenThisCopy, growing Resize, the conversions and the value-returning
 * operators copy into fresh unit-stride blocks instead. Element access multiplies the logical
 * position by the stride before indexing the block, and whole-vector arithmetic passes each
 * operand's block, stride and count to DotNetBlas routines. Text input is scanned and handed to a
 * three-argument parse overload, output is written in a bracketed, space-separated form, and
 * serialization stores the elements as a flat array.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Collections;
using System.Runtime.Serialization;

using CenterSpace.NMath.Kernel;

namespace CenterSpace.NMath.Core
{
  /// <summary>Complex vector.</summary>
  /// <remarks>
  /// <para>
  /// The <see cref="DoubleComplexVector"/> class provides complex vectors whose elements
  /// are of type <see cref="DoubleComplex"/>.
  /// </para>
  /// <para>
  /// If you need to copy the underlying data from one vector to another, use one of the
  /// methods provided for copying vector data, such as the <see cref="Clone"/> method.
  /// </para>
  /// </remarks>
  /// <example>Vector examples.
  /// <code>
  /// DoubleComplexVector v1, v2;
  /// DoubleComplex z;
  ///
  /// // Make a 10 element vector filled with the value 3.
  /// v1 = new DoubleComplexVector( 10, new DoubleComplex( 3 ) );
  ///
  /// // Get the first element of v1.
  /// z = v1[0];
  /// // Get third and fourth elements of v1.
  /// v2 = v1[new Slice( 2, 2 )];
  ///
  /// // Get the elements in reverse order.
  /// v2 = v1.Reverse();
  ///
  /// // Subtract 1 from each element of v1.
  /// v2 = v1 - new DoubleComplex( 1.0 );
  /// </code>
  /// </example>
  [Serializable]
  public class DoubleComplexVector : IEnumerable, ICloneable, ISerializable
  {
    #region Public Constructors

    // Initialize static class members.
    static DoubleComplexVector()
    {
      // A static constructor runs once, before the first instance is created or any static member
      // is used, so this object is built before any vector exists.
      new LicenseChecker();
    }

    /// <summary>Default constructor.</summary>
    private DoubleComplexVector()
    {
    }

    /// <summary>Constructs a <see cref="DoubleComplexVector"/> from a <see cref="string"/>.</summary>
    public DoubleComplexVector( string s )
    {
      // This overload passes no NumberStyles, while the two-argument overload passes the caller's
      // styles.
      InternalParse( s );
    }

    /// <summary>Constructs a <see cref="DoubleComplexVector"/> from a <see cref="string"/>
    /// with a specified style.</summary>
    public DoubleComplexVector( string s, System.Globalization.NumberStyles styles )
    {
      InternalParse( s, styles );
    }

    /// <summary>Constructs a <see cref="DoubleComplexVector"/> from a <see cref="TextReader"/>.</summary>
    public DoubleComplexVector( TextReader reader )
    {
      // The reader overloads consume characters from the reader up to and including the closing
      // bracket.
      InternalParse( reader );
    }

    /// <summary>Constructs a <see cref="DoubleComplexVector"/> from a <see cref="TextReader"/>
    /// with a specified style.</summary>
    public DoubleComplexVector( TextReader reader, System.Globalization.NumberStyles styles )
    {
      InternalParse( reader, styles );
    }

    /// <summary>Constructs a <see cref="DoubleComplexVector"/> with the given <see cref="DoubleComplexDataBlock"/>.</summary>
    /// <param name="block">The data block.</param>
    /// <param name="length">The length.</param>
    /// <param name="stride">The stride.</param>
    internal DoubleComplexVector( DoubleComplexDataBlock block, int length, int stride )
    {
      // attach data.
      block_ = block;
      // The block is attached as given, not copied, so this vector shares storage with whoever
      // built the block.
      stride_ = stride;
      numElements_ = length;
      // current_ starts one stride before the first element, which matches the field's -1 initial
      // value for unit stride.
      current_ = -stride;
    }

    /// <summary>Constructor. Instantiates a vector of length <c>n</c> with every element zero.</summary>
    public DoubleComplexVector( int n )
    {
      block_ = new DoubleComplexDataBlock( n );
      numElements_ = n;
    }

    /// <summary>Constructor. Instantiates a vector of length <c>n</c> with every element set to <c>value</c>.</summary>
    public DoubleComplexVector( int n, DoubleComplex value ) : this( n )
    {
      for ( int i = 0; i < n; i++ ) block_[i] = value;
    }

    /// <summary>Constructor. Pairs element i of <c>reals</c> with element i of <c>imags</c>.</summary>
    public DoubleComplexVector( DoubleVector reals, DoubleVector imags ) : this( reals.Length )
    {
      for ( int i = 0; i < numElements_; i++ ) block_[i] = new DoubleComplex( reals[i], imags[i] );
    }

    #region Create from Data Base Tables

    /// <summary>Creates a vector from two parallel <see cref="DataTable"/>s.</summary>
    /// <param name="reals">A <see cref="DataTable"/> containing the real parts.</param>
    /// <param name="imags">A <see cref="DataTable"/> containing the imaginary parts.</param>
    public DoubleComplexVector( DataTable reals, DataTable imags ) :
      this( new DoubleVector( reals ), new DoubleVector( imags ) )
    {
    }

    /// <summary>Creates a vector from two parallel <see cref="DataView"/>s.</summary>
    /// <param name="reals">A <see cref="DataView"/> containing the real parts.</param>
    /// <param name="imags">A <see cref="DataView"/> containing the imaginary parts.</param>
    public DoubleComplexVector( DataView reals, DataView imags ) :
      this( new DoubleVector( reals ), new DoubleVector( imags ) )
    {
    }

    /// <summary>Creates a vector from two parallel <see cref="DataRowCollection"/>s.</summary>
    /// <param name="reals">A <see cref="DataRowCollection"/> containing the real parts.</param>
    /// <param name="imags">A <see cref="DataRowCollection"/> containing the imaginary parts.</param>
    public DoubleComplexVector( DataRowCollection reals, DataRowCollection imags ) :
      this( new DoubleVector( reals ), new DoubleVector( imags ) )
    {
    }

    /// <summary>Creates a vector from two parallel collections of <see cref="DataRow"/>s.</summary>
    /// <param name="reals">An array of <see cref="DataRow"/> containing the real parts.</param>
    /// <param name="imags">An array of <see cref="DataRow"/> containing the imaginary parts.</param>
    public DoubleComplexVector( DataRow[] reals, DataRow[] imags ) :
      this( new DoubleVector( reals ), new DoubleVector( imags ) )
    {
    }
    #endregion
    #endregion

    #region Class Members

    /// <summary>
    /// Key under which GetObjectData stores the element array in the SerializationInfo.
    /// </summary>
    private const string DataName = "Data";
    /// <summary>
    /// Backing storage, possibly shared with other vectors made by slicing or ShallowCopy. Logical
    /// element i is read as block_[i * stride_].
    /// </summary>
    private DoubleComplexDataBlock block_;
    /// <summary>
    /// Step between consecutive elements in the block. It is 1 after Resize grows the vector or
    /// after DeepenThisCopy, is a product of strides for slices, and is negative for Reverse.
    /// </summary>
    private int stride_ = 1;
    /// <summary>
    /// Set to minus the stride by the block constructor and copied by ShallowCopy.
    /// </summary>
    private int current_ = -1;
    /// <summary>
    /// Number of logical elements. Resize can lower it without touching the block, so it may be
    /// smaller than the block's capacity.
    /// </summary>
    private int numElements_ = 0;

    #endregion Class Members

    #region Public Properties

    /// <summary>Gets the stride, or increment, between the elements of the vector.</summary>
    /// <value>The stride, or increment, between the elements of the vector.</value>
    public int Stride
    {
      get { return stride_; }
    }

    /// <summary>
    /// Gets the length of the vector.
    /// </summary>
    /// <value>
    /// The length of the vector.
    /// </value>
    public int Length
    {
      get { return numElements_; }
    }

    /// <summary>Gets the vector's <see cref="DoubleComplexDataBlock"/>.</summary>
    public DoubleComplexDataBlock DataBlock
    {
      get { return block_; }
    }

    #endregion Public Properties

    #region Indexers

    /// <summary>Gets or sets the indexed elements of the vector.</summary>
    public DoubleComplexVector this[ Slice slice ]
    {
      // Returns a view, not a copy, so writes through the returned vector change this vector's
      // elements.
      get
      {
        // Get the properties of the slice.
        int beginSlice = slice.Begin( numElements_ );
        int lengthSlice = slice.Length( numElements_ );

        // CheckSlice throws before any sub-block is created if the slice start or end lies outside
        // this vector.
        CheckSlice( beginSlice, lengthSlice, slice.Stride );

        // Create a DataBlock using the underlying data block
        // array and offsetting by the beginning index of this vector.
        DoubleComplexDataBlock subBlock =
          new DoubleComplexDataBlock( block_.Data, block_.Offset + (beginSlice * stride_) );

        // Create a vector that shares the DataBlock and
        // defines itself using the supplied slice.
        // Example: for a vector of length 10 with stride 3, a slice beginning at 2 with stride 2
        // gives a sub-block whose offset is 6 entries further into the block, and a view with
        // stride 6.
        return new DoubleComplexVector( subBlock, lengthSlice, (stride_ * slice.Stride) );
      }
      // Copies one element at a time through the int indexer, so value needs at least lengthSlice
      // elements, or value[i] throws part way through.
      set
      {
        // Get the properties of the slice.
        int beginSlice = slice.Begin( numElements_ );
        int lengthSlice = slice.Length( numElements_ );
        int end = beginSlice + (slice.Stride * (lengthSlice - 1));

        if( end >= numElements_ )
        {
          string msg = string.Format(
            "Slice({0},{1},{2}) is out of bounds.", beginSlice, lengthSlice, slice.Stride );
          throw new IndexOutOfRangeException( msg );
        }

        // Slice value vector.
        for( int i = 0; i < lengthSlice; beginSlice += slice.Stride, i++ )
          this[ beginSlice ] = value[i];
      }
    }

    /// <summary>Gets or sets the indexed element of the vector.</summary>
    public DoubleComplex this[ int position ]
    {
      get
      {
        // Positions are logical, and the stride maps them to block entries. For example, position
        // 4 in a stride-2 view reads block entry 8.
        if( position < 0 || position >= numElements_ )
        {
          string msg = string.Format( "index {0} is out of bounds.", position );
          throw new IndexOutOfRangeException( msg );
        }
        return block_[ position * stride_ ];
      }
      set
      {
        // Writes go into the shared block, so every view over the same entries sees the new value.
        if( position < 0 || position >= numElements_ )
        {
          string msg = string.Format( "index {0} is out of bounds.", position );
          throw new IndexOutOfRangeException( msg );
        }
        block_[ position * stride_ ] = value;
      }
    }

    #endregion Indexers

    #region Public Methods

    /// <summary>Appends an element to the end of the vector.</summary>
    /// <remarks>
    /// <para>
    /// Unlike most other operations, Append actually modifies the vector and its
    /// data block. The data block is first resized to the new size of the active vector,
    /// the new value is appended, and then a new slice is taken of the data block.
    /// </para>
    /// <para>
    /// If you are going to be appending many values to a vector, you would be better
    /// off building your vector as a list and then using the ToVector() method of
    /// the list, or using the ConvertToVector static method on a list.
    /// </para>
    /// </remarks>
    public DoubleComplexVector Append( DoubleComplex x )
    {
      // Growing always takes the copying branch of Resize. From here on, this vector no longer
      // shares storage with views made earlier.
      Resize( Length + 1 );
      this[ Length - 1 ] = x;

      // Returns this same instance, so calls can be chained.
      return this;
    }

    /// <summary>Appends all the elements of the given vector to the end of this vector.</summary>
    /// <remarks>
    /// <para>
    /// Unlike most other operations, Append actually modifies the vector and its
    /// data block. The data block is first resized to the new size of the active vector,
    /// the new value is appended, and then a new slice is taken of the data block.
    /// </para>
    /// <para>
    /// If you are going to be appending many values to a vector, you would be better
    /// off building your vector as a list and then using the ToVector() method of
    /// the list, or using the ConvertToVector static method on a list.
    /// </para>
    /// </remarks>
    public DoubleComplexVector Append( DoubleComplexVector v )
    {
      // The old length is saved before Resize changes it.
      int originalLength = Length;
      Resize( originalLength + v.Length );
      // Writes v through a slice view from the old end to the last position. For example,
      // appending 3 elements to a 5-element vector resizes to 8 and fills positions 5, 6 and 7.
      this[ new Range( originalLength, Position.End ) ] = v;
      return this;
    }

    /// <summary>Returns an enumerator for this vector.</summary>
    public IEnumerator GetEnumerator()
    {
      // Each call returns a new enumerator positioned before the first element.
      return GetDoubleComplexEnumerator();
    }

    /// <summary>Returns an <see cref="IDoubleComplexEnumerator"/> for this vector.</summary>
    public IDoubleComplexEnumerator GetDoubleComplexEnumerator()
    {
      return new DoubleComplexVectorEnumerator( this );
    }

    /// <summary>
    /// Creates and returns a shallow copy of the vector.
    /// </summary>
    /// <returns>A shallow copy of the vector that shares its data block.</returns>
    public DoubleComplexVector ShallowCopy()
    {
      // The private default constructor leaves every field at its initial value, so all four
      // fields are overwritten here.
      DoubleComplexVector newVector = new DoubleComplexVector();

      // The block is shared, not copied, so writes through either vector are visible in both.
      newVector.block_ = this.block_;
      newVector.stride_ = this.stride_;
      newVector.current_ = this.current_;
      newVector.numElements_ = this.numElements_;

      return newVector;
    }

    /// <summary>Creates and returns a clone of the vector.</summary>
    public object Clone()
    {
      // The clone gets its own block, filled by a strided copy from this view. A strided or
      // reversed source therefore becomes a dense copy in logical order.
      DoubleComplexVector theClone = new DoubleComplexVector( numElements_ );

      DotNetBlas.copy( numElements_,
        block_, stride_,
        theClone.block_, theClone.stride_ );

      return theClone;
    }

    /// <summary>
    /// Replaces the vector's data with a deep copy.
    /// </summary>
    public void DeepenThisCopy()
    {
      // Gathers the strided elements into a new dense block of exactly Length entries.
      DoubleComplexDataBlock deepenedBlock = new DoubleComplexDataBlock( numElements_ );

      DotNetBlas.copy( numElements_,
        block_, stride_,
        deepenedBlock, 1 );

      // Switches this vector to the new block with stride 1. Other views on the old block stop
      // seeing this vector's writes, and it stops seeing theirs.
      block_ = deepenedBlock;
      stride_ = 1;
    }

    /// <summary>Serves as a hash function for a particular type, suitable for use in hashing
    /// algorithms and data structures like a hash table.</summary>
    public override int GetHashCode()
    {
      // XOR of the element hashes, so element order does not affect the result. For example,
      // elements a, a, b give 1 ^ h(a) ^ h(a) ^ h(b) = 1 ^ h(b).
      int hc = 1;
      for( int i = 0; i < this.Length; i++ )
        hc = hc ^ this[ i ].GetHashCode();
      return hc;
    }

    /// <summary>Returns a string describing the vector.</summary>
    public override string ToString()
    {
      return FormatVector( false, null );
    }

    /// <summary>Returns a string describing the vector.</summary>
    public string ToString( string formatString )
    {
      return FormatVector( true, formatString );
    }

    /// <summary>
    /// Writes '[', then a space before each element, and a closing space only if at least one
    /// element was written. An empty vector prints as "[]" and two elements as "[ z0 z1 ]".
    /// </summary>
    private string FormatVector( bool useFormatString, string formatString )
    {
      StringBuilder sb = new StringBuilder();
      sb.Append( '[' );
      DoubleComplex z;
      for( int i = 0; i < numElements_; i++ )
      {
        sb.Append( ' ' );
        // Reads the block directly with the same position-times-stride mapping the indexer uses.
        z = block_[ i * stride_ ];
        if( useFormatString )
          sb.Append( z.ToString( formatString ) );
        else
          sb.Append( z.ToString() );
      }
      // A length above 1 means at least one element followed the opening bracket.
      if( sb.Length > 1 ) sb.Append( ' ' );
      sb.Append( ']' );
      return sb.ToString();
    }

    /// <summary>Writes the string representation of the vector to the specified output
    /// stream.</summary>
    public void Write( TextWriter writer )
    {
      // Uses the unformatted ToString, so this produces the same bracketed form.
      writer.Write( this.ToString() );
    }

    /// <summary>Writes the string representation of the vector to the specified output
    /// stream.</summary>
    public void Write( TextWriter writer, string formatString )
    {
      writer.Write( this.ToString( formatString ) );
    }

    /// <summary>Assigns a value to the vector using a slice.</summary>
    public void Set( Slice slice, DoubleComplex d )
    {
      // The start and the length are resolved against this vector's length.
      int begin = slice.Begin( numElements_ );
      int length = slice.Length( numElements_ );

      // The check runs before any write, so a rejected slice leaves the vector unchanged.
      CheckSlice( begin, length, slice.Stride );

      for( int i = 0; i < length; i++ )
      {
        this[ begin ] = d;
        begin += slice.Stride;
      }
    }

    /// <summary>Applies a function to each element of the vector, returning
    /// a new vector.</summary>
    public DoubleComplexVector Apply( NMathFunctions.DoubleComplexUnaryFunction function )
    {
      // Every Apply overload writes into a new dense vector and leaves this vector untouched. The
      // Transform overloads write in place and return this.
      DoubleComplexVector theClone = new DoubleComplexVector( numElements_ );

      for( int i = 0; i < numElements_; i++ )
        theClone[ i ] = function( this[ i ] );

      return theClone;
    }

    /// <summary>Applies a function to each element of the vector, returning
    /// a new <see cref="DoubleVector"/>.</summary>
    public DoubleVector Apply( NMathFunctions.DoubleComplexUnaryFunction2 function )
    {
      // This overload's function maps each complex element to a double, so the result is a
      // DoubleVector of the same length.
      DoubleVector theClone = new DoubleVector( numElements_ );
      for( int i = 0; i < numElements_; i++ )
        theClone[ i ] = function( this[ i ] );
      return theClone;
    }

    /// <summary>Applies a function to each element of the vector and a
    /// constant, returning a new vector.</summary>
    public DoubleComplexVector Apply( NMathFunctions.DoubleComplexBinaryFunction function,
      DoubleComplex x )
    {
      DoubleComplexVector theClone = new DoubleComplexVector( numElements_ );
      for( int i = 0; i < numElements_; i++ )
        theClone[ i ] = function( this[ i ], x );
      return theClone;
    }

    /// <summary>Applies a function to each element of the vector and a
    /// constant, returning a new vector.</summary>
    public DoubleComplexVector Apply( NMathFunctions.DoubleComplexIntFunction function,
      int x )
    {
      DoubleComplexVector theClone = new DoubleComplexVector( numElements_ );
      for( int i = 0; i < numElements_; i++ )
        theClone[ i ] = function( this[ i ], x );
      return theClone;
    }

    /// <summary>Applies a binary function to the corresponding elements of this
    /// vector and the supplied vector, returning a new vector.</summary>
    public DoubleComplexVector Apply( NMathFunctions.DoubleComplexBinaryFunction function,
      DoubleComplexVector v )
    {
      // A length mismatch throws before anything is allocated.
      if( numElements_ != v.numElements_ )
        throw new MismatchedSizeException( "Apply binary function",
          numElements_, v.numElements_ );

      DoubleComplexVector theClone = new DoubleComplexVector( numElements_ );

      for( int i = 0; i < numElements_; i++ )
        theClone[ i ] = function( this[ i ], v[ i ] );

      return theClone;
    }

    /// <summary>Transforms a vector with a nullary function.</summary>
    public DoubleComplexVector Transform( NMathFunctions.DoubleComplexFunction function )
    {
      // The function is called once per element in index order, so a stateful generator fills
      // positions 0, 1, 2 and so on in sequence.
      for( int i = 0; i < numElements_; i++ )
        this[ i ] = function();

      return this;
    }

    /// <summary>Transforms a vector with a unary function.</summary>
    public DoubleComplexVector Transform( NMathFunctions.DoubleComplexUnaryFunction function )
    {
      DoubleComplex tmp;
      for( int i = 0; i < numElements_; i++ )
      {
        // The read and the write both go through the indexer, so a strided view updates the
        // entries of its shared block.
        tmp = this[ i ];
        this[ i ] = function( tmp );
      }
      return this;
    }

    /// <summary>Transforms a vector with a binary function and a constant.</summary>
    public DoubleComplexVector Transform( NMathFunctions.DoubleComplexBinaryFunction function,
      DoubleComplex x )
    {
      DoubleComplex tmp;
      for( int i = 0; i < numElements_; i++ )
      {
        tmp = this[ i ];
        this[ i ] = function( tmp, x );
      }
      return this;
    }

    /// <summary>Transforms a vector with a binary function and an integer constant.</summary>
    public DoubleComplexVector Transform( NMathFunctions.DoubleComplexIntFunction function,
      int x )
    {
      DoubleComplex tmp;
      for( int i = 0; i < numElements_; i++ )
      {
        tmp = this[ i ];
        this[ i ] = function( tmp, x );
      }
      return this;
    }

    /// <summary>Transforms a vector with a binary function.</summary>
    public DoubleComplexVector Transform(
      NMathFunctions.DoubleComplexBinaryFunction function,
      DoubleComplexVector v )
    {
      // Lengths are checked before the first write, so a mismatch leaves this vector unchanged.
      if( numElements_ != v.numElements_ )
        throw new MismatchedSizeException( "Apply binary function",
          numElements_, v.numElements_ );

      DoubleComplex tmp;
      for( int i = 0; i < numElements_; i++ )
      {
        tmp = this[ i ];
        this[ i ] = function( tmp, v[ i ] );
      }
      return this;
    }

    /// <summary>Overrides the default <see cref="System.Object.Equals( object )"/>
    /// method.</summary>
    public override bool Equals( object o )
    {
      // Requires an exact runtime type match. Stride and storage sharing are ignored, and only the
      // length and the element values count.
      if( o == null || o.GetType() != GetType() )
        return false;

      DoubleComplexVector c = (DoubleComplexVector) o;

      // Differing lengths return false without comparing any elements.
      if( c.numElements_ != numElements_ ) return false;

      for( int i = 0; i < numElements_; i++ )
        if( this[ i ] != c[ i ] ) return false;

      return true;
    }

    /// <summary>Determines if two vectors have the same values, specially handling NaNs.</summary>
    public bool NaNEquals( object o )
    {
      // Same steps as Equals, except that elements are compared with DoubleComplex.NaNEquals.
      if( o == null || o.GetType() != GetType() )
        return false;

      DoubleComplexVector c = (DoubleComplexVector) o;

      if( c.numElements_ != numElements_ ) return false;

      for( int i = 0; i < numElements_; i++ )
        if( !this[ i ].NaNEquals( c[ i ] ) )
          return false;

      return true;
    }

    /// <summary>Resize the underlying data storage of the vector to a new length.</summary>
    public void Resize( int elements )
    {
      // Shrinking only lowers the count. The block, the stride and any views that share the block
      // stay as they are, and the dropped entries remain in the block.
      if( elements <= numElements_ )
      {
        numElements_ = elements;
      }
      else
      {
        // Growing copies the current elements into a new dense block. For example, a length-3,
        // stride-2 vector resized to 5 copies block entries 0, 2 and 4 into new positions 0 to 2,
        // and the stride becomes 1.
        DoubleComplexDataBlock newBlock = new DoubleComplexDataBlock( elements );

        DotNetBlas.copy( numElements_,
          block_, stride_,
          newBlock, 1 );

        block_ = newBlock;
        numElements_ = elements;
        stride_ = 1;
      }
    }

    #endregion Public Methods

    #region ISerializable Members

    /// <summary>Sets the <see cref="SerializationInfo"/> with data for serializing
    /// the collection.</summary>
    /// <param name="si">A <see cref="SerializationInfo"/> instance.</param>
    /// <param name="ctx">A <see cref="StreamingContext"/> instance.</param>
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      // Gathers the elements in logical order, so a strided or reversed view serializes as a plain
      // array of Length values and the stride is not stored.
      DoubleComplex[] theArray = new DoubleComplex[ numElements_ ];
      for( int i = 0; i < numElements_; i++ )
        theArray[ i ] = this[ i ];
      si.AddValue( DataName, theArray, theArray.GetType() );
    }

    #endregion

    #region Formatted IO

    /// <summary>
    /// The boolean separates calls that supplied a NumberStyles value (true) from calls that did
    /// not (false, with a zero style).
    /// </summary>
    private void InternalParse( TextReader reader )
    {
      InternalParse( reader, 0, false );
    }

    private void InternalParse( TextReader reader, System.Globalization.NumberStyles styles )
    {
      InternalParse( reader, styles, true );
    }

    /// <summary>
    /// Skips leading whitespace and requires '[' as the first non-blank character. It then collects
    /// everything up to the next ']' or the end of input and parses that text.
    /// </summary>
    private void InternalParse( TextReader reader, System.Globalization.NumberStyles styles,
      bool style )
    {
      StringBuilder builder = new StringBuilder();

      // Read to first [
      int numChar = reader.Read();
      while( numChar > -1 && Char.IsWhiteSpace( (char) numChar ) )
        numChar = reader.Read();
      // End of input, or any first non-blank character other than '[', raises
      // NMathFormatException.
      if( numChar < 0 || (char) numChar != '[' )
        throw new NMathFormatException( "Badly formatted stream" );

      // Append chars to builder until we see ]
      numChar = reader.Read();
      // If there is no ']', reading stops at end of input and the collected text is still parsed.
      // The ']' itself is consumed, and characters after it stay in the reader. For example, "  [
      // 1 2 ] rest" yields " 1 2 " and leaves " rest".
      while( numChar > -1 && (char) numChar != ']' )
      {
        builder.Append( (char) numChar );
        numChar = reader.Read();
      }

      // Only the text between the brackets is passed on, without the brackets.
      InternalParse( builder.ToString(), styles, style );
    }

    /// <summary>
    /// The string path hands over the whole string as given, while the reader path hands over only
    /// the bracketed contents.
    /// </summary>
    private void InternalParse( string s )
    {
      InternalParse( s, 0, false );
    }

    private void InternalParse( string s, System.Globalization.NumberStyles styles )
    {
      InternalParse( s, styles, true );
    }

    /// <summary>
    /// Parses the elements, separated by white space; brackets are skipped, so both a whole "[ ... ]"
    /// string and the inner text from the reader parser are accepted.
    /// </summary>
    private void InternalParse( string s, System.Globalization.NumberStyles styles, bool style )
    {
      // Each element ends with its closing parenthesis.
      System.Collections.Generic.List<DoubleComplex> list = new System.Collections.Generic.List<DoubleComplex>();
      foreach ( string token in s.Split( ')', '[', ']' ) )
        if ( token.Trim().Length > 0 )
          list.Add( style ? DoubleComplex.Parse( token, styles ) : DoubleComplex.Parse( token ) );
      block_ = new DoubleComplexDataBlock( list.ToArray(), 0 );
      numElements_ = list.Count;
      stride_ = 1;
    }

    #endregion Formatted IO

    #region Data Table Conversion Methods

    /// <summary>Returns a <see cref="DataTable"/> representation of this vector's real parts.</summary>
    public DataTable ToRealDataTable()
    {
      // Builds a DoubleVector from NMathFunctions.Real and lets it lay out the table. The
      // imaginary variants follow the same pattern with NMathFunctions.Imag.
      return NMathFunctions.Real( this ).ToDataTable();
    }

    /// <summary>Returns a named <see cref="DataTable"/> representation of this vector's real parts.</summary>
    public DataTable ToRealDataTable( string name )
    {
      return NMathFunctions.Real( this ).ToDataTable( name );
    }

    /// <summary>Returns a <see cref="DataTable"/> representation of this vector's imaginary
    /// parts.</summary>
    public DataTable ToImagDataTable()
    {
      return NMathFunctions.Imag( this ).ToDataTable();
    }

    /// <summary>Returns a named <see cref="DataTable"/> representation of this vector's
    /// imaginary parts.</summary>
    public DataTable ToImagDataTable( string name )
    {
      return NMathFunctions.Imag( this ).ToDataTable( name );
    }

    #endregion

    #region Utility Methods

    /// <summary>
    /// Checks the first index and the last touched index against the length. For example, start 2,
    /// len 3, stride 4 gives end 10, which is accepted for a 12-element vector and rejected for a
    /// 9-element one.
    /// </summary>
    private void CheckSlice( int start, int len, int stride )
    {
      int end = start + (stride * (len - 1));

      // Slicing the vector and parameters out of bounds.
      if( start >= numElements_ || end >= numElements_ )
      {
        string msg = string.Format(
          "Slice({0},{1},{2}) is out of bounds.", start, len, stride );
        throw new IndexOutOfRangeException( msg );
      }
    }

    /// <overloads>
    /// Returns an array containing the elements of the vector.
    /// </overloads>
    /// <summary>
    /// Returns an array containing the elements of the vector.
    /// </summary>
    /// <returns>An array containing the elements of the vector.</returns>
    /// <example>
    /// <code>
    /// DoubleComplexVector v= DoubleComplexVector(
    ///   new DoubleComplex(1.0,1.0),
    ///   new DoubleComplex(2.0,2.0),
    ///   new DoubleComplex(3.0,3.0),
    ///   new DoubleComplex(4.0,4.0)
    /// );
    ///
    /// DoubleComplex [] dv = v.ToArray();
    ///
    /// dv[ 0 ] // Yields 1
    /// dv[ 1 ] // Yields 2
    /// dv[ 2 ] // Yields 3
    /// dv[ 3 ] // Yields 4
    /// </code>
    /// </example>
    public DoubleComplex[] ToArray()
    {
      // Copies in logical order through the indexer, so the array has Length entries, is
      // independent of the block, and follows the view's order.
      DoubleComplex[] values = new DoubleComplex[ numElements_ ];

      for( int i = 0; i < values.Length; i++ )
      {
        values[ i ] = this[ i ];
      }

      return values;
    }

    /// <summary>
    /// Returns the elements of the <see cref="DoubleComplexVector"/> in reverse order.
    /// </summary>
    /// <returns>
    /// The elements of the <see cref="DoubleComplexVector"/> in reverse order.
    /// </returns>
    public DoubleComplexVector Reverse()
    {
      // A Range stepping by -1 from the last position to the first goes through the slice getter.
      // The result is a view with negated stride that shares the block, so writes to it change
      // this vector. For example, a length-4, unit-stride vector gives a view starting at its last
      // entry with stride -1.
      return this[ new Range( Position.End, Position.Start, -1 ) ];
    }

    #endregion Utility Methods

    #region Static Methods

    /// <summary>
    /// Creates a <see cref="DoubleComplexVector"/> from a <see cref="String"/>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This routine uses the same base syntax as the
    /// <see cref="NMathIO"/> routines. The only difference is that
    /// there is not raw format for a string.
    /// </para>
    /// </remarks>
    /// <param name="s">A <see cref="String"/> containing the text
    /// representation of the vector.</param>
    /// <returns>A <see cref="DoubleComplexVector"/> taken from the information
    /// in the given <see cref="String"/>.</returns>
    public static DoubleComplexVector Parse( string s )
    {
      // Each Parse overload forwards to the matching constructor.
      return new DoubleComplexVector( s );
    }

    /// <summary>Constructs a <see cref="DoubleComplexVector"/> from a <see cref="string"/>
    /// with a specified style.</summary>
    public static DoubleComplexVector Parse( string s, System.Globalization.NumberStyles styles )
    {
      return new DoubleComplexVector( s, styles );
    }

    /// <summary>Constructs a <see cref="DoubleComplexVector"/> from a <see cref="TextReader"/>.</summary>
    public static DoubleComplexVector Parse( TextReader reader )
    {
      return new DoubleComplexVector( reader );
    }

    /// <summary>Constructs a <see cref="DoubleComplexVector"/> from a <see cref="TextReader"/>
    /// with a specified style.</summary>
    public static DoubleComplexVector Parse( TextReader reader, System.Globalization.NumberStyles styles )
    {
      return new DoubleComplexVector( reader, styles );
    }

    /// <summary>
    /// Returns the unary negation of a <see cref="DoubleComplexVector"/>.
    /// </summary>
    /// <remarks>The result does not share its data block with the operand.</remarks>
    public static DoubleComplexVector Negate( DoubleComplexVector v )
    {
      // The named static methods forward to the operators below, and each of those operators
      // allocates its result.
      return -v;
    }

    /// <summary>
    /// Adds two vectors elementwise.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The result does not share its data block with the operands.
    /// </para>
    /// <para>
    /// Vectors must be of the same length.
    /// </para>
    /// </remarks>
    /// <param name="v">The first vector.</param>
    /// <param name="w">The second vector.</param>
    /// <returns>The sum of <paramref name="v"/> and <paramref name="w"/>.</returns>
    public static DoubleComplexVector Add( DoubleComplexVector v, DoubleComplexVector w )
    {
      return v + w;
    }

    /// <summary>
    /// Adds a vector and a complex number elementwise.
    /// </summary>
    /// <remarks>The result does not share its data block with the operands.</remarks>
    public static DoubleComplexVector Add( DoubleComplexVector v, DoubleComplex s )
    {
      return v + s;
    }

    /// <summary>
    /// Adds a complex number and a vector elementwise.
    /// </summary>
    /// <remarks>The result does not share its data block with the operands.</remarks>
    public static DoubleComplexVector Add( DoubleComplex s, DoubleComplexVector v )
    {
      return s + v;
    }

    /// <summary>
    /// Adds two vectors elementwise and places the result into a third vector.
    /// </summary>
    /// <remarks><para>
    /// Vectors must be of the same length.
    /// </para></remarks>
    /// <param name="u">The first vector.</param>
    /// <param name="v">The second vector.</param>
    /// <param name="w">The resulting vector.</param>
    public static void Add( DoubleComplexVector u, DoubleComplexVector v, DoubleComplexVector w )
    {
      // All three lengths must match. The result is written through w's own block and stride, so w
      // may be a strided view of a larger vector.
      if( u.numElements_ != v.numElements_ ||
        u.numElements_ != w.numElements_ )
        throw new MismatchedSizeException(
          "Adding two vectors and placing the result into a third",
          u.numElements_, v.numElements_, w.numElements_ );

      DotNetBlas.Add( u.Length,
        u.block_, u.stride_,
        v.block_, v.stride_,
        w.block_, w.stride_ );
    }

    /// <summary>
    /// Adds a vector and a <see cref="DoubleComplex"/> elementwise and places the result
    /// into a second vector.
    /// </summary>
    /// <remarks><para>
    /// Vectors must be of the same length.
    /// </para></remarks>
    /// <param name="u">The vector.</param>
    /// <param name="s">The <see cref="DoubleComplex"/>.</param>
    /// <param name="v">The resulting vector.</param>
    public static void Add( DoubleComplexVector u, DoubleComplex s, DoubleComplexVector v )
    {
      if( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Adding a vector and a float complex and placing the " +
          "result into a second vector",
          u.numElements_, v.numElements_ );

      // v is filled with s first, and then the two-operand Add combines u into it. Doing the fill
      // second would overwrite the sum. Operator + uses the same pattern for a scalar.
      v.Set( Range.All, s );
      DotNetBlas.Add( u.Length,
        u.block_, u.stride_,
        v.block_, v.stride_ );
    }

    /// <summary>
    /// Adds a <see cref="DoubleComplex"/> and a vector elementwise and places the
    /// result into a second vector.
    /// </summary>
    /// <remarks><para>
    /// Vectors must be of the same length.
    /// </para></remarks>
    /// <param name="s">The <see cref="DoubleComplex"/>.</param>
    /// <param name="u">The vector.</param>
    /// <param name="v">The resulting vector.</param>
    public static void Add( DoubleComplex s, DoubleComplexVector u, DoubleComplexVector v )
    {
      if( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Adding a vector and a float complex and placing the " +
          "result into a second vector",
          u.numElements_, v.numElements_ );

      // Addition is commutative, so this produces the same result as the overload above.
      v.Set( Range.All, s );
      DotNetBlas.Add( u.Length,
        u.block_, u.stride_,
        v.block_, v.stride_ );
    }

    /// <summary>
    /// Subtracts two vectors elementwise.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The result does not share its data block with the operands.
    /// </para>
    /// <para>
    /// Vectors must be of the same length.
    /// </para></remarks>
    /// <param name="v">The first vector.</param>
    /// <param name="w">The second vector.</param>
    /// <returns>The difference of <paramref name="v"/> and <paramref name="w"/>.</returns>
    public static DoubleComplexVector Subtract( DoubleComplexVector v, DoubleComplexVector w )
    {
      return v - w;
    }

    /// <summary>
    /// Subtracts a <see cref="DoubleComplex"/> from a vector elementwise.
    /// </summary>
    /// <remarks>The result does not share its data block with the operands.</remarks>
    public static DoubleComplexVector Subtract( DoubleComplexVector v, DoubleComplex s )
    {
      return v - s;
    }

    /// <summary>
    /// Subtracts a vector from a <see cref="DoubleComplex"/> elementwise.
    /// </summary>
    /// <remarks>The result does not share its data block with the operands.</remarks>
    public static DoubleComplexVector Subtract( DoubleComplex s, DoubleComplexVector v )
    {
      return s - v;
    }

    /// <summary>
    /// Subtracts two vectors elementwise and places the result into a third vector.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Vectors must be of the same length.
    /// </para>
    /// </remarks>
    /// <param name="u">The first vector.</param>
    /// <param name="v">The second vector.</param>
    /// <param name="w">The resulting vector.</param>
    public static void Subtract( DoubleComplexVector u, DoubleComplexVector v, DoubleComplexVector w )
    {
      if( u.numElements_ != v.numElements_ ||
        u.numElements_ != w.numElements_ )
        throw new MismatchedSizeException(
          "Subtracting two vectors and placing the result into a third",
          u.numElements_, v.numElements_, w.numElements_ );

      DotNetBlas.Subtract( u.Length,
        u.block_, u.stride_,
        v.block_, v.stride_,
        w.block_, w.stride_ );
    }

    /// <summary>
    /// Subtracts a <see cref="DoubleComplex"/> from a vector elementwise and places
    /// the result into a second vector.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Vectors must be of the same length.
    /// </para></remarks>
    /// <param name="u">The vector.</param>
    /// <param name="s">The <see cref="DoubleComplex"/>.</param>
    /// <param name="v">The resulting vector.</param>
    public static void Subtract( DoubleComplexVector u, DoubleComplex s, DoubleComplexVector v )
    {
      if( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Subracting a complex number from a vector and placing the result into a second vector",
          u.numElements_, v.numElements_ );

      // v is filled with -s, so combining u into it afterwards yields u - s element by element.
      v.Set( Range.All, -s );
      DotNetBlas.Add( u.Length,
        u.block_, u.stride_,
        v.block_, v.stride_ );
    }

    /// <summary>
    /// Subtracts a vector from a <see cref="DoubleComplex"/> elementwise and places
    /// the result into a second vector.
    /// </summary>
    /// <remarks><para>
    /// Vectors must be of the same length.
    /// </para></remarks>
    /// <param name="s">The <see cref="DoubleComplex"/>.</param>
    /// <param name="u">The vector.</param>
    /// <param name="v">The resulting vector.</param>
    public static void Subtract( DoubleComplex s, DoubleComplexVector u, DoubleComplexVector v )
    {
      if( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Subtracting a vector from a complex number and placing the result " +
          "into a second vector",
          u.numElements_, v.numElements_ );

      // A temporary vector filled with s is the left operand, so v receives s - u element by
      // element.
      DoubleComplexVector tmp = new DoubleComplexVector( u.numElements_, s );
      DotNetBlas.Subtract( tmp.Length,
        tmp.block_, tmp.stride_,
        u.block_, u.stride_,
        v.block_, v.stride_ );
    }

    /// <summary>
    /// Multiplies two vectors elementwise.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The result does not share its data block with the operands.
    /// </para>
    /// <para>
    /// Vectors must be of the same length.
    /// </para></remarks>
    /// <param name="v">The first vector.</param>
    /// <param name="w">The second vector.</param>
    /// <returns>The elementwise product of <paramref name="v"/> and
    /// <paramref name="w"/></returns>
    public static DoubleComplexVector Multiply( DoubleComplexVector v, DoubleComplexVector w )
    {
      return v * w;
    }

    /// <summary>
    /// Multiplies a vector by a <see cref="DoubleComplex"/> elementwise.
    /// </summary>
    /// <remarks>The result does not share its data block with the operands.</remarks>
    public static DoubleComplexVector Multiply( DoubleComplexVector v, DoubleComplex s )
    {
      return v * s;
    }

    /// <summary>
    /// Multiplies a <see cref="DoubleComplex"/> by a vector elementwise.
    /// </summary>
    /// <remarks>The result does not share its data block with the operands.</remarks>
    public static DoubleComplexVector Multiply( DoubleComplex s, DoubleComplexVector v )
    {
      return s * v;
    }

    /// <summary>
    /// Multiplies two vectors elementwise and places the result into a third vector.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Vectors must be of the same length.
    /// </para>
    /// </remarks>
    /// <param name="u">The first vector.</param>
    /// <param name="v">The second vector.</param>
    /// <param name="w">The resulting vector.</param>
    public static void Multiply( DoubleComplexVector u, DoubleComplexVector v, DoubleComplexVector w )
    {
      if( u.numElements_ != v.numElements_ ||
        u.numElements_ != w.numElements_ )
        throw new MismatchedSizeException(
          "Multiplying two vectors and placing the result into a third",
          u.numElements_, v.numElements_, w.numElements_ );

      DotNetBlas.Multiply( u.Length,
        u.block_, u.stride_,
        v.block_, v.stride_,
        w.block_, w.stride_ );
    }

    /// <summary>
    /// Multiplies a vector and a <see cref="DoubleComplex"/> elementwise and places the result
    /// into a second vector.
    /// </summary>
    /// <remarks><para>
    /// Vectors must be of the same length.
    /// </para></remarks>
    /// <param name="u">The vector.</param>
    /// <param name="s">The <see cref="DoubleComplex"/>.</param>
    /// <param name="v">The resulting vector.</param>
    public static void Multiply( DoubleComplexVector u, DoubleComplex s, DoubleComplexVector v )
    {
      if( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Multiplying a vector and a complex number and placing the result into a second vector",
          u.numElements_, v.numElements_ );

      // Writes the scaled elements of u into v through v's own stride.
      DotNetBlas.Multiply( u.numElements_,
        s, u.block_, u.stride_, v.block_, v.stride_ );
    }

    /// <summary>
    /// Multiplies a <see cref="DoubleComplex"/> and a vector elementwise and places
    /// the result into a second vector.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Vectors must be of the same length.
    /// </para></remarks>
    /// <param name="s">The <see cref="DoubleComplex"/>.</param>
    /// <param name="u">The vector.</param>
    /// <param name="v">The resulting vector.</param>
    public static void Multiply( DoubleComplex s, DoubleComplexVector u, DoubleComplexVector v )
    {
      if( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Multiplying a vector and a complex number and placing the result into a second vector",
          u.numElements_, v.numElements_ );

      DotNetBlas.Multiply( u.numElements_,
        s, u.block_, u.stride_, v.block_, v.stride_ );
    }

    /// <summary>
    /// Divides two vectors elementwise.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The result does not share its data block with the operands.
    /// </para>
    /// <para>
    /// Vectors must be of the same length.
    /// </para>
    /// </remarks>
    /// <param name="v">The first vector.</param>
    /// <param name="w">The second vector.</param>
    /// <returns>The elementwise quotient of <paramref name="v"/> divided by
    /// <paramref name="w"/></returns>
    public static DoubleComplexVector Divide( DoubleComplexVector v, DoubleComplexVector w )
    {
      return v / w;
    }

    /// <summary>
    /// Divides a vector by a <see cref="DoubleComplex"/> elementwise.
    /// </summary>
    /// <remarks>The result does not share its data block with the operands.</remarks>
    public static DoubleComplexVector Divide( DoubleComplexVector v, DoubleComplex s )
    {
      return v / s;
    }

    /// <summary>
    /// Divides a <see cref="DoubleComplex"/> by a vector elementwise.
    /// </summary>
    /// <remarks>The result does not share its data block with the operands.</remarks>
    public static DoubleComplexVector Divide( DoubleComplex s, DoubleComplexVector v )
    {
      return s / v;
    }

    /// <summary>
    /// Divides two vectors elementwise and places the result into a third vector.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Vectors must be of the same length.
    /// </para>
    /// </remarks>
    /// <param name="u">The first vector.</param>
    /// <param name="v">The second vector.</param>
    /// <param name="w">The resulting vector.</param>
    public static void Divide( DoubleComplexVector u, DoubleComplexVector v, DoubleComplexVector w )
    {
      if( u.numElements_ != v.numElements_ ||
        u.numElements_ != w.numElements_ )
        throw new MismatchedSizeException(
          "Dividing a vector by another vector and placing the " +
          "result into a third",
          u.numElements_, v.numElements_, w.numElements_ );

      DotNetBlas.Divide( u.Length,
        u.block_, u.stride_,
        v.block_, v.stride_,
        w.block_, w.stride_ );
    }

    /// <summary>
    /// Divides a vector by a <see cref="DoubleComplex"/> elementwise and places the result
    /// into a second vector.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Vectors must be of the same length.
    /// </para></remarks>
    /// <param name="u">The vector.</param>
    /// <param name="s">The <see cref="DoubleComplex"/>.</param>
    /// <param name="v">The resulting vector.</param>
    public static void Divide( DoubleComplexVector u, DoubleComplex s, DoubleComplexVector v )
    {
      if( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Dividing a vector by a complex number and placing the result into a second vector",
          u.numElements_, v.numElements_ );

      // Division by a scalar is done as multiplication by its reciprocal 1 / s, computed once.
      DotNetBlas.Multiply( u.numElements_,
        1 / s, u.block_, u.stride_, v.block_, v.stride_ );
    }

    /// <summary>
    /// Divides a <see cref="DoubleComplex"/> by a vector elementwise and places the result
    /// into a second vector.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Vectors must be of the same length.
    /// </para></remarks>
    /// <param name="s">The <see cref="DoubleComplex"/>.</param>
    /// <param name="u">The vector.</param>
    /// <param name="v">The resulting vector.</param>
    public static void Divide( DoubleComplex s, DoubleComplexVector u, DoubleComplexVector v )
    {
      if( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Dividing a complex number by a vector and placing the result into a second vector",
          u.numElements_, v.numElements_ );

      // A temporary vector filled with s is divided element by element by u, and the quotients are
      // written into v.
      DoubleComplexVector tmp = new DoubleComplexVector( u.numElements_, s );
      DotNetBlas.Divide( u.numElements_,
        tmp.block_, tmp.stride_, u.block_, u.stride_, v.block_, v.stride_ );
    }

    #endregion

    #region Implicit Conversions
    /// <summary>
    /// Implicit cast operator, converts <see cref="DoubleVector"/> to a
    /// <see cref="DoubleComplexVector"/>.
    /// </summary>
    public static implicit operator DoubleComplexVector( DoubleVector v )
    {
      // Reads v's elements in order, so the result has one entry per element of v, unit stride
      // and a fresh block that later changes to v do not reach.
      DoubleComplexDataBlock block = new DoubleComplexDataBlock( v.Length );

      for( int i = 0; i < v.Length; i++ )
        block[ i ] = new DoubleComplex( v[ i ] );
      return new DoubleComplexVector( block, v.Length, 1 );
    }

    /// <summary>
    /// Implicit cast operator, converts a <see cref="FloatComplexVector"/> to a
    /// <see cref="DoubleComplexVector"/>.
    /// </summary>
    public static implicit operator DoubleComplexVector( FloatComplexVector v )
    {
      // Each FloatComplex element of v is converted with the explicit cast to DoubleComplex.
      DoubleComplexDataBlock block = new DoubleComplexDataBlock( v.Length );

      for( int i = 0; i < v.Length; i++ )
        block[ i ] = (DoubleComplex) v[ i ];
      return new DoubleComplexVector( block, v.Length, 1 );
    }
    #endregion

    #region Operators

    /// <undoc/>
    public static bool operator ==( DoubleComplexVector v, DoubleComplexVector w )
    {
      // The casts to object make the null tests avoid calling this operator again. Two nulls are
      // equal, and a null and a vector are not. Otherwise Equals compares the lengths and the
      // elements.
      if( (object) v == null )
        return ((object) w == null);

      return v.Equals( w );
    }

    /// <undoc/>
    public static bool operator !=( DoubleComplexVector v, DoubleComplexVector w )
    {
      // Defined as the negation of ==, so the null handling above applies here too.
      return !(v == w);
    }

    /// <undoc/>
    public static DoubleComplexVector operator -( DoubleComplexVector v )
    {
      // The result is a new dense vector, and v is not modified.
      DoubleComplexVector tmp = new DoubleComplexVector( v.numElements_ );

      DotNetBlas.Negate( v.numElements_,
        v.block_, v.stride_,
        tmp.block_, tmp.stride_ );

      return tmp;
    }

    /// <undoc/>
    public static DoubleComplexVector operator +( DoubleComplexVector v, DoubleComplexVector w )
    {
      // Mismatched lengths throw before the result is allocated.
      if( v.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Adding two vectors", v.numElements_, w.numElements_ );

      DoubleComplexVector tmp = new DoubleComplexVector( v.numElements_ );

      DotNetBlas.Add( v.numElements_,
        v.block_, v.stride_,
        w.block_, w.stride_,
        tmp.block_, tmp.stride_ );

      return tmp;
    }

    /// <undoc/>
    public static DoubleComplexVector operator +( DoubleComplexVector v, DoubleComplex s )
    {
      // Starts from a vector filled with s and combines v into it, so v is only read.
      DoubleComplexVector tmp = new DoubleComplexVector( v.Length, s );

      DotNetBlas.Add( tmp.Length,
        v.block_, v.stride_,
        tmp.block_, tmp.stride_ );

      return tmp;
    }

    /// <undoc/>
    public static DoubleComplexVector operator +( DoubleComplex s, DoubleComplexVector v )
    {
      // Addition is commutative, so this builds the same result as v + s.
      DoubleComplexVector tmp = new DoubleComplexVector( v.Length, s );

      DotNetBlas.Add( tmp.Length,
        v.block_, v.stride_,
        tmp.block_, tmp.stride_ );

      return tmp;
    }

    /// <undoc/>
    public static DoubleComplexVector operator -( DoubleComplexVector v, DoubleComplexVector w )
    {
      if( v.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Subtracting two vectors", v.numElements_, w.numElements_ );

      DoubleComplexVector tmp = new DoubleComplexVector( v.numElements_ );

      DotNetBlas.Subtract( v.numElements_,
        v.block_, v.stride_,
        w.block_, w.stride_,
        tmp.block_, tmp.stride_ );

      return tmp;
    }

    /// <undoc/>
    public static DoubleComplexVector operator -( DoubleComplexVector v, DoubleComplex s )
    {
      // Combines v into a vector filled with -s. For example, [1+i, 2] - 1 gives [i, 1].
      DoubleComplexVector tmp = new DoubleComplexVector( v.numElements_, -s );

      DotNetBlas.Add( v.numElements_,
        v.block_, v.stride_,
        tmp.block_, tmp.stride_ );

      return tmp;
    }

    /// <undoc/>
    public static DoubleComplexVector operator -( DoubleComplex s, DoubleComplexVector v )
    {
      // The vector filled with s has v removed from it in place, giving s - v.
      DoubleComplexVector tmp = new DoubleComplexVector( v.numElements_, s );

      DotNetBlas.Subtract( tmp.numElements_,
        tmp.block_, tmp.stride_,
        v.block_, v.stride_ );

      return tmp;
    }

    /// <undoc/>
    public static DoubleComplexVector operator *( DoubleComplexVector v, DoubleComplexVector w )
    {
      if( v.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Multiplying two vectors", v.numElements_, w.numElements_ );

      DoubleComplexVector tmp = new DoubleComplexVector( v.numElements_ );

      DotNetBlas.Multiply( v.numElements_,
        v.block_, v.stride_,
        w.block_, w.stride_,
        tmp.block_, tmp.stride_ );

      return tmp;
    }

    /// <undoc/>
    public static DoubleComplexVector operator *( DoubleComplexVector v, DoubleComplex s )
    {
      // Scales v by s into a new dense vector. The scalar-first overload below does the same.
      DoubleComplexVector tmp = new DoubleComplexVector( v.numElements_ );

      DotNetBlas.Multiply( v.numElements_,
        s,
        v.block_, v.stride_,
        tmp.block_, tmp.stride_ );

      return tmp;
    }

    /// <undoc/>
    public static DoubleComplexVector operator *( DoubleComplex s, DoubleComplexVector v )
    {
      DoubleComplexVector tmp = new DoubleComplexVector( v.numElements_ );

      DotNetBlas.Multiply( v.numElements_,
        s,
        v.block_, v.stride_,
        tmp.block_, tmp.stride_ );

      return tmp;
    }

    /// <undoc/>
    public static DoubleComplexVector operator /( DoubleComplexVector v, DoubleComplexVector w )
    {
      if( v.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Dividing two vectors", v.numElements_, w.numElements_ );

      // Sized from w, which equals v's length once the check above has passed.
      DoubleComplexVector tmp = new DoubleComplexVector( w.numElements_ );

      DotNetBlas.Divide( v.numElements_,
        v.block_, v.stride_,
        w.block_, w.stride_,
        tmp.block_, tmp.stride_ );

      return tmp;
    }

    /// <undoc/>
    public static DoubleComplexVector operator /( DoubleComplexVector v, DoubleComplex s )
    {
      DoubleComplexVector tmp = new DoubleComplexVector( v.numElements_ );

      // Multiplies by the reciprocal. For example, dividing by 2 multiplies every element by 0.5.
      DotNetBlas.Multiply( v.numElements_,
        (1 / s),
        v.block_, v.stride_,
        tmp.block_, tmp.stride_ );

      return tmp;
    }

    /// <undoc/>
    public static DoubleComplexVector operator /( DoubleComplex s, DoubleComplexVector v )
    {
      // Each copy of s in the temporary is divided by the matching element of v, and the temporary
      // becomes the result.
      DoubleComplexVector tmp = new DoubleComplexVector( v.numElements_, s );

      DotNetBlas.Divide( v.numElements_,
        tmp.block_, tmp.stride_,
        v.block_, v.stride_ );

      return tmp;
    }
    #endregion

    #region DoubleComplexVectorEnumerator

    /// <summary>
    /// A value type, so copying the enumerator copies its position, and the copies advance
    /// independently.
    /// </summary>
    internal struct DoubleComplexVectorEnumerator : IDoubleComplexEnumerator, IEnumerator
    {
      #region Construction

      public DoubleComplexVectorEnumerator( DoubleComplexVector vector )
      {
        // Index -1 means positioned before the first element. MoveNext must be called before
        // Current.
        index_ = -1;
        vector_ = vector;
      }

      #endregion // Construction

      #region IEnumerator Members

      object IEnumerator.Current
      {
        get { return Current; }
      }

      #endregion IEnumerator Members

      #region IDoubleComplexEnumerator Members

      public DoubleComplex Current
      {
        get
        {
          // Before the first MoveNext this throws InvalidOperationException. Past the end, the
          // vector's indexer throws IndexOutOfRangeException.
          if( index_ < 0 ) throw new InvalidOperationException( INVALID_INDEX );
          return vector_[ index_ ];
        }
      }

      /// <summary>
      /// Increments first, then compares with the vector's length read at that moment. A Resize
      /// during enumeration therefore changes where it stops.
      /// </summary>
      public bool MoveNext()
      {
        index_++;
        if( index_ >= vector_.numElements_ )
          return false;
        return true;
      }

      #endregion IDoubleComplexEnumerator Members

      #region IEnumerator Members

      public void Reset()
      {
        // Returns to the before-first position, so the next MoveNext lands on element 0.
        index_ = -1;
      }

      #endregion IEnumerator Members

      #region Private Data

      private const string INVALID_INDEX = "Use MoveNext before calling Current";

      private DoubleComplexVector vector_;

      private int index_;

      #endregion // Private Data
    }

    #endregion
  }
}
