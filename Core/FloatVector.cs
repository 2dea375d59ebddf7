/*
 * Holds a single-precision vector as a view over a FloatDataBlock: element i lives at block index
 * i * stride_, and numElements_ gives the logical length. Slices, reversals and shallow copies can
 * therefore address one storage area, each with its own offset and stride. Arithmetic hands each
 * block and stride to DotNetBlas, and element access goes through the integer indexer or straight
 * to block index i * stride_. Operators and the two-operand static methods return new vectors, the
 * three-argument static forms write into a vector the caller supplies, and Transform, ++, -- and
 * Append change the vector itself. Resize, Append and DeepenThisCopy can swap in a new contiguous
 * block, and later changes to this vector then no longer reach earlier views or shallow copies.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Data;
using System.Globalization;


using System.Runtime.Serialization;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;

namespace CenterSpace.NMath.Core
{
/// <summary>
/// Represents a vector of floating point numbers.
/// </summary>
[Serializable] public class FloatVector : IEnumerable, ICloneable, ISerializable
{
  private FloatVector()
  {}

  /// <summary>
  /// Key under which GetObjectData stores the element array in the serialization info.
  /// </summary>
  private const string DataName = "Data";

  /// <summary>
  /// Backing storage; slices and shallow copies of this vector may hold the same block.
  /// </summary>
  private FloatDataBlock block_;
  /// <summary>
  /// Distance in block positions between consecutive elements; it can be negative when a slice was
  /// taken with a negative stride.
  /// </summary>
  private int stride_ = 1;
  private int current_ = -1;
  /// <summary>
  /// Logical element count; it can be smaller than the block after Resize has shrunk the vector.
  /// </summary>
  private	int	numElements_ = 0;

  /// <summary>
  /// Runs once before the type is first used; if constructing the LicenseChecker throws, the type
  /// becomes unusable and each later use raises TypeInitializationException.
  /// </summary>
  static FloatVector()
  {
    LicenseChecker lc = new LicenseChecker();
  }

  #region Construction

  public FloatVector( string s )
  {
    InternalParse( s );
  }

  public FloatVector( string s, NumberStyles styles )
  {
    InternalParse( s, styles );
  }

  public FloatVector( TextReader reader )
  {
    InternalParse( reader );
  }

  public FloatVector( TextReader reader, NumberStyles styles )
  {
    InternalParse( reader, styles );
  }

  /// <summary>
  /// Internal constructor to support slices.
  /// </summary>
  internal FloatVector( FloatDataBlock block, int length, int stride )
  {
    // Nothing is copied: element i is read at block index i * stride for i below length, so the
    // caller must already have positioned the block at the first element.
    block_ = block;
    stride_ = stride;
    numElements_ = length;
   	current_ = -stride;
  }

  /// <summary>Constructor. Instantiates a vector of length <c>n</c> with every element zero.</summary>
  public FloatVector( int n )
  {
    block_ = new FloatDataBlock( n );
    numElements_ = n;
  }

  /// <summary>Constructor. Instantiates a vector of length <c>n</c> with every element set to <c>value</c>.</summary>
  public FloatVector( int n, float value ) : this( n )
  {
    for ( int i = 0; i < n; i++ ) block_[i] = value;
  }

  /// <summary>
  /// Reads through a default DataView, so deleted rows are left out, because such a view shows only
  /// current rows.
  /// </summary>
  public FloatVector( DataTable table )
    : this( new DataView( table ) )
  {}

  /// <summary>
  /// Sizes the vector to the row count, then reads column 0 of each row with an unboxing cast. Each
  /// cell must hold a boxed float: a double, an int or DBNull throws InvalidCastException. Tables
  /// from ToDataTable meet this rule.
  /// </summary>
  public FloatVector( DataView view )
    : this( view.Count )
  {
    for ( int i = 0; i < numElements_; i++ )
      this[i] = (float)view[i][0];
  }

  /// <summary>
  /// Same rule as the DataView constructor: column 0 of each row must hold a boxed float.
  /// </summary>
  public FloatVector( DataRowCollection rows )
    : this( rows.Count )
  {
    for ( int i = 0; i < numElements_; i++ )
      this[i] = (float)rows[i][0];
  }

  public FloatVector( DataRow[] rows )
    : this( rows.Length )
  {
    for ( int i = 0; i < numElements_; i++ )
      this[i] = (float)rows[i][0];
  }
  #endregion
  #region Properties

  public int Stride
  {
    get { return stride_; }
  }

  public int Length
  {
    get { return numElements_; }
  }

  public FloatDataBlock DataBlock
  {
    get { return block_; }
  }
  #endregion
  #region Indexer

  public FloatVector this[ Slice slice ]
  {
    get
    {
      // Begin and Length resolve the slice against this vector's length, and CheckSlice then
      // rejects a start or last index at or past the end.
      int start = slice.Begin( numElements_ );
      int len = slice.Length( numElements_ );
      CheckSlice( start, len, slice.Stride );

      // Offsets and strides compose: slice position k is this vector's element start + k *
      // slice.Stride, found at block distance start * stride_ + k * stride_ * slice.Stride.
      // Example: with stride_ 2 and a slice starting at 3 with stride 2, the offset grows by 6 and
      // the new stride is 4. No elements are copied here; the parent's Data is passed to the new
      // block.
      FloatDataBlock data = new FloatDataBlock( block_.Data,
        block_.Offset + start * stride_ );
      return new FloatVector( data, len, stride_ * slice.Stride );
    }
    set
    {
      // Assignment writes value[i] to position start + i * slice.Stride through the integer
      // indexer. Only the first len elements of value are used, and a shorter value throws from
      // its own indexer.
      int start = slice.Begin( numElements_ );
      int len = slice.Length( numElements_ );
      int last = start + slice.Stride * ( len - 1 );

      if ( last >= numElements_ )
      {
        string msg = string.Format( "Slice({0},{1},{2}) is out of bounds.",
          start, len, slice.Stride );
        throw new IndexOutOfRangeException( msg );
      }

      for ( int i = 0; i < len; i++ )
      {
        this[ start ] = value[ i ];
        start += slice.Stride;
      }
    }
  }

  public float this[ int position ]
  {
    get
    {
      if ( (position < 0) || (position >= numElements_) )
      {
        string msg = string.Format( "index {0} is out of bounds.", position );
        throw new IndexOutOfRangeException( msg );
      }
      // Position maps to block index position * stride_; with stride 3, position 2 reads block
      // index 6.
      return block_[ position * stride_ ];
    }
    set
    {
      if ( position < 0 || position >= numElements_ )
      {
        string msg = string.Format( "index {0} is out of bounds.", position );
        throw new IndexOutOfRangeException( msg );
      }
      block_[ position * stride_ ] = value;
    }
  }
  #endregion
  #region Methods

  /// <summary>
  /// Resize(Length + 1) always grows, so each call copies the whole vector into a new contiguous
  /// block. Returns this, so calls can be chained.
  /// </summary>
  public FloatVector Append( float x )
  {
    Resize( Length + 1 );
    this[ Length - 1 ] = x;
    return this;
  }

  /// <summary>
  /// Grows once, then assigns v to the range that starts at the old length. Appending 2 elements to
  /// a length-3 vector resizes it to 5 and writes positions 3 and 4.
  /// </summary>
  public FloatVector Append( FloatVector v )
  {
    int next = Length;
    Resize( next + v.Length );
    this[ ( new Range( next, Position.End ) ) ] = v;
    return this;
  }

  // Implementation of IEnumerable
  public IEnumerator GetEnumerator()
  {
    // The struct enumerator is boxed as IEnumerator, and each Current value is boxed as object.
    return GetFloatEnumerator();
  }

  public IFloatEnumerator GetFloatEnumerator()
  {
    // The typed enumerator reads through the indexer, so strided and reversed views enumerate in
    // logical order.
    return new FloatVectorEnumerator( this );
  }



  // Exposure of private data - no copy
  public FloatVector ShallowCopy()
  {
    // The copy holds the same block_, so element writes through either vector are seen by the
    // other. This lasts until one of them gets a new block from DeepenThisCopy or a growing
    // Resize. Length changes are not shared.
    FloatVector x = new FloatVector();
    x.block_ = block_;
    x.stride_ = stride_;
    x.current_ = current_;
    x.numElements_ = numElements_;
    return x;
  }

  public object Clone()
  {
    // Unlike ShallowCopy, reads the numElements_ logical elements at stride_ and copies them into
    // a newly constructed vector of the same length.
    FloatVector v = new FloatVector( numElements_ );
    DotNetBlas.copy( numElements_,
      block_, stride_,
      v.block_, v.stride_ );
    return v;
  }

  public void DeepenThisCopy()
  {
    // Copies the logical elements into a new contiguous block and switches to stride 1, so later
    // writes here no longer reach shallow copies or the parent of a slice. numElements_ is
    // unchanged.
    FloatDataBlock data = new FloatDataBlock( numElements_ );
    DotNetBlas.copy( numElements_,
      block_, stride_,
      data, 1 );
    block_ = data;
    stride_ = 1;
  }

  public override int GetHashCode()
  {
    // XOR of element hashes seeded with 1, so equal vectors hash alike. Order is ignored ([1 2]
    // and [2 1] collide), and a repeated value cancels out ([5 5] hashes to 1).
    int h = 1;
    for ( int i = 0; i < Length; i++ )
      h ^= this[ i ].GetHashCode();

    return h;
  }

  public override string ToString()
  {
    return FormatVector( false, null );
  }

  public string ToString( string formatString )
  {
    return FormatVector( true, formatString );
  }

  /// <summary>
  /// Produces the form "[ a b c ]", the same bracketed form the TextReader parser looks for. A
  /// space is added before ']' only if some element was appended, so an empty vector gives "[]".
  /// Elements are widened to double before formatting, so a float such as 0.1f prints with the
  /// double's extra digits, using the current culture's number format.
  /// </summary>
  private string FormatVector( bool useFormatString, string formatString )
  {
    StringBuilder sb = new StringBuilder();
    sb.Append( '[' );
    for ( int i = 0; i < numElements_; i++ )
    {
      sb.Append( ' ' );
      double d = block_[ i * stride_ ];
      if ( useFormatString )
        sb.Append( d.ToString( formatString ) );
      else
        sb.Append( d.ToString() );
    }
    if ( sb.Length > 1 )
      sb.Append( ' ' );
    sb.Append( ']' );
    return sb.ToString();
  }

  public void Write( TextWriter writer )
  {
    writer.Write( ToString() );
  }

  public void Write( TextWriter writer, string formatString )
  {
    writer.Write( ToString( formatString ) );
  }

  /// <summary>
  /// After CheckSlice has bounded the first and last index, writes d at start, start + stride, and
  /// so on for len positions. The static Add and Subtract overloads use it with Range.All to fill
  /// their output vector.
  /// </summary>
  public void Set( Slice slice, float d )
  {
    int start = slice.Begin( numElements_ );
    int len = slice.Length( numElements_ );
    CheckSlice( start, len, slice.Stride );
    for ( int i = 0; i < len; i++ )
    {
      this[ start ] = d;
      start += slice.Stride;
    }
  }

  /// <summary>
  /// The Apply overloads leave this vector unchanged and return a new vector. It holds function
  /// applied to each element, together with x or with v's matching element. The Transform overloads
  /// below do the same in place and return this.
  /// </summary>
  public FloatVector Apply( NMathFunctions.FloatUnaryFunction function )
  {
    FloatVector vector = new FloatVector( numElements_ );

    for ( int i = 0; i < numElements_; i++ )
      vector[i] = function( this[i] );

    return vector;
  }

  public FloatVector Apply( NMathFunctions.FloatBinaryFunction function,
    float x )
  {
    FloatVector vector = new FloatVector( numElements_ );

    for ( int i = 0; i < numElements_; i++ )
      vector[i] = function( this[i], x );

    return vector;
  }

  public FloatVector Apply( NMathFunctions.FloatIntFunction function, int x )
  {
    FloatVector vector = new FloatVector( numElements_ );

    for ( int i = 0; i < numElements_; i++ )
      vector[i] = function( this[i], x );

    return vector;
  }

  /// <summary>
  /// Lengths must match; otherwise MismatchedSizeException is thrown before anything is allocated.
  /// </summary>
  public FloatVector Apply( NMathFunctions.FloatBinaryFunction function,
    FloatVector v )
  {
    if ( numElements_ != v.numElements_ )
      throw new MismatchedSizeException( "Apply binary function",
        numElements_, v.numElements_ );

    FloatVector vector = new FloatVector( numElements_ );

    for ( int i = 0; i < numElements_; i++ )
      vector[i] = function( this[i], v[i] );

    return vector;
  }

  /// <summary>
  /// Calls function once per element in index order and stores each result, so the values a
  /// generator returns fill the vector front to back.
  /// </summary>
  public FloatVector Transform(
    NMathFunctions.FloatFunction function )
  {
    for ( int i = 0; i < numElements_; i++ )
      this[i] = function();
    return this;
  }

  public FloatVector Transform(
    NMathFunctions.FloatUnaryFunction function )
  {
    float x;
    for ( int i = 0; i < numElements_; i++ )
    {
      x = this[i];
      this[i] = function( x );
    }
    return this;
  }

  public FloatVector Transform(
    NMathFunctions.FloatBinaryFunction function, float x )
  {
    float tmp;
    for ( int i = 0; i < numElements_; i++ )
    {
      tmp = this[i];
      this[i] = function( tmp, x );
    }
    return this;
  }

  public FloatVector Transform(
    NMathFunctions.FloatIntFunction function, int x )
  {
    float tmp;
    for ( int i = 0; i < numElements_; i++ )
    {
      tmp = this[i];
      this[i] = function( tmp, x );
    }
    return this;
  }

  /// <summary>
  /// Each this[i] is read, and v[i] with it, before this[i] is overwritten, so passing this vector
  /// as v gives function(x, x). If v is a view that overlaps this vector at other positions,
  /// though, v[i] may already hold a transformed value.
  /// </summary>
  public FloatVector Transform(
    NMathFunctions.FloatBinaryFunction function, FloatVector v )
  {
    if ( numElements_ != v.numElements_ )
      throw new MismatchedSizeException( "Apply binary function",
        numElements_, v.numElements_ );

    float tmp;
    for ( int i = 0; i < numElements_; i++ )
    {
      tmp = this[i];
      this[i] = function( tmp, v[i] );
    }
    return this;
  }

  #region Overloaded Operators

  /// <summary>
  /// Requires the exact same runtime type and length, then compares elements with float !=. A
  /// vector containing NaN therefore never equals anything, itself included. Stride and storage are
  /// ignored, so a reversed view equals a vector holding the same values in that order.
  /// </summary>
  public override bool Equals( object o )
  {
    if ( (o == null) || (o.GetType() != GetType() ) )
      return false;
    FloatVector v = (FloatVector)o;
    if ( v.numElements_ != numElements_ )
      return false;
    for ( int i = 0; i < numElements_; i++ )
      if ( this[ i ] != v[ i ] )
        return false;
    return true;
  }

  public bool NaNEquals( object o )
  {
    if ( (o == null) || (o.GetType() != GetType() ) )
      return false;
    FloatVector v = (FloatVector)o;
    if ( v.numElements_ != numElements_ )
      return false;
    // Positions where both values are NaN are skipped; any other mismatch, including NaN against a
    // number, returns false.
    for ( int i = 0; i < numElements_; i++ )
      if ( !(double.IsNaN( this[i] ) && double.IsNaN( v[i] ) ) )
        if ( this[ i ] != v[ i ] )
          return false;
    return true;
  }
  #endregion
  #region Resize

  /// <summary>
  /// Resets the vector size.  Existing content is preserved.
  /// </summary>
  /// <param name="elements">new size</param>
  public void Resize( int elements )
  {
    // Shrinking only lowers numElements_ and keeps block and stride. The values past the new
    // length stay in the block, but a later grow copies only the current numElements_ elements.
    // Example: length 5 shrunk to 3, then grown to 4, copies 3 elements into a new block, so the
    // old value at position 3 is not brought back.
    if ( elements <= numElements_ )
    {
      numElements_ = elements;     // just resize using the same data block
      return;
    }
    else
    {
      // Growing compacts the data: a length-5 vector with stride 2 grown to 7 gets its 5 strided
      // elements copied into a contiguous 7-element block, with stride reset to 1.
      FloatDataBlock tmp = new FloatDataBlock( elements );
      DotNetBlas.copy( numElements_, block_, stride_, tmp, 1 );

      block_ = tmp;
      numElements_ = elements;
      stride_ = 1;
    }
  }
  #endregion

  #region Serialization
  public void GetObjectData( SerializationInfo si, StreamingContext ctx )
  {
    // Stores only the logical elements as a contiguous float[] under DataName. A slice therefore
    // serializes its own elements rather than its parent's block, and neither stride nor offset is
    // stored.
    float[] data = new float[numElements_];
    for( int i=0; i<numElements_; i++ )
      data[i] = this[i];

    si.AddValue( DataName, data, data.GetType() );
  }
  #endregion

  #region Parsing Methods

  private void InternalParse( TextReader reader )
  {
    // The bool passed on records whether the caller supplied NumberStyles: false here and in the
    // string form below, true in the overloads that take styles.
    InternalParse( reader, 0, false );
  }

  private void InternalParse( TextReader reader, NumberStyles styles )
  {
    InternalParse( reader, styles, true );
  }

  /// <summary>
  /// Skips leading white space and requires '['; an empty or white-space-only stream throws
  /// NMathFormatException. Then gathers every character up to ']' or the end of input and parses
  /// that text, so a missing ']' is not an error here. The ']' is consumed, which leaves the reader
  /// just after it, so several vectors can be read in turn from one reader.
  /// </summary>
  private void InternalParse( TextReader reader, NumberStyles styles, bool style )
  {
    StringBuilder sb = new StringBuilder();

    int ch = reader.Read();
    while ( (ch > -1) && Char.IsWhiteSpace((char) ch) )
      ch = reader.Read();

    if ( (ch < 0 ) || ( ch != '[' ) )
      throw new NMathFormatException( "Badly formatted stream" );

    ch = reader.Read();
    while ( (ch > -1) && ( ch != ']' ) )
    {
      sb.Append( (char) ch );
      ch = reader.Read();
    }

    InternalParse( sb.ToString(), styles, style );
  }

  private void InternalParse( string s )
  {
    InternalParse( s, 0, false );
  }

  private void InternalParse( string s, NumberStyles styles )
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
    block_ = new FloatDataBlock( tokens.Length );
    numElements_ = tokens.Length;
    for ( int i = 0; i < tokens.Length; i++ )
      block_[i] = style ? float.Parse( tokens[i], styles ) : float.Parse( tokens[i] );
    stride_ = 1;
  }
  #endregion
  #region data conversion

  public DataTable ToDataTable()
  {
    return ToDataTable( new DataTable() );
  }

  public DataTable ToDataTable( string name )
  {
    return ToDataTable( new DataTable( name ) );
  }

  private DataTable ToDataTable( DataTable table )
  {
    // Adds a float column named column1 and one row per element, in logical order. This matches
    // what the DataTable constructor reads back as column 0.
    table.Columns.Add( "column1", typeof( float ) );

    // A single object array is reused for every row; Rows.Add copies its values into each new row,
    // so changing row[0] later does not alter rows already added.
    object[] row = new object[1];

    for ( int i = 0; i < numElements_; i++ )
    {
      row[0] = this[i];
      table.Rows.Add( row );
    }

    return table;
  }

  private void CheckSlice( int start, int len, int stride )
  {
    // Rejects a slice whose start, or whose last index start + stride * (len - 1), is at or past
    // the length. Example: length 10, start 2, stride 2, len 5 gives last index 10 and throws; len
    // 4 gives 8 and passes.
    int last = start + stride * ( len - 1 );
    if ( start >= numElements_ || last >= numElements_ )
    {
      string msg = string.Format( "Slice({0},{1},{2}) is out of bounds.",
        start, len, stride );
      throw new IndexOutOfRangeException( msg );
    }
  }

  /// <summary>
  /// Copies the logical elements into a new contiguous array, so later changes to the vector do not
  /// affect it.
  /// </summary>
  public float[] ToArray()
  {
    float[] args = new float[numElements_];
    for ( int i = 0; i < args.Length; i++ )
      args[i] = this[i];

    return args;
  }

  /// <summary>
  /// Returns a view of the vector with its elements in reverse order.
  /// </summary>
  /// <returns>The reversed vector.</returns>
  public FloatVector Reverse()
  {
    // Takes a slice with stride -1, so the result's stride is -stride_ and it walks this vector
    // from the last element back to the first.
    return this[new Range( Position.End, Position.Start, -1 )];
  }

  #endregion


  #region Static methods

  public static FloatVector Parse( string s )
  {
    return new FloatVector( s );
  }

  public static FloatVector Parse( string s, NumberStyles styles )
  {
    return new FloatVector( s, styles );
  }

  public static FloatVector Parse( TextReader reader )
  {
    return new FloatVector( reader );
  }

  public static FloatVector Parse( TextReader reader, NumberStyles styles )
  {
    return new FloatVector( reader, styles );
  }

  public static FloatVector Negate( FloatVector v )
  {
    return -v;
  }

  public static FloatVector Increment( FloatVector v )
  {
    // Operator ++ changes v in place and returns it, so Increment and Decrement modify their
    // argument and return that same object rather than a new vector.
    return v++;
  }

  public static FloatVector Decrement( FloatVector v )
  {
    return v--;
  }

  public static FloatVector Add( FloatVector v, FloatVector w )
  {
    return v + w;
  }

  public static FloatVector Add( FloatVector v, float s )
  {
    return v + s;
  }

  public static FloatVector Add( float s, FloatVector v )
  {
    return s + v;
  }

  /// <summary>
  /// Writes u + v into w element by element, reading each vector with its own stride; all three
  /// lengths must match.
  /// </summary>
  public static void Add( FloatVector u, FloatVector v, FloatVector w )
  {
    if ( (u.numElements_ != v.numElements_ ) ||
      (u.numElements_ != w.numElements_ ) )
      throw new MismatchedSizeException( "Adding two vectors and placing " +
        "the result into a third", u.numElements_, v.numElements_,
        w.numElements_ );

    DotNetBlas.Add( u.Length, u.block_, u.stride_, v.block_, v.stride_,
      w.block_, w.stride_ );
  }

  public static void Add( FloatVector u, float s, FloatVector v )
  {
    if ( u.numElements_ != v.numElements_ )
      throw new MismatchedSizeException( "Adding a vector and a " +
        "float and placing the result into a second vector",
        u.numElements_, v.numElements_ );

    // v is overwritten with s before u is read, so u and v must be different vectors: passing the
    // same one loses u's values.
    v.Set( Range.All, s );
    DotNetBlas.Add( u.numElements_, u.block_, u.stride_,
      v.block_, v.stride_ );
  }

  public static void Add( float s, FloatVector u, FloatVector v )
  {
    if ( u.numElements_ != v.numElements_ )
      throw new MismatchedSizeException( "Adding a vector and a " +
        "float and placing the result into a second vector",
        u.numElements_, v.numElements_ );

    v.Set( Range.All, s );
    DotNetBlas.Add( u.numElements_, u.block_, u.stride_,
      v.block_, v.stride_ );
  }

  public static FloatVector Subtract( FloatVector v, FloatVector w )
  {
    return v - w;
  }

  public static FloatVector Subtract( FloatVector v, float s )
  {
    return v - s;
  }

  public static FloatVector Subtract( float s, FloatVector v )
  {
    return s - v;
  }

  public static void Subtract( FloatVector u, FloatVector v, FloatVector w )
  {
    if ( (u.numElements_ != v.numElements_ ) ||
      (u.numElements_ != w.numElements_ ) )
      throw new MismatchedSizeException( "Subtracting two vectors and placing " +
        "the result into a third", u.numElements_, v.numElements_,
        w.numElements_ );

    DotNetBlas.Subtract( u.Length, u.block_, u.stride_, v.block_, v.stride_,
      w.block_, w.stride_ );
  }

  public static void Subtract( FloatVector u, float s, FloatVector v )
  {
    if ( u.numElements_ != v.numElements_ )
      throw new MismatchedSizeException( "Subracting a float from a " +
        "vector and placing the result into a second vector",
        u.numElements_, v.numElements_ );

    // Adding u to the -s fill gives u - s. The same rule applies: u and v must be different
    // vectors.
    v.Set( Range.All, - s );  // v contains (-s)
    DotNetBlas.Add(u.Length, u.block_, u.stride_, v.block_, v.stride_ );
  }

  public static void Subtract( float s, FloatVector u, FloatVector v )
  {
    if ( u.numElements_ != v.numElements_ )
      throw new MismatchedSizeException( "Subtracting a vector from a " +
        "float and placing the result into a second vector",
        u.numElements_, v.numElements_ );

    // A temporary vector filled with s supplies the left operand, so v receives s - u[i].
    FloatVector f = new FloatVector( u.numElements_, s );
    DotNetBlas.Subtract( f.Length, f.block_, f.stride_,
      u.block_, u.stride_, v.block_, v.stride_ );
  }

  public static FloatVector Multiply( FloatVector v, FloatVector w )
  {
    return v * w;
  }

  public static FloatVector Multiply( FloatVector v, float s )
  {
    return v * s;
  }

  public static FloatVector Multiply( float s, FloatVector v )
  {
    return s * v;
  }

  public static void Multiply( FloatVector u, FloatVector v, FloatVector w )
  {
    if ( (u.numElements_ != v.numElements_ ) ||
      (u.numElements_ != w.numElements_ ) )
      throw new MismatchedSizeException( "Multiplying two vectors and " +
        "placing the result into a third", u.numElements_, v.numElements_,
        w.numElements_ );

    DotNetBlas.Multiply( u.Length, u.block_, u.stride_, v.block_,
      v.stride_, w.block_, w.stride_ );
  }

  public static void Multiply( FloatVector u, float s, FloatVector v )
  {
    if ( u.numElements_ != v.numElements_ )
      throw new MismatchedSizeException( "Multiplying a vector and a " +
        "float and placing the result into a second vector",
        u.numElements_, v.numElements_ );

    // Scales u by s into v; the scalar-first overload below makes the same call.
    DotNetBlas.Multiply( u.numElements_, s, u.block_, u.stride_,
      v.block_, v.stride_ );
  }

  public static void Multiply( float s, FloatVector u, FloatVector v )
  {
    if ( u.numElements_ != v.numElements_ )
      throw new MismatchedSizeException( "Multiplying a vector and a " +
        "float and placing the result into a second vector",
        u.numElements_, v.numElements_ );

    DotNetBlas.Multiply( u.numElements_, s, u.block_, u.stride_,
      v.block_, v.stride_ );
  }

  public static FloatVector Divide( FloatVector v, FloatVector w )
  {
    return v / w;
  }

  public static FloatVector Divide( FloatVector v, float s )
  {
    return v / s;
  }

  public static FloatVector Divide( float s, FloatVector v )
  {
    return s / v;
  }

  public static void Divide( FloatVector u, FloatVector v, FloatVector w )
  {
    if ( (u.numElements_ != v.numElements_ ) ||
      (u.numElements_ != w.numElements_ ) )
      throw new MismatchedSizeException( "Dividing a vector by another " +
        "vector and placing the result into a third", u.numElements_,
        v.numElements_, w.numElements_ );

    DotNetBlas.Divide( u.Length, u.block_, u.stride_, v.block_, v.stride_,
      w.block_, w.stride_ );
  }

  public static void Divide( FloatVector u, float s, FloatVector v )
  {
    if ( u.numElements_ != v.numElements_ )
      throw new MismatchedSizeException( "Dividing a vector by a " +
        "scalar and placing the result into a second vector",
        u.numElements_, v.numElements_ );

    // Multiplies by a reciprocal computed once. With s = 0 the reciprocal is infinity, so nonzero
    // elements become infinite and zero elements NaN, and no exception is raised.
    DotNetBlas.Multiply( u.numElements_, 1 / s, u.block_, u.stride_,
      v.block_, v.stride_ );
  }

  public static void Divide( float s, FloatVector u, FloatVector v )
  {
    if ( u.numElements_ != v.numElements_ )
      throw new MismatchedSizeException( "Dividing a scalar by a vector " +
        "and placing the result into a second vector",
        u.numElements_, v.numElements_ );

    // Fills a temporary with s, so the element-wise Divide puts s / u[i] into v.
    FloatVector f = new FloatVector( u.numElements_, s );
    DotNetBlas.Divide( u.numElements_, f.block_, f.stride_, u.block_,
      u.stride_, v.block_, v.stride_ );
  }
  #endregion
  #endregion

  #region Operators

  public static bool operator == ( FloatVector v, FloatVector w )
  {
    // Two nulls are equal, and a null and a vector are not; otherwise Equals decides. The casts to
    // object keep this operator from calling itself.
    if ( (object) v == null )
      return ( (object) w == null );
    else
      return v.Equals( w );
  }

  public static bool operator != ( FloatVector v, FloatVector w )
  {
    return !( v == w );
  }

  public static FloatVector operator +( FloatVector v )
  {
    // Returns the operand itself, not a copy.
    return v;
  }

  public static FloatVector operator -( FloatVector v )
  {
    FloatVector n = new FloatVector( v.Length );
    DotNetBlas.Negate(v.numElements_, v.block_, v.stride_, n.block_, n.stride_);
    return n;
  }

  public static FloatVector operator ++( FloatVector v )
  {
    // Changes every element of v in place and returns the same object, so after w = v++ both names
    // refer to one vector holding the incremented values.
    DotNetBlas.Increment( v.numElements_, v.block_, v.stride_ );
    return v;
  }

  public static FloatVector operator --( FloatVector v )
  {
    DotNetBlas.Decrement( v.numElements_, v.block_, v.stride_ );
    return v;
  }

  public static FloatVector operator +( FloatVector v, FloatVector w )
  {
    if ( v.numElements_ != w.numElements_ )
      throw new MismatchedSizeException( "Adding two vectors",
        v.numElements_, w.numElements_ );

    FloatVector a = new FloatVector( v.numElements_ );
    DotNetBlas.Add( v.Length, v.block_, v.stride_, w.block_, w.stride_,
      a.block_, a.stride_ );
    return a;
  }

  public static FloatVector operator +( FloatVector v, float s )
  {
    // Builds a temporary filled with s and adds it element-wise into a new result, so each call
    // allocates two vectors of v's length.
    FloatVector f = new FloatVector( v.numElements_, s );
    FloatVector a = new FloatVector( v.numElements_ );
    DotNetBlas.Add( v.numElements_, v.block_, v.stride_,
      f.block_, f.stride_, a.block_, a.stride_ );
    return a;
  }

  public static FloatVector operator +( float s, FloatVector v )
  {
    FloatVector f = new FloatVector( v.numElements_, s );
    FloatVector a = new FloatVector( v.numElements_ );
	  DotNetBlas.Add( v.numElements_, v.block_, v.stride_,
      f.block_, f.stride_, a.block_, a.stride_ );
    return a;
  }

  public static FloatVector operator -( FloatVector v, FloatVector w )
  {
    if ( v.numElements_ != w.numElements_ )
      throw new MismatchedSizeException( "Subtracting two vectors",
        v.numElements_, w.numElements_ );

    FloatVector a = new FloatVector( v.numElements_ );
    DotNetBlas.Subtract( v.numElements_, v.block_, v.stride_,
      w.block_, w.stride_, a.block_, a.stride_ );
    return a;
  }

  public static FloatVector operator -( FloatVector v, float s )
  {
    // Subtracting s is done by adding a temporary filled with -s.
    FloatVector f = new FloatVector( v.numElements_, -s );
    FloatVector a = new FloatVector( v.numElements_ );
    DotNetBlas.Add( v.numElements_, v.block_, v.stride_,
      f.block_, f.stride_, a.block_, a.stride_ );
    return a;
  }

  public static FloatVector operator -( float s, FloatVector v )
  {
    // The result starts filled with s, and v is subtracted from it in place, giving s - v[i].
    FloatVector a = new FloatVector( v.numElements_, s );
    DotNetBlas.Subtract( v.numElements_, a.block_, a.stride_,
      v.block_, v.stride_ );
    return a;
  }

  public static FloatVector operator *( FloatVector v, FloatVector w )
  {
    // Element-by-element product with a vector result, not a dot product.
    if ( v.Length != w.Length )
      throw new MismatchedSizeException( "Multiplying two vectors",
        v.Length, w.Length );

    FloatVector res = new FloatVector( v.numElements_ );
    DotNetBlas.Multiply( v.numElements_,
      v.block_, v.stride_,
      w.block_, w.stride_,
      res.block_, res.stride_ );
    return res;
  }

  public static FloatVector operator *( FloatVector v, float s )
  {
    FloatVector res = new FloatVector( v.numElements_ );
    DotNetBlas.Multiply( v.numElements_, s,
      v.block_, v.stride_,
      res.block_, res.stride_ );
    return res;
  }

  public static FloatVector operator *( float s, FloatVector v )
  {
    FloatVector res = new FloatVector( v.numElements_ );
    DotNetBlas.Multiply( v.numElements_, s,
      v.block_, v.stride_,
      res.block_, res.stride_ );
    return res;
  }

  public static FloatVector operator /( FloatVector v, FloatVector w )
  {
    if ( v.numElements_ != w.numElements_ )
      throw new MismatchedSizeException( "Dividing two vectors",
        v.numElements_, w.numElements_ );

    FloatVector a = new FloatVector( v.numElements_ );
    DotNetBlas.Divide( v.Length, v.block_, v.stride_, w.block_,
      w.stride_, a.block_, a.stride_ );
    return a;
  }

  public static FloatVector operator /( FloatVector v, float s )
  {
    FloatVector a = new FloatVector( v.numElements_ );
    // Multiplies by 1 / s; for s = 0 this gives infinities, and NaN for zero elements, rather than
    // an exception.
    DotNetBlas.Multiply( v.numElements_, 1 / s, v.block_, v.stride_,
      a.block_, a.stride_ );
    return a;
  }

  public static FloatVector operator /( float s, FloatVector v )
  {
    // The result starts filled with s and is divided element-wise by v, giving s / v[i].
    FloatVector a = new FloatVector( v.numElements_, s );
    DotNetBlas.Divide( v.numElements_, a.block_, a.stride_, v.block_,
      v.stride_ );
    return a;
  }
  #endregion

  #region FloatVectorEnumerator Class
  /// <summary>
  /// An enumerator for a <see cref="FloatVector">FloatVector</see>.
  /// </summary>
  internal struct FloatVectorEnumerator : IFloatEnumerator, IEnumerator
  {
    private const string INVALID_INDEX =
      "Use MoveNext before calling Current";

    /// <summary>
    /// Keeps a reference to the vector, so enumeration reads live values, and each copy of this
    /// struct keeps its own index_.
    /// </summary>
    private FloatVector vector_;
    private int index_;

    public FloatVectorEnumerator( FloatVector vector )
    {
      index_ = -1;
      vector_ = vector;
    }

    object IEnumerator.Current
    {
      get { return Current; }
    }

    public float Current
    {
      get
      {
        // index_ starts at -1, so reading Current before the first MoveNext throws; past the end,
        // the vector's indexer throws instead.
        if ( index_ < 0 )
          throw new InvalidOperationException( INVALID_INDEX );
        return vector_[ index_ ];
      }
    }

    public bool MoveNext()
    {
      // numElements_ is read on every call, so elements added during enumeration are also visited;
      // after the end, index_ keeps rising with each further call.
      index_++;
      if ( index_ >= vector_.numElements_ )
        return false;
      return true;
    }

    public void Reset()
    {
      vector_.current_ = 0;
      index_ = -1;
    }
  }
  #endregion

}
}
