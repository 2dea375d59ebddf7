/*
 * Stores a dense single-precision matrix as a FloatDataBlock plus a row stride and a column
 * stride, so element (i, j) lives at block index i*RowStride + j*ColStride; freshly laid-out
 * storage runs one column after another. Rows, columns, diagonals, slices, transposes and shallow
 * copies are views that reuse the same block with a new start or new strides. Clone,
 * DeepenThisCopy and Resize allocate a fresh compact block and so stop sharing with earlier views.
 * Every construction path ends by writing through the indexer or straight into the block, and text
 * input is read up to its closing bracket and handed to a shared parser. The arithmetic operators
 * and static helpers check that shapes match, then pass each block with its strides to DotNetBlas,
 * writing either into a new matrix or into one the caller supplies.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using CenterSpace.NMath.Kernel;
using System.Runtime.CompilerServices;

namespace CenterSpace.NMath.Core
{
#region Float Matrix



/// <summary>
/// Float matrix class.
/// </summary>

[ Serializable ]
public class FloatMatrix : IEnumerable, ICloneable, ISerializable
{
  /// <summary>
  /// Runs once, before the first use of FloatMatrix. The LicenseChecker object is created only for
  /// the effect of its constructor and is not kept.
  /// </summary>
  static FloatMatrix()
  {
    new LicenseChecker();
  }

  #region Constructors

  /// <summary>
  /// Creates a FloatMatrix instance from a string containing the matrix's
  /// number of rows and columns followed by its elements enclosed in square
  /// brackets. The string should have the format
  /// "&lt;rows) x &lt;cols&gt; [ A_11 ... A_1n; ... ; A_m1 ... A_mn ]"
  /// Spaces can be used in abundance to make the matrix's output more readable.
  /// </summary>
  /// <param name="s">String representation of the FloatMatrix.</param>
  /// <seealso cref="ToString()"/>
  /// <seealso cref="ToString(String)"/>
  public FloatMatrix(String s) { InternalParse(s); }

  /// <summary>
  /// Creates a FloatMatrix instance from a string containing the matrix's
  /// number of rows and columns followed by its elements enclosed in square
  /// brackets.
  /// Uses the specified NumberStyles when parsing the matrix elements.
  /// The string should have the format
  /// "&lt;rows) x &lt;cols&gt; [ A_11 ... A_1n; ... ; A_m1 ... A_mn ]"
  /// Spaces can be used in abundance to make the matrix's output more readable.
  /// </summary>
  /// <param name="s">String representation of the FloatMatrix.</param>
  /// <param name="styles">
  /// A bitwise combination of enumeration values that indicates the
  /// formatting allowed in the matrix data.
  /// </param>
  /// <seealso cref="ToString()"/>
  /// <seealso cref="ToString(String)"/>
  public FloatMatrix(String s, NumberStyles styles) { InternalParse(s, styles); }

  /// <summary>
  /// Creates a FloatMatrix instance from a text reader containing a matrix's
  /// number of rows and columns followed by its elements enclosed in
  /// square brackets.
  /// The text reader should present a string with the format
  /// "&lt;rows) x &lt;cols&gt; [ A_11 ... A_1n; ... ; A_m1 ... A_mn ]"
  /// Spaces can be used in abundance to make the matrix's output more readable.
  /// </summary>
  /// <param name="reader">
  /// Text reader over the string representation of the FloatMatrix.
  /// </param>
  /// <seealso cref="ToString()"/>
  /// <seealso cref="ToString(String)"/>
  public FloatMatrix(TextReader reader) { InternalParse(reader); }

  /// <summary>
  /// Creates a FloatMatrix instance from a text reader containing a matrix's
  /// number of rows and columns followed by its elements enclosed in
  /// square brackets.
  /// Uses the specified NumberStyles when parsing the matrix elements.
  /// The text reader should present a string with the format
  /// "&lt;rows) x &lt;cols&gt; [ A_11 ... A_1n; ... ; A_m1 ... A_mn ]"
  /// Spaces can be used in abundance to make the matrix's output more readable.
  /// </summary>
  /// <param name="reader">
  /// Text reader over the string representation of the FloatMatrix.
  /// </param>
  /// <param name="styles">
  /// A bitwise combination of enumeration values that indicates the
  /// formatting allowed in the matrix data.
  /// </param>
  /// <seealso cref="ToString()"/>
  /// <seealso cref="ToString(String)"/>
  public FloatMatrix(TextReader reader, NumberStyles styles)
  { InternalParse(reader, styles); }

  /// <summary>
  /// Constructs a matrix out of the default view of a table.
  /// </summary>
  /// <param name="table">DataTable involved</param>
  public FloatMatrix(DataTable table)
    : this(new DataView(table))
  {
  }

  /// <summary>
  /// Constructs a matrix out of a view.
  /// </summary>
  /// <param name="view">DataView involved</param>
  public FloatMatrix(DataView view)
    : this(view.Count, view.Table.Columns.Count)
  {
    // Rows follow view.Count and view[i], so the view's filter and sort decide which rows are read
    // and in what order. Each cell is unboxed with a (float) cast, so every value must be a boxed
    // float; a double, an int or DBNull throws InvalidCastException.
    for (int i = 0; i < rows_; i++)
      for (int j = 0; j < cols_; j++)
        this[i, j] = (float)view[i][j];
  }

  /// <summary>
  /// Constructs a matrix out of a DataTable rows.
  /// </summary>
  /// <param name="rows">DataRows  involved</param>
  public FloatMatrix(DataRowCollection rows)
    : this(rows.Count, rows[0].Table.Columns.Count)
  {
    // rows[0] is read in the constructor chain to get the column count, so an empty collection
    // throws before this loop runs. As with the DataView form, every cell must unbox as a float.
    for (int i = 0; i < rows_; i++)
      for (int j = 0; j < cols_; j++)
        this[i, j] = (float)rows[i][j];
  }

  /// <summary>
  /// Constructs a matrix out of a group of rows.
  /// </summary>
  /// <param name="rows">Array of DataRows involved</param>
  public FloatMatrix(DataRow[] rows)
    : this(rows.Length, rows[0].Table.Columns.Count)
  {
    // The width comes only from the first row's table, so every row is read as if it had that many
    // columns. An empty array fails at rows[0] in the constructor chain.
    for (int i = 0; i < rows_; i++)
      for (int j = 0; j < cols_; j++)
        this[i, j] = (float)rows[i][j];
  }

  #endregion Constructors

  #region Core Members

  /// <summary>
  /// Key under which GetObjectData stores the element array; whatever reads the serialized form
  /// back must use the same name.
  /// </summary>
  private const string DataName = "Data";

  /// <summary>
  /// Number of rows in this matrix.
  /// </summary>
  public int Rows { get { return rows_; } }

  /// <summary>
  /// Number of columns in this matrix.
  /// </summary>
  public int Cols { get { return cols_; } }

  /// <summary>
  /// Distance from one row element to another in DataBlock (=1 if
  /// matrix is not a slice).
  /// </summary>
  public int RowStride { get { return rowStride_; } }

  /// <summary>
  /// Distance from one column element to another in DataBlock (=Rows
  /// if matrix is not a slice)
  /// </summary>
  public int ColStride { get { return colStride_; } }

  /// <summary>
  /// Returns the data block for this matrix.
  /// </summary>
  public FloatDataBlock DataBlock { get { return dataBlock_; } }

  /// <summary>
  /// Returns the hash code for this instance.
  /// </summary>
  public override int GetHashCode()
  {
    // Element hashes are XORed onto a seed of 1 in logical row-major order, so matrices with the
    // same values hash alike whatever their strides or shared storage. Position is lost, so [3 5]
    // and [5 3] collide, and equal values cancel: [2 2] hashes to the seed, 1.
    int hashCode = 1;
    for (int i = 0; i < rows_; i++)
      for (int j = 0; j < cols_; j++)
        hashCode ^= this[i, j].GetHashCode();

    return hashCode;
  }

  /// <summary>
  /// Returns a string representation of this matrix in the form
  /// "&lt;rows&gt;x&lt;cols&gt; [ A_11 ... A_1n  ...  A_m1 ... A_mn ]"
  /// In which the general format string is used on the floating point numbers.
  /// </summary>
  public override string ToString() { return FormatMatrix(false, null); }

  /// <summary>
  /// Returns a formatted string representation of this matrix in the form
  /// "&lt;rows&gt;x&lt;cols&gt; [ A_11 ... A_1n  ...  A_m1 ... A_mn ]"
  /// The formatString parameter indicates how to format the floating point
  /// numbers in the matrix's represenation.
  /// </summary>
  /// <param name="formatString">
  /// Format string used to format the floating point numbers in the
  /// matrix's representation.
  /// </param>
  public string ToString(string formatString) { return FormatMatrix(true, formatString); }

  /// <summary>
  /// Determines whether a given matrix is equal to this one.
  /// (Will return value true only if all elements of both matrices are equal.)
  /// </summary>
  /// <remarks>
  /// Warning: If either matrix contains NaN, this method will always
  /// return false.  If NaN equality is a possibility, call NaNEquals()
  /// instead.
  /// </remarks>
  /// <seealso cref="NaNEquals"/>
  public override bool Equals(object o)
  {
    // The types are compared exactly, so an instance of a derived class is never equal to a
    // FloatMatrix, even with identical values.
    if (o == null || o.GetType() != this.GetType())
      return false;
    FloatMatrix other = (FloatMatrix)o;
    // Only shape and values count, not layout, so a transposed view equals a compact copy of
    // itself.
    if (other.rows_ != rows_ || other.cols_ != cols_) return false;
    // Uses float !=, so any NaN makes the result false, and 0.0 compares equal to -0.0.
    for(int i = 0; i < rows_; i++)
      for(int j = 0; j < cols_; j++)
        if (this[i, j] != other[i, j])
          return false;
    return true;
  }

  /// <summary>
  /// Determines whether a given matrix is equal to this one.
  /// (Will return value true only if all elements of both matrices are equal,
  /// or are both NaN.)
  /// </summary>
  /// <seealso cref="Equals"/>
  public bool NaNEquals(object o)
  {
    if (o == null || o.GetType() != this.GetType())
      return false;
    FloatMatrix other = (FloatMatrix)o;
    if (other.rows_ != rows_ || other.cols_ != cols_) return false;
    // A pair is skipped only when both sides are NaN; Double.IsNaN gets the float widened to
    // double, which keeps NaN. One NaN against a number still fails the != test, so (NaN, 1) gives
    // false while (NaN, NaN) passes.
    for(int i = 0; i < rows_; i++)
      for(int j = 0; j < cols_; j++)
        if (!Double.IsNaN(this[i, j]) ||
            !Double.IsNaN(other[i, j]))
          if (this[i, j] != other[i, j])
            return false;
    return true;
  }


  #endregion Core Members

  #region private data members
  /// <summary>
  /// Backing storage, possibly shared with vectors, views and shallow copies made from this matrix.
  /// Replacing it in Resize or DeepenThisCopy detaches this matrix from them.
  /// </summary>
  private FloatDataBlock dataBlock_;
  /// <summary>
  /// Logical dimensions. They bound every index check and can be smaller than the block.
  /// </summary>
  private int rows_ = 0;
  private int cols_ = 0;
  /// <summary>
  /// In a compact layout rowStride_ is 1 and colStride_ is rows_, so in a 3x2 matrix element (2, 1)
  /// sits at 2*1 + 1*3 = 5. A transpose swaps the two strides.
  /// </summary>
  private int rowStride_;
  private int colStride_;
  #endregion

  #region constructors
  /// <summary>
  /// Leaves the block null and both dimensions 0. ShallowCopy and Transpose use it and then assign
  /// every field themselves.
  /// </summary>
  private FloatMatrix() {}

  /// <summary>
  /// Creates a rows x cols matrix of zeros stored compactly in column-major order.
  /// </summary>
  public FloatMatrix(int rows, int cols)
  {
    dataBlock_ = new FloatDataBlock(rows * cols);
    rows_ = rows;
    cols_ = cols;
    rowStride_ = 1;
    colStride_ = rows;
  }

  /// <summary>
  /// Creates a column vector initialized with the contents of the vector.
  /// </summary>
  public FloatMatrix(FloatVector v)
  {
    // The result is a one-column view: row i maps to i*v.Stride in the vector's block, so a vector
    // with stride 2 puts rows 0, 1, 2 at block indices 0, 2, 4.
    dataBlock_ = v.DataBlock; // points to the same data
    rows_ = v.Length;
    cols_ = 1;
    rowStride_ = v.Stride;
    // With one column, col is always 0 in the indexer, so this stride only matters for Row(i)
    // views and for slices that step across columns.
    colStride_ = v.Length;
  }

  /// <summary>
  /// Creates a rows x cols matrix with every element set to initialValue.
  /// </summary>
  public FloatMatrix(int rows, int cols, float initialValue)
    : this(rows, cols)
  {
    // Fills the block by raw index instead of walking (i, j), which reaches every element whatever
    // the layout.
    for (int i = 0; i < dataBlock_.Length; i++)
      dataBlock_[i] = initialValue;
  }

  /// <summary>
  /// Creates a rows x cols matrix whose first element is initialValue,
  /// and whose subsequent elements have the specified increment.
  /// </summary>
 public FloatMatrix(int rows, int cols, float initialValue, float increment)
   : this(rows, cols)
  {
    // Values go in block order. In the compact layout, with unit row stride and a column stride of
    // Rows, a 2x2 matrix built from 1 with increment 1 gets column 0 = (1, 2) and column 1 = (3,
    // 4).
    for (int i = 0; i < dataBlock_.Length; i++)
    {
      dataBlock_[i] = initialValue;
      // The running value builds up in float, so over many elements rounding can move later values
      // away from initialValue + k*increment.
      initialValue += increment;
    }
  }

  /// <summary>
  /// Creates a rows x cols matrix whose values are specified by the
  /// one-dimensional array data, which is assumed to be in the given 
  /// StorageType format (either column major (FORTRAN) or row major (C)).
  /// The product of the rows and cols parameters must equal
  /// the size of the data array.
  /// </summary>
  public FloatMatrix(int rows, int cols, float[] data, StorageType storage)
    : this(rows, cols)
  {
    int i, j;
    int index = 0;
    // Fills the target row by row. index counts the elements placed so far and is also the read
    // position for row-major input.
    for(i = 0; i < rows_; i++)
      for(j = 0; j < cols_; j++)
      {
        // Once the count reaches data.Length, this break leaves the current row, and each later
        // row fails the same test at once. Positions past the supplied data keep their starting
        // values and nothing is thrown.
        if (index >= data.Length) break;
        // Column-major input puts (i, j) at i + j*rows_. For 2x3 data {1, ..., 6}, (0, 1) reads
        // data[2] = 3, while row-major input gives (0, 1) = data[1] = 2.
        if (storage == StorageType.FortranStyle)
          this[i, j] = data[i + j*rows_];
        else
          this[i, j] = data[index];
        index++;
      }
  }

  /// <summary>
  /// Creates a new matrix whose elements are initialized with the contents
  /// of the specified two dimensional array.
  /// </summary>
  public FloatMatrix(float[,] data)
    : this(data.GetUpperBound(0) + 1, data.GetUpperBound(1) + 1)
  {
    // GetUpperBound(d) + 1 gives each dimension's length for a zero-based array, and an empty
    // dimension gives 0. The writes go straight to block index i + j*rows_, bypassing the indexer,
    // so they assume the compact column-major layout.
    for(int i=0; i<rows_; i++)
      for(int j=0; j<cols_; j++)
        dataBlock_[i + j * rows_] = data[i, j];
  }

  /// <summary>
  /// Create a matrix from a random number generator.
  /// </summary>
  public FloatMatrix(int rows, int cols, RandomNumberGenerator random)
    : this(rows, cols)
  {
    // The generator fills the raw array behind the block in one call, so element order in the
    // matrix follows the storage layout.
    random.Fill(dataBlock_.Data);
  }

  #endregion

  #region IEnumerator

  /// <summary>
  /// Returns an IEnumerator that traverses the matrix in row major order.
  /// </summary>
  public System.Collections.IEnumerator GetEnumerator()
  {
    // The struct enumerator comes back boxed behind an interface, so every holder of this
    // reference advances the same position.
    return GetFloatEnumerator();
  }

  
  /// <summary>
  /// Returns a FloatEnumerator that traverses the matrix in row major order.
  /// </summary>
  public CenterSpace.NMath.Core.IFloatEnumerator GetFloatEnumerator()
  {
    // Each call starts a new enumerator positioned before the first element.
    return new FloatMatrixEnumerator(this);
  }

  /// <summary>
  /// A FloatEnumerator that traverses a FloatArray in row major order..
  /// </summary>
  private struct FloatMatrixEnumerator : IFloatEnumerator
  {
    /// <summary>
    /// Column -1 means "before the start": the first MoveNext moves to (0, 0), and Current throws
    /// until that happens.
    /// </summary>
    public FloatMatrixEnumerator(FloatMatrix m)
    {
      currentRow_ = 0;
      currentCol_ = -1;
      matrix_ = m;
    }

    const string INVALID_INDEX = "Use MoveNext before calling Current";

    /// <summary>
    /// The non-generic Current boxes the float returned by the typed property.
    /// </summary>
    object IEnumerator.Current { get { return this.Current;}}
    public float Current
    { get
      {
        // Reads through the matrix indexer, so strides are honored and writes made during
        // enumeration are seen; nothing detects that the matrix changed.
        if (currentCol_ < 0) throw new InvalidOperationException(INVALID_INDEX);
        return matrix_[currentRow_, currentCol_];
      }
    }

    /// <summary>
    /// Moves in row-major order, along a row to its last column and then to column 0 of the next
    /// row. On a 2x2 matrix the positions are (0,0), (0,1), (1,0), (1,1), and the fifth call
    /// returns false with currentRow_ equal to Rows.
    /// </summary>
    public bool MoveNext()
    {
      // Once the row counter has passed the last row, every later call returns false without
      // moving.
      if (currentRow_ >= matrix_.Rows)
        return false;
      else
      {
        if (currentCol_ >= matrix_.Cols - 1)
        {
          if (++currentRow_ >= matrix_.Rows)
            return false;
          else
            currentCol_ = 0;
        }
        else
          currentCol_++;
      
        return true;
      }
    }

    /// <summary>
    /// Restores the starting state, so the next MoveNext again yields (0, 0).
    /// </summary>
    public void Reset()
    {
      currentRow_ = 0;
      currentCol_ = -1;
    }

    // private data members
    private FloatMatrix matrix_;
    private int currentRow_;
    private int currentCol_;
  }
  #endregion

  #region functional methods

  #region apply

  /// <summary>
  /// Apply a unary function to all the elements of this matrix.
  /// </summary>
  /// <param name="function">Function to apply.</param>
  /// <returns>Result of applying the function.</returns>
  public FloatMatrix Apply(NMathFunctions.FloatUnaryFunction function)
  {
    // Returns a new matrix. This matrix is only read, through its indexer, so views and transposes
    // work as input and are left unchanged.
    FloatMatrix result = new FloatMatrix(rows_, cols_);
    for ( int i = 0; i < rows_; i++ )
      for ( int j = 0; j < cols_; j++ )
	      result[i, j] = function( this[i,j] );
    return result;
  }


  /// <summary>
  /// Apply a binary function to all elements of this matrix
  /// and the integer x, element by element.
  /// </summary>
  /// <param name="function">Function to apply.</param>
  /// <param name="x">Second parameter in function.</param>
  /// <returns>Result of applying the function.</returns>
  public FloatMatrix Apply(NMathFunctions.FloatIntFunction function, int x)
  {
    // x is passed unchanged to every call.
    FloatMatrix result = new FloatMatrix(rows_, cols_);
    for ( int i = 0; i < rows_; i++ )
      for ( int j = 0; j < cols_; j++ )
	      result[i, j] = function(this[i,j], x);
    return result;
    
  }

  /// <summary>
  /// Apply a binary function to all elements of this matrix
  /// and the scalar x, element by element.
  /// </summary>
  /// <param name="function">Function to apply.</param>
  /// <param name="x">Second parameter in function.</param>
  /// <returns>Result of applying the function.</returns>
  public FloatMatrix Apply(NMathFunctions.FloatBinaryFunction function, float x)
  {
    FloatMatrix result = new FloatMatrix(rows_, cols_);
    for ( int i = 0; i < rows_; i++ )
      for ( int j = 0; j < cols_; j++ )
	      result[i, j] = function(this[i,j], x);
    return result;
  }

  /// <summary>
  /// Apply a binary function to all elements of this matrix
  /// and the specified matrix, element by element.
  /// </summary>
  /// <param name="function">Function to apply.</param>
  /// <param name="B">Second argument in function.</param>
  /// <returns>Result of applying the function.</returns>
  public FloatMatrix Apply(NMathFunctions.FloatBinaryFunction function, FloatMatrix B)
  {
    // Shapes must match exactly. B is read at the same (i, j) through its own indexer, so its
    // layout may differ from this matrix's.
    if(!CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException(
        "Applying binary function",
        rows_, cols_, B.rows_, B.cols_);

    FloatMatrix result = new FloatMatrix(rows_, cols_);
    for ( int i = 0; i < rows_; i++ )
      for ( int j = 0; j < cols_; j++ )
	      result[i, j] = function(this[i,j], B[i, j]);
    return result;
  }
  #endregion

  #region Apply Vector

  /// <summary>
  /// Returns vector of the result of the specified function applied to
  /// each column of this matrix, in which this function's only
  /// parameter in the vector formed from the column.
  /// </summary>
  public FloatVector ApplyColumns(NMathFunctions.FloatVectorFloatFunction function)
  {
    // Each column is passed as a live view from Col(j), so a function that writes to its argument
    // changes this matrix.
    FloatVector result = new FloatVector(cols_);
    for(int j = 0; j < cols_; j++)
      result[j] = function(Col(j));
    return result;
  }
  #endregion

  #region Transform
  /// <summary>
  /// Transforms each element in place by the given function.
  /// </summary>
  public FloatMatrix Transform(NMathFunctions.FloatFunction function)
  {
    // The function takes no input: each element gets the result of a fresh call, in row-major
    // order, so a counting function numbers the elements row by row. This matrix itself is
    // returned, not a copy, so calls can be chained.
    for(int i=0; i<rows_; i++)
      for(int j=0; j<cols_; j++)
        this[i, j] = function();
    return this;
  }

  /// <summary>
  /// Transforms each element in place by the given function.
  /// </summary>
  public FloatMatrix Transform(NMathFunctions.FloatUnaryFunction function)
  {
    for(int i=0; i<rows_; i++)
      for(int j=0; j<cols_; j++)
      {
        // The element is read before it is overwritten, so the function always sees the old value.
        float x = this[i, j];
        this[i, j] = function(x);
      }

    return this;
  }

  /// <summary>
  /// Transforms each element in place by the given function and constant.
  /// </summary>
  public FloatMatrix Transform(NMathFunctions.FloatIntFunction function, int x)
  {
    // Same in-place pattern, with the integer passed unchanged to every call.
    for(int i=0; i<rows_; i++)
      for(int j=0; j<cols_; j++)
      {
        float px = this[i, j];
        this[i, j] = function(px, x);
      }

    return this;
  }

  /// <summary>
  /// Transforms each element in place by the given function and constant.
  /// </summary>
  public FloatMatrix Transform(NMathFunctions.FloatBinaryFunction function, float x)
  {
    for(int i=0; i<rows_; i++)
      for(int j=0; j<cols_; j++)
      {
        float px = this[i, j];
        this[i, j] = function(px, x);
      }

    return this;
  }

  /// <summary>
  /// Transforms each element in place by the given function and the
  /// corresponding element in the specified matrix.
  /// </summary>
  public FloatMatrix Transform(NMathFunctions.FloatBinaryFunction function, FloatMatrix B)
  {
    // B may be this same matrix; each pair is read before the write, which gives function(x, x)
    // everywhere. If B shares storage under a different layout, such as this matrix's transpose,
    // earlier writes can change values that are read later.
    if(!CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException(
        "Apply binary function",
        rows_, cols_, B.rows_, B.cols_);

    for(int i=0; i<rows_; i++)
      for(int j=0; j<cols_; j++)
      {
        float x = this[i, j];
        this[i, j] = function(x, B[i, j]);
      }

    return this;
  }
  #endregion 
  #endregion functional methods

  #region matrix cloning methods and cloning members

  /// <summary>
  /// Returns the deep copy of this matrix. 
  /// </summary>
  public object Clone()
  {
    // The copy gets its own block laid out with the new matrix's strides, so a view, slice or
    // transpose clones into compact storage that shares nothing with the source.
    FloatMatrix retval = new FloatMatrix(rows_, cols_);
    DotNetBlas.Copy(rows_, cols_, dataBlock_, rowStride_, colStride_,
      retval.dataBlock_, retval.rowStride_, retval.colStride_);
    return retval;
  }

  /// <summary>
  /// Deepens the copy of this matrix.
  /// </summary>
  public void DeepenThisCopy()
  {
    // Copies the logical elements into a new compact column-major block, then moves this matrix
    // onto it. Vectors, views and shallow copies made before the call keep the old block and stop
    // seeing this matrix's changes.
    FloatDataBlock block = new FloatDataBlock(rows_ * cols_);
    DotNetBlas.Copy(rows_, cols_, dataBlock_, rowStride_, colStride_, block,
      1, rows_);
    // The block and both strides are replaced only after the copy has read through the old layout.
    dataBlock_ = block;
    rowStride_ = 1;
    colStride_ = rows_;
  }

  /// <summary>
  /// Returns the shallow copy of this matrix.
  /// </summary>
  public FloatMatrix ShallowCopy()
  {
    // The new object shares the block and the strides, so element writes through either one show
    // in both. Only a later Resize or DeepenThisCopy on one of them ends the sharing, and only for
    // that one.
    FloatMatrix retval = new FloatMatrix();
    retval.rows_ = rows_;
    retval.cols_ = cols_;
    retval.rowStride_ = rowStride_;
    retval.colStride_ = colStride_;
    retval.dataBlock_ = dataBlock_;
    return retval;
  }
  #endregion

  #region view and slice methods

  /// <summary>
  /// Returns a vector representing the jth column of this matrix. Modifying
  /// the elements of the returned vector will modify the elements of this
  /// matrix.
  /// <b>Warning.</b> The returned vector shares its data with this matrix.
  /// If this matrix is resized through a call to Resize(), the returned
  /// vector keeps referring to the original data.
  /// </summary>
  public FloatVector Col(int j)
  {
    // The view starts j*colStride_ into the block and steps by rowStride_ for Rows elements; in a
    // compact 3x2 matrix, Col(1) covers block indices 3, 4 and 5.
    if (j < 0 || j >= cols_)
      throw new IndexOutOfRangeException("Invalid column: " + j);
    FloatDataBlock block = new FloatDataBlock(dataBlock_, j * colStride_);
    return new FloatVector(block, rows_, rowStride_);
  }	

  /// <summary>
  /// Returns a vector representing the ith row of this matrix. Modifying
  /// the elements of the returned vector will modify the elements of this
  /// matrix.
  /// <b>Warning.</b> The returned vector shares its data with this matrix.
  /// If this matrix is resized through a call to Resize(), the returned
  /// vector keeps referring to the original data.
  /// </summary>	
  public FloatVector Row(int i)
  {
    // The view starts i*rowStride_ into the block and steps by colStride_ for Cols elements; in a
    // compact 3x2 matrix, Row(2) covers block indices 2 and 5, so row views of a compact matrix
    // are strided, not contiguous.
    if (i < 0 || i >= rows_)
      throw new IndexOutOfRangeException("Invalid row: " + i);
    FloatDataBlock block = new FloatDataBlock(dataBlock_, i * rowStride_);
    return new FloatVector(block, cols_, colStride_);
  }

  /// <summary>
  /// Returns a vector representing a slice of this matrix with the
  /// specified row and column strides. First element of the slice is
  /// (i, j). Modifying elements of the returned vector will modify
  /// elements in this matrix. The elements of the slice are:
  /// (i + k*rowStride, j + k*colStride) where k = 0, 1, ..., n-1
  /// <b>Warning.</b> The returned vector shares its data with this matrix.
  /// If this matrix is resized through a call to Resize(), the returned
  /// vector keeps referring to the original data.
  /// </summary>
  /// <remarks>
  /// Use the Slice operators instead.
  /// </remarks>
  public FloatVector Slice(int i, int j, int n, int rowStride, int colStride)
  {
    // No range test is made, so the caller must keep n and both strides inside the matrix. The
    // start is (i, j) mapped through this matrix's strides, and the step combines both slice
    // strides: in a compact 3x3 matrix, Slice(0, 0, 3, 1, 1) steps 1 + 3 = 4 and covers indices 0,
    // 4 and 8, the main diagonal.
    FloatDataBlock block = new FloatDataBlock(dataBlock_,
      i*rowStride_ + j*colStride_);
    return new FloatVector(block, n, rowStride_*rowStride + 
      colStride_*colStride);
  }	

  /// <summary>
  /// Returns the transpose of this view. Modifying the returned matrix will
  /// modify this original matrix.
  /// </summary>
  public FloatMatrix Transpose()
  {
    // No data is copied. Swapping dimensions and strides makes (j, i) of the result point to the
    // same block index as (i, j) here. A compact 2x3 matrix with strides (1, 2) gives a 3x2 result
    // with strides (2, 1), whose (2, 1) maps to 2*2 + 1 = 5, the original (1, 2).
    FloatMatrix retval = new FloatMatrix();
    retval.dataBlock_ = this.dataBlock_;
    retval.rows_ = this.cols_;
    retval.cols_ = this.rows_;
    retval.colStride_ = this.rowStride_;
    retval.rowStride_ = this.colStride_;
    return retval;
  }

  /// <summary>
  /// Returns a vector representing the kth diagonal of this matrix.
  /// Modifying the elements of the returned vector will modify the elements
  /// of this matrix. For the main diagonal (k = 0), this means that
  /// v(i) := m(i, i). For kth superdiagonal this means that
  /// v(i) := m(i, i+k). For the kth subdiagonal (k &lt; 0),
  /// v(i) := m(i-k, i). The returned vector has a length equal to the
  /// diagonal to which it refers, which may be shorter than the matrix's
  /// number of rows and/or columns.
  /// </summary>
  public FloatVector Diagonal(int k)
  {
    int len, row, col;

    // A superdiagonal starts at (0, k) and stops at the last row or the last column, whichever
    // comes first; in a 3x4 matrix, k = 1 gives min(3, 4 - 1) = 3 elements.
    if (k >= 0)
    {
      row = 0;
      col = k;
      len = rows_ < cols_ - k ? rows_ : cols_ - k;
    }
    else
    {
      // A subdiagonal starts at (-k, 0); in the same 3x4 matrix, k = -1 gives min(4, 3 - 1) = 2
      // elements, (1, 0) and (2, 1).
      row = -k;
      col = 0;
      len = cols_ < rows_ + k ? cols_ : rows_ + k;
    }

    // Unit slice strides move one row and one column per element, so the step in the block is
    // rowStride_ + colStride_.
    return this.Slice(row, col, len, 1, 1);
  }

  /// <summary>
  /// Returns a vector representing the main diagonal of this matrix.
  /// Same as Diagonal(0).
  /// </summary>
  /// <remarks>
  /// Modifying the elements of the returned vector will modify the elements
  /// of this matrix, such that v(i) := m(i, i).
  ///</remarks>
  public FloatVector Diagonal()
  {
    return Diagonal(0);
  }
  #endregion

  #region methods
  /// <summary>
  /// Returns the one norm of this matrix, which is the largest sum of the
  /// absolute values of the elements in a column.
  /// </summary>		
  public float OneNorm()
  { 
    // Starting at 0 makes a matrix with no columns return 0. Absolute sums are never negative, so
    // this start never beats a real column. A NaN sum fails the > test and is never picked.
    float norm = 0;
    for (int j = 0; j < cols_; j++)
    {
      // Col(j) is a view, so no column data is copied to sum it.
      float colSum = NMathFunctions.AbsSum(Col(j));
      norm = colSum > norm ? colSum : norm;
    }
    return norm;
  }	
  
  /// <summary>
  /// Returns the infinity norm of this matrix, which is the largest sum of
  /// the absolute values of the elements in a row.
  /// </summary>
  public float InfinityNorm()
  {
    // Same scheme as OneNorm, taken over row views; a matrix with no rows returns 0.
    float norm = 0;
    for (int i = 0; i < rows_; i++)
    {
      float rowSum = NMathFunctions.AbsSum(Row(i));
      norm = rowSum > norm ? rowSum : norm;
    }
    return norm;
  }	

  /// <summary>
  /// Resizes the matrix to have the specified number of rows and columns.
  /// Values in the region shared by the old and new sizes are preserved.
  /// Vectors and views created before the resize keep referring to the
  /// old data.
  /// </summary>
  public void Resize(int rows, int cols)
  {
    // A new block of rows*cols entries is allocated every time, even when the size does not
    // change, so this matrix always leaves earlier views and shallow copies behind.
    FloatDataBlock block = new FloatDataBlock(rows * cols);
    // Only the top-left overlap is copied. Resizing 3x3 to 2x4 keeps the 2x3 corner, and the new
    // fourth column holds whatever the fresh block starts with.
    int minR = rows < rows_ ? rows : rows_;
    int minC = cols < cols_ ? cols : cols_;
    // When either overlap dimension is zero there is nothing to copy, so the copy call is skipped.
    if (minC > 0 && minR > 0)
      DotNetBlas.Copy(minR, minC, dataBlock_, rowStride_, colStride_,
        block, 1, rows);
    dataBlock_ = block;
    rows_ = rows;
    cols_ = cols;
    // The new layout is compact column-major whatever the old strides were.
    colStride_ = rows_;
    rowStride_ = 1;
  }
  #endregion

  #region slicing
  /// <summary>
  /// Set a matrix slice.
  /// </summary>
  public void Set(Slice rowSlice, Slice colSlice, float x)
  {
    // Begin and Length turn the slice into a concrete start and count for the current number of
    // rows; the column slice is resolved the same way against cols_.
    int rowIndex = rowSlice.Begin(rows_);
    int rowLen = rowSlice.Length(rows_);
    int rowStride = rowSlice.Stride;

    int colIndex = colSlice.Begin(cols_);
    int colLen = colSlice.Length(cols_);
    int colStride = colSlice.Stride;

    // The whole region is checked before any write, so a failed check leaves the matrix unchanged.
    CheckSlice(rowIndex, rowLen, rowStride, colIndex, colLen, colStride );
    
    // The column index moves forward by colStride and is wound back by colLen*colStride after each
    // row. With rows starting at 0, stride 2, length 2, and columns starting at 1, stride 1,
    // length 2, the writes land on (0,1), (0,2), (2,1) and (2,2).
    for (int row = 0; row < rowLen; row++)
    {
      for (int col = 0; col < colLen; col++)
      {
        this[rowIndex, colIndex] = x;
        colIndex += colStride;
      }
      rowIndex += rowStride;
      colIndex -= colLen*colStride;
    }
  }

  /// <summary>
  /// Set a matrix row slice.
  /// </summary>
  public void Set(Slice rowSlice, int col, float x)
  {
    int rowIndex = rowSlice.Begin(rows_);
    int rowLen = rowSlice.Length(rows_);
    int rowStride = rowSlice.Stride;

    CheckRowSlice(rowIndex, rowLen, rowStride, col);

    // Moves down the fixed column, writing x at every rowStride-th row from the slice start.
    for (int row = 0; row < rowLen; row ++)
    {
      this[rowIndex, col] = x;
      rowIndex += rowStride;
    }
  }

  /// <summary>
  /// Set a matrix column slice.
  /// </summary>
  public void Set(int row, Slice colSlice, float x)
  {
    int colIndex = colSlice.Begin(cols_);
    int colLen = colSlice.Length(cols_);
    int colStride = colSlice.Stride;

    CheckColSlice(row, colIndex, colLen, colStride);

    // Moves along the fixed row, writing x at every colStride-th column from the slice start.
    for (int col = 0; col < colLen; col ++)
    {
      this[row, colIndex] = x;
      colIndex += colStride;
    }
  }
  #endregion slicing

  #region indexers
    
  /// <summary>
  /// Array indexer for this matrix.
  /// </summary>
  /// <remarks>
  /// To iterate efficiently use foreach using the IEnumerable interface.
  /// By default foreach loops through the matrix in row order from the upper
  /// to the lower corner.
  /// </remarks>
  public float this[int row, int col] 
  { 
    get
    {
      // All four bounds are tested before the flat index is formed from the strides, so the same
      // code serves compact matrices, slices and transposes.
      if (row >= rows_ || col >= cols_ || row < 0 || col < 0)
      {
        string s = String.Format("({0},{1}) is out of bounds.", row, col);
        throw new IndexOutOfRangeException(s);
      }
      return dataBlock_[row * rowStride_ + col * colStride_];
    }
    set
    {
      if (row >= rows_ || col >= cols_ || row < 0 || col < 0)
      {
        string s = String.Format("({0},{1}) is out of bounds.", row, col);
        throw new IndexOutOfRangeException(s);
      }
      // Writes go to the same stride-mapped position the getter reads.
      dataBlock_[row * rowStride_ + col * colStride_] = value;
    }
  }

  /// <summary>
  /// Returns a vector representing a row slice of this matrix.
  /// </summary>
  public FloatVector this[Slice rowSlice, int col]
  { 
    get
    {
      // Returns a view into this block that starts at (rowStart, col) and steps
      // rowStride*rowStride_, so writes through the vector change this matrix.
      int rowStart = rowSlice.Begin(rows_);
      int rowLen = rowSlice.Length(rows_);
      int rowStride = rowSlice.Stride;

      CheckRowSlice(rowStart, rowLen, rowStride, col);
      
      FloatDataBlock block = new FloatDataBlock(dataBlock_,
        colStride_ * col + rowStart * rowStride_);
      return new FloatVector(block, rowLen, rowStride * rowStride_);
    }
    set
    {
      // Copies value[0] through value[rowLen - 1] one at a time into the sliced positions. value
      // is read by position, so its own stride does not matter.
      int rowIndex = rowSlice.Begin(rows_);
      int rowLen = rowSlice.Length(rows_);
      int rowStride = rowSlice.Stride;

      CheckRowSlice(rowIndex, rowLen, rowStride, col);

      for (int row = 0; row < rowLen; row++)
      {
        this[rowIndex, col] = value[row];
        rowIndex += rowStride;
      }
    }
  }

  /// <summary>
  /// Sets a slice of this matrix.
  /// </summary>
  public FloatMatrix this[Slice rowSlice, Slice colSlice]
  { 
    set
    {
      // value[row, col] goes to the row-th selected row and the col-th selected column. value must
      // be at least rowLen by colLen, or its indexer throws partway through, after the earlier
      // elements have already been written.
      int rowIndex = rowSlice.Begin(rows_);
      int rowLen = rowSlice.Length(rows_);
      int rowStride = rowSlice.Stride;

      int colIndex = colSlice.Begin(cols_);
      int colLen = colSlice.Length(cols_);
      int colStride = colSlice.Stride;

      CheckSlice(rowIndex, rowLen, rowStride, colIndex, colLen, colStride);

      for (int row = 0; row < rowLen; row++)
      {
        for (int col = 0; col < colLen; col++)
        {
          this[rowIndex, colIndex] = value[row, col];
          colIndex += colStride;
        }
        rowIndex += rowStride;
        colIndex -= colLen * colStride;
      }
    }
  }

  /// <summary>
  /// Returns a vector representing a column slice of this matrix.
  /// </summary>
  public FloatVector this[int row, Slice colSlice]
  { 
    get
    {
      // Returns a view starting at (row, colStart) with step colStride*colStride_; in a compact
      // 3x4 matrix, a column slice with stride 2 steps 2*3 = 6 block entries.
      int colIndex = colSlice.Begin(cols_);
      int colLen = colSlice.Length(cols_);
      int colStride = colSlice.Stride;

      CheckColSlice(row, colIndex, colLen, colStride);

      FloatDataBlock block = new FloatDataBlock(dataBlock_, 
        rowStride_*row + colIndex*colStride_);
      return new FloatVector(block, colLen, colStride*colStride_);
    }
    set
    {
      // Copies value[0] through value[colLen - 1] into the selected columns of the fixed row.
      int colIndex = colSlice.Begin(cols_);
      int colLen = colSlice.Length(cols_);
      int colStride = colSlice.Stride;

      CheckColSlice(row, colIndex, colLen, colStride);

      for(int col = 0; col < colLen; col++)
      {
        this[row, colIndex] = value[col];
        colIndex += colStride;
      }
    }
  }
  #endregion indexers

  #region  ISerializable Members

  public void GetObjectData(SerializationInfo si, StreamingContext ctx)
  {
    // Only the logical values go into a fresh rows_ x cols_ array, read through the indexer, so
    // strides, offsets and sharing with other views are not part of the serialized form.
    float[,] dataArray = new float[rows_ , cols_];
    int i, j;
    for(i = 0; i < rows_; i++)
      for(j = 0; j < cols_; j++)
        dataArray[i, j] = this[i, j];
    // The value is stored under DataName with its runtime type, float[,].
    si.AddValue(DataName, dataArray, dataArray.GetType());
  }
  #endregion // ISerializable Members

  #region private parsers
  /// <summary>
  /// NumberStyles.None is only a filler here; the false flag marks that the caller supplied no
  /// styles.
  /// </summary>
  private void InternalParse(TextReader reader)
  { InternalParse(reader, NumberStyles.None, false); }

  private void InternalParse(TextReader reader, NumberStyles styles)
  { InternalParse(reader, styles, true); }

  private void InternalParse(TextReader reader, NumberStyles styles, bool style)
  {
    StringBuilder sb = new StringBuilder();
    // Skips leading whitespace, then buffers characters up to the first ']' or the end of input.
    // The ']' is read but not buffered, so the reader is left just past this matrix and another
    // one can be parsed from the same stream.
    int c = reader.Read();
    while(c > -1 && Char.IsWhiteSpace((char)c)) c = reader.Read();
    while(c > -1 && c != ']')
    {
      sb.Append((char)c);
      c = reader.Read();
    }
    // The buffered text, without its closing bracket, goes to the string parser with the same
    // styles and flag.
    InternalParse(sb.ToString(), styles, style);
  }

  private void InternalParse(string s)
  { InternalParse(s, NumberStyles.None, false); }

  private void InternalParse(String s, NumberStyles styles)
  { InternalParse(s, styles, true); }

  /// <summary>
  /// Reads the "rows x cols" header with ParseRowAndCol, then the elements in row-major order,
  /// separated by white space or ';'. Brackets are skipped.
  /// </summary>
  private void InternalParse(String s, NumberStyles styles, bool style)
  {
    int index = ParseRowAndCol(s);
    string[] tokens = s.Substring(index).Split(new char[] { ' ', '\t', '\r', '\n', ';', '[', ']' },
      StringSplitOptions.RemoveEmptyEntries);
    dataBlock_ = new FloatDataBlock(rows_ * cols_);
    rowStride_ = 1;
    colStride_ = rows_;
    for (int k = 0; k < tokens.Length; k++)
      this[k / cols_, k % cols_] = style ? float.Parse(tokens[k], styles) : float.Parse(tokens[k]);
  }
  #endregion
   
  #region private helpers
  /// <summary>
  /// Writes the header, then every element in logical row-major order, each followed by a space,
  /// with one extra space after every row but the last. A 2x2 matrix with rows 1 2 and 3 4 prints
  /// as "2x2 [ 1 2  3 4 ]". Values are read straight from the block through the strides.
  /// </summary>
  private String FormatMatrix(bool useFormatString, string formatString)
  {
    StringBuilder sb = new StringBuilder();
    sb.Append(rows_ + "x" + cols_ + " [ ");
    float value;
    for (int i = 0; i < rows_; i++)
      for (int j = 0; j < cols_; j++)
      {
        value = dataBlock_[i * rowStride_ + j * colStride_];
        // Both branches format with the current culture, so the decimal separator can differ from
        // machine to machine.
        if(useFormatString)
          sb.Append(value.ToString(formatString));
        else
          sb.Append(value.ToString());
        sb.Append(' ');
        if (j == cols_ - 1 && i < rows_ - 1)
          sb.Append(' ');
      }
    sb.Append(']');
    return sb.ToString();
  }

  /// <summary>
  /// True only when both dimensions match exactly. The arithmetic methods call it on the first
  /// operand with each other operand's dimensions.
  /// </summary>
  internal bool CheckSize(int rows, int cols)
  { return (rows == rows_ && cols == cols_); }

  private void CheckRowSlice(int rowStart, int rowLen, int rowStride, int col)
  {
    // rowEnd is the last row the slice touches; start 1, stride 2 and length 3 give 1 + 2*2 = 5,
    // which must lie below rows_.
    int rowEnd = rowStart + rowStride * (rowLen - 1);
    if (rowStart >= rows_ || rowEnd >= rows_ || col >= cols_ || col < 0)
    {
      string s = String.Format("(Slice({0},{1},{2}),{3}) is out of bounds.",
        rowStart, rowLen, rowStride, col);
      throw new IndexOutOfRangeException(s);
    }
  }

  private void CheckColSlice(int row, int colStart, int colLen, int colStride)
  {
    // colEnd is the last column the slice touches, worked out the same way as rowEnd in
    // CheckRowSlice.
    int colEnd = colStart + colStride * (colLen - 1);
    if (colStart >= cols_ || colEnd >= cols_ || row >= rows_ || row < 0)
    {
      string s = String.Format("(Slice({0},{1},{2}),{3}) is out of bounds.",
        row, colStart, colLen, colStride);
      throw new IndexOutOfRangeException(s);
    }
  }

  private void CheckSlice(int rowStart, int rowLen, int rowStride,
                           int colStart, int colLen, int colStride )
  {
    // Both ends are computed as in the single-axis checks, and a single exception reports both
    // slices.
    int rowEnd = rowStart + rowStride * (rowLen - 1);
    int colEnd = colStart + colStride * (colLen - 1);
    if (colStart >= cols_ || rowStart >= rows_ ||
        rowEnd >= rows_ || colEnd >= cols_)
    {
      string s =
        String.Format("(Slice({0},{1},{2}), Slice({3},{4},{5})) is out of " +
        "bounds.", rowStart, rowLen, rowStride,
        colStart, colLen, colStride);
      throw new IndexOutOfRangeException(s);
    }    
  }

  /// <summary>
  /// Reads a leading row count into rows_ and a column count into cols_, and returns the index
  /// where reading stopped so parsing can go on from there. One non-digit, non-space character
  /// between the two numbers is skipped as a separator: for "2 x 3 [ 1 ..." rows_ becomes 2, the
  /// 'x' is skipped, cols_ becomes 3, and 5 is returned, the position of the space after the 3.
  /// </summary>
  private int ParseRowAndCol(string s)
  {
    int index = 0;
    while (index < s.Length && Char.IsWhiteSpace(s, index)) index++;
    // With no leading digit, neither dimension is set, and the index after any whitespace is
    // returned.
    if(index >= s.Length || !Char.IsDigit(s, index)) return index;
    int start = index;
    while(index < s.Length && Char.IsDigit(s, index)) index++;
    int count = index - start;
    rows_ = int.Parse(s.Substring(start, count));
    while (index < s.Length && Char.IsWhiteSpace(s, index)) index++;
    // A digit right after the row count and any whitespace means there is no separator, as in "2
    // 3", and nothing is skipped.
    if(index >= s.Length) return index;
    if(!Char.IsDigit(s, index)) index++;
    while (index < s.Length && Char.IsWhiteSpace(s, index)) index++;
    // If no column count follows, rows_ is already set and cols_ keeps its earlier value.
    if(index >= s.Length || !Char.IsDigit(s, index)) return index;
    start = index;
    while(index < s.Length && Char.IsDigit(s, index)) index++;
    count = index - start;
    cols_ = int.Parse(s.Substring(start, count));
    return index;
  }
  #endregion


  #region ToDataTable

  /// <summary>
  /// Returns a DataTable where the columns are of type float and are 
  /// named "column1", column2", etc.
  /// </summary>
  public DataTable ToDataTable()
  {
    return ToDataTable(new DataTable());
  }

  /// <summary>
  /// Returns a DataTable named <B>name</B> where the columns are of type 
  /// float and are named "column1", column2", etc.
  /// </summary>
  public DataTable ToDataTable(string name)
  {
    return ToDataTable(new DataTable(name));
  }
    
  /// <summary>
  /// Adds float columns named column1, column2 and so on, then one row per matrix row, refilling
  /// the same object array each time. Both public overloads pass a new, empty table, so these names
  /// never clash with existing columns.
  /// </summary>
  private DataTable ToDataTable(DataTable table)
  {
    for (int i = 0; i < cols_; i = i +1)
      table.Columns.Add("column"+(i+1), typeof(float));
    
    object[] values = new object[cols_];
    
    for (int i=0; i < rows_; i = i + 1)
    {
      // Values are read through the indexer, so a transposed or sliced matrix exports its logical
      // rows.
      for (int j = 0; j < cols_; j = j + 1) values[j] = this[i,j];
      table.Rows.Add(values);
    }
    return table;    
  }
  #endregion ToDataTable  

  #region ToArray

  /// <summary>
  /// Returns a two dimensional array of floats containing the values of
  /// this matrix.
  /// </summary>
  public float[,] ToArray() 
  {
    // Returns an independent copy indexed [row, col]; later changes to the matrix do not reach it.
    float[,] result = new float[rows_, cols_];
    for (int i = 0; i < rows_; i++)
      for (int j = 0; j < cols_; j++)
	      result[i, j] = this[i, j];
    return result;
  }
  #endregion ToArray

#region Parse Methods

  /// <summary>
  /// Converts the string representation of a matrix to its FloatMatrix
  /// equivalent.
  /// </summary>
  /// <param name="s">String representation of the FloatMatrix.</param>
  /// <seealso cref="ToString()"/>
  /// <seealso cref="ToString(String)"/>
  public static FloatMatrix Parse(string s)
  { return new FloatMatrix(s); }

  /// <summary>
  /// Converts the string representation of a matrix to its FloatMatrix
  /// equivalent. Uses the specified NumberStyles in parsing the matrix
  /// elements.
  /// </summary>
  /// <param name="s">String representation of the FloatMatrix.</param>
  /// <param name="styles">
  /// A bitwise combination of enumeration values that indicates the
  /// formatting allowed in the matrix data.
  /// </param>
  /// <seealso cref="ToString()"/>
  /// <seealso cref="ToString(String)"/>
  public static FloatMatrix Parse(String s, NumberStyles styles)
  { return new FloatMatrix(s, styles); }

  /// <summary>
  /// Converts the string representation of a matrix to its FloatMatrix
  /// equivalent. Parses the matrix from a TextReader, which makes it possible
  /// to instantiate a matrix from a stream.
  /// </summary>
  /// <param name="reader">
  /// Text reader over the string representation of the FloatMatrix.
  /// </param>
  /// <seealso cref="ToString()"/>
  /// <seealso cref="ToString(String)"/>
  public static FloatMatrix Parse(TextReader reader)
  { return new FloatMatrix(reader); } 

  /// <summary>
  /// Converts the string representation of a matrix to its FloatMatrix
  /// equivalent. Uses the specified NumberStyles in parsing the matrix
  /// elements. Parses the matrix from a TextReader,
  /// which makes it possible to instantiate a matrix from a stream.
  /// </summary>
  /// <param name="reader">
  /// Text reader over the string representation of the FloatMatrix.
  /// </param>
  /// <param name="styles">
  /// A bitwise combination of enumeration values that indicates the
  /// formatting allowed in the matrix data.
  /// </param>
  /// <seealso cref="ToString()"/>
  /// <seealso cref="ToString(String)"/>
  public static FloatMatrix Parse(TextReader reader, NumberStyles styles)
  { return new FloatMatrix(reader, styles); } 

  #endregion Parse Methods

  #region Index Operators

  /// <summary>
  /// Negation of a matrix.
  /// </summary>
  /// <remarks>Negates each element of the given matrix.</remarks>
  public static FloatMatrix Negate(FloatMatrix A)
  { return -A; }

  /// <summary>
  /// Increment a matrix.
  /// </summary>
  /// <remarks>Increments each element of this matrix.</remarks>
  public static FloatMatrix Increment(FloatMatrix A)
  { return A++; }

  /// <summary>
  /// Decrement a matrix.
  /// </summary>
  /// <remarks>Decrements each element of this matrix.</remarks>
  public static FloatMatrix Decrement(FloatMatrix A)
  { return A--; }

  /// <summary>
  /// Add two matrices.
  /// </summary>
  /// <remarks>Calculate A+B, and set the given matrix equal to the
  /// result.</remarks>
  public static void Add(FloatMatrix A, FloatMatrix B, FloatMatrix C)
  {
    // B and C must both have A's shape. C is supplied by the caller and receives the element-wise
    // sums.
    if(!A.CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException(
        "Adding matrices",
        A.rows_, A.cols_, B.rows_, B.cols_);
    
    if(!A.CheckSize(C.rows_, C.cols_))
      throw new MismatchedSizeException(
        "Adding matrices",
        A.rows_, A.cols_, C.rows_, C.cols_);

    // Each block travels with its strides, so any of the three operands can be a view or a
    // transpose.
    DotNetBlas.Add(
      A.rows_, A.cols_,
      A.dataBlock_, A.rowStride_, A.colStride_,
      B.dataBlock_, B.rowStride_, B.colStride_,
      C.dataBlock_, C.rowStride_, C.colStride_);
  }

  /// <summary>
  /// Adds two matrices A and B.
  /// </summary>
  /// <remarks>Equivalent to C#'s ADD operator
  /// (<code>C := A + B</code>).
  /// </remarks>
  public static FloatMatrix Add(FloatMatrix A, FloatMatrix B)
  { return A + B; }

  /// <summary>
  /// Add a scalar to a matrix.
  /// </summary>
  /// <remarks>
  /// Adds a scalar to each element of this matrix (<code>
  /// C := A + x</code>).
  /// </remarks>
  public static FloatMatrix Add(FloatMatrix A, float s)
  { return A + s; }
    
  /// <summary>
  /// Add a scalar to a matrix.
  /// </summary>
  /// <remarks>
  /// Adds the scalar to each element of A and stores the result in B
  /// (<code>B := A + s</code>).
  /// </remarks>
  public static void Add(FloatMatrix A, float s, FloatMatrix B)
  {
    // B is set to s everywhere through Set with full ranges, and then A is added into it, so B = A
    // + s; for A = [1 2] and s = 3, B becomes [3 3] and then [4 5].
    if(!A.CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException(
        "Adding matrices",
        A.rows_, A.cols_, B.rows_, B.cols_);
    // this is ok...so long as Add doesn't use an optimized algorithm like Mult
    B.Set(Range.All, Range.All, s);
    DotNetBlas.Add(
      A.rows_, A.cols_,
      A.dataBlock_, A.rowStride_, A.colStride_,
      B.dataBlock_, B.rowStride_, B.colStride_);
  }

  /// <summary>
  /// Add a scalar to a matrix.
  /// </summary>
  /// <remarks>
  /// Adds the scalar to each element of the matrix (<code>
  /// C := s + A</code>).
  /// </remarks>
  public static FloatMatrix Add(float s, FloatMatrix A)
  { return A + s; }

  /// <summary>
  /// Add a scalar to a matrix.
  /// </summary>
  /// <remarks>
  /// Calls Add(FloatMatrix, x, FloatMatrix).
  /// </remarks>
  public static void Add(float s, FloatMatrix A, FloatMatrix B)
  { Add(A, s, B); }

  /// <summary>
  /// Subtract a matrix from a matrix.
  /// </summary>
  /// <remarks>
  /// Subtracts B from A element-by-element (<code> C := A - B</code>).
  /// </remarks>
  public static FloatMatrix Subtract(FloatMatrix A, FloatMatrix B)
  { return A - B; }

  /// <summary>
  /// Subtract a matrix from a matrix.
  /// </summary>
  /// <remarks>
  /// Subtracts B from A element-by-element (<code> C := A - B</code>).
  /// </remarks>
  public static void Subtract(FloatMatrix A, FloatMatrix B, FloatMatrix C)
  {
    // As with Add, C is the caller's destination and all three shapes must match.
    if(!A.CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException(
        "Subtracting matrices",
        A.rows_, A.cols_, B.rows_, B.cols_);
    if(!A.CheckSize(C.rows_, C.cols_))
      throw new MismatchedSizeException(
        "Subtacting matrices",
        A.rows_, A.cols_, C.rows_, C.cols_);

    DotNetBlas.Subtract(
      A.rows_, A.cols_,
      A.dataBlock_, A.rowStride_, A.colStride_,
      B.dataBlock_, B.rowStride_, B.colStride_,
      C.dataBlock_, C.rowStride_, C.colStride_);
  }

  /// <summary>
  /// Subtract a scalar from a matrix.
  /// </summary>
  /// <remarks>
  /// Subtract a scalar from this matrix element-by-element
  /// (<code> C := A - x</code>).
  /// </remarks>
  public static FloatMatrix Subtract(FloatMatrix A, float s)
  { return A - s; }

  /// <summary>
  /// Subtract a scalar from a matrix.
  /// </summary>
  /// <remarks>
  /// Subtract a scalar from this matrix element-by-element
  /// (<code> B := A - s</code>).
  /// </remarks>
  public static void Subtract(FloatMatrix A, float s, FloatMatrix B)
  {
    // B is filled with -s and then A is added in, so B = A - s; for A = [5 7] and s = 2, B becomes
    // [-2 -2] and then [3 5].
    if(!A.CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException(
        "Subtracting matrices",
        A.rows_, A.cols_, B.rows_, B.cols_);
    // this is ok...so long as Add doesn't use an optimized algorithm like Mult
    B.Set(Range.All, Range.All, -s);
    DotNetBlas.Add(
      A.rows_, A.cols_,
      A.dataBlock_, A.rowStride_, A.colStride_,
      B.dataBlock_, B.rowStride_, B.colStride_);
  }

  /// <summary>
  /// Subtract a matrix from a scalar.
  /// </summary>
  /// <remarks>
  /// Subtract each element of the given matrix from the scalar
  /// (<code> C := s - A</code>).
  /// </remarks>
  public static FloatMatrix Subtract(float s, FloatMatrix A)
  { return s - A; }

  /// <summary>
  /// Subtract a matrix from a scalar.
  /// </summary>
  /// <remarks>
  /// Subtract each element of the given matrix from the scalar
  /// (<code> B := s - A</code>).
  /// </remarks>
  public static void Subtract(float s, FloatMatrix A, FloatMatrix B)
  {
    // B is first set to s everywhere and then A is subtracted from it, giving B = s - A; for s =
    // 10 and A = [1 4], B ends as [9 6].
    if(!A.CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException(
        "Subtracting matrices",
        A.rows_, A.cols_, B.rows_, B.cols_);
    B.Set(Range.All, Range.All, s);
    DotNetBlas.Subtract(
      B.rows_, B.cols_,
      B.dataBlock_, B.rowStride_, B.colStride_,
      A.dataBlock_, A.rowStride_, A.colStride_);
  }
	
  /// <summary>
  /// Multiply a matrix by a matrix.
  /// </summary>
  /// <remarks>
  /// Multiplies each element with the corresponding element in the given matrix
  /// (<code> C := A * B</code>).
  /// </remarks>
  public static FloatMatrix Multiply(FloatMatrix A, FloatMatrix B)
  { return A * B; }

  /// <summary>
  ///  Multiply two matrices element-by-element.
  /// </summary>
  /// <remarks>
  /// Multiplies each element with the corresponding element in the given matrix
  /// (<code> C := A * B</code>).
  /// </remarks>
  public static void Multiply(FloatMatrix A, FloatMatrix B, FloatMatrix C)
  {
    // This is the element-wise product, not the matrix product: C(i, j) = A(i, j) * B(i, j), so
    // the operands need identical shapes rather than matching inner dimensions.
    if(!A.CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException(
        "Mulitplying matrices",
        A.rows_, A.cols_, B.rows_, B.cols_);
    if(!A.CheckSize(C.rows_, C.cols_))
      throw new MismatchedSizeException(
        "Multiplying matrices",
        A.rows_, A.cols_, C.rows_, C.cols_);

    DotNetBlas.Multiply(
      A.rows_, A.cols_,
      A.dataBlock_, A.rowStride_, A.colStride_,
      B.dataBlock_, B.rowStride_, B.colStride_,
      C.dataBlock_, C.rowStride_, C.colStride_);
  }

  /// <summary>
  /// Multiply a matrix by a scalar.
  /// </summary>
  /// <remarks>
  /// Multiply each element of this matrix by the scalar
  /// (<code> C := A * s</code>).
  /// </remarks>
  public static FloatMatrix Multiply(FloatMatrix A, float s)
  { return s * A; }

  /// <summary>
  /// Multiply a matrix by a scalar.
  /// </summary>
  /// <remarks>
  /// Multiply each element of this matrix by the scalar
  /// (<code> B := A * s</code>).
  /// </remarks>
  public static void Multiply(FloatMatrix A, float s, FloatMatrix B)
  { Multiply(s, A, B); }

  /// <summary>
  /// Multiply a matrix by a scalar.
  /// </summary>
  /// <remarks>
  /// Multiply the given matrix by the scalar
  /// (<code> C := s * A</code>).
  /// </remarks>
  public static FloatMatrix Multiply(float s, FloatMatrix A)
  { return s * A; }

  /// <summary>
  /// Multiply a matrix by a scalar.
  /// </summary>
  /// <remarks>
  /// Multiply the given matrix by the scalar
  /// (<code> B := A * s</code>).
  /// </remarks>
  public static void Multiply(float s, FloatMatrix A, FloatMatrix B)
  {
    // Only B's shape is checked; the scaled values of A are written into B, and A is only read.
    if(!A.CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException(
        "Multiplying matrices",
        A.rows_, A.cols_, B.rows_, B.cols_);
    DotNetBlas.Scale(
      A.rows_, A.cols_, s,
      A.dataBlock_, A.rowStride_, A.colStride_,
      B.dataBlock_, B.rowStride_, B.colStride_);
  }

  /// <summary>
  /// Divide a matrix by a matrix.
  /// </summary>
  /// <remarks>
  /// Divide each element by the corresponding element in the given matrix
  /// (<code> C := A / B</code>).
  /// </remarks>
  public static FloatMatrix Divide(FloatMatrix A, FloatMatrix B)
  { return A / B; }

  /// <summary>
  /// Divide a matrix by a matrix.
  /// </summary>
  /// <remarks>
  /// Divide each element by the corresponding element in the given matrix
  /// (<code> C := A / B</code>).
  /// </remarks>
  public static void Divide(FloatMatrix A, FloatMatrix B, FloatMatrix C)
  {
    // Element-wise quotient C(i, j) = A(i, j) / B(i, j), with the same three-way shape rule as
    // Add.
    if(!A.CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException(
        "Dividing matrices",
        A.rows_, A.cols_, B.rows_, B.cols_);
    if(!A.CheckSize(C.rows_, C.cols_))
      throw new MismatchedSizeException(
        "Dividing matrices",
        A.rows_, A.cols_, C.rows_, C.cols_);
    DotNetBlas.Divide(
      A.rows_, A.cols_,
      A.dataBlock_, A.rowStride_, A.colStride_,
      B.dataBlock_, B.rowStride_, B.colStride_,
      C.dataBlock_, C.rowStride_, C.colStride_);
  }

  /// <summary>
  /// Divide a matrix by a scalar.
  /// </summary>
  /// <remarks>
  /// Divide each element of the matrix by the scalar
  /// (<code> C := A / s</code>).
  /// </remarks>
  public static FloatMatrix Divide(FloatMatrix A, float s)
  { return A / s; }

  /// <summary>
  /// Divide a matrix by a scalar.
  /// </summary>
  /// <remarks>
  /// Divide each element of the given matrix by the scalar
  /// (<code> B := A / s</code>).
  /// </remarks>
  public static void Divide(FloatMatrix A, float s, FloatMatrix B)
  {
    // Divides by multiplying with the reciprocal, which can differ from direct division in the
    // last bit; s = 0 makes rs infinite.
    float rs = 1.0F / s;
    Multiply(A, rs, B);
  }

  /// <summary>
  /// Divide a scalar by a matrix.
  /// </summary>
  /// <remarks>
  /// Divide the scalar by each element of the given matrix
  /// (<code> C := s / A</code>).
  /// </remarks>
  public static FloatMatrix Divide(float s, FloatMatrix A)
  { return s / A; }

  /// <summary>
  /// Divide a scalar by a matrix.
  /// </summary>
  /// <remarks>
  /// Divide the scalar by each element of the given matrix
  /// (<code> B := s / A</code>).
  /// </remarks>
  public static void Divide(float s, FloatMatrix A, FloatMatrix B)
  {
    if(!A.CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException(
        "Dividing matrices",
        A.rows_, A.cols_, B.rows_, B.cols_);
    // B is set to s everywhere and then divided element by element by A, so B = s / A; for s = 6
    // and A = [2 3], B ends as [3 2].
    B.Set(Range.All, Range.All, s);
    DotNetBlas.Divide(
      A.rows_, A.cols_,
      B.dataBlock_, B.rowStride_, B.colStride_,
      A.dataBlock_, A.rowStride_, A.colStride_);
  }
  #endregion index operators


  #region overloaded operators
  /// <summary>
  /// Tests if two matrices are equal.
  /// </summary>
  public static bool operator ==(FloatMatrix A, FloatMatrix B)
  {
    // The casts to object compare references without calling this operator again, which would
    // recurse. Two nulls are equal, a null and a matrix are not, and otherwise Equals compares
    // shape and values.
    if( (object) A == null )
      return (object) B == null;

    return A.Equals(B);
  }

  /// <summary>
  /// Tests if two matrices are not equal.
  /// </summary>
  public static bool operator !=(FloatMatrix A, FloatMatrix B)
  { return !(A == B); }
		
  /// <summary>
  /// Unary plus overload.
  /// </summary>
  public static FloatMatrix operator +(FloatMatrix A)
  { return A; }

  /// <summary>
  /// Unary minus overload.
  /// </summary>
  public static FloatMatrix operator -(FloatMatrix A)
  {
    // Builds a new compact matrix and leaves A unchanged, unlike ++ and --.
    FloatMatrix B = new FloatMatrix(A.rows_, A.cols_);
    for(int i = 0; i < B.rows_; i++)
      for(int j = 0; j < B.cols_; j++)
        B[i, j] = -A[i, j];
    return B;
  }

  /// <summary>
  /// Pre-increment.
  /// </summary>
  public static FloatMatrix operator ++(FloatMatrix A)
  {
    // Adds one to every element of A in place and returns A itself. C# uses this one operator for
    // both prefix and postfix forms, and because the same object comes back already changed,
    // Increment's A++ also returns the incremented matrix.
    DotNetBlas.Increment(A.rows_, A.cols_, A.dataBlock_, A.rowStride_,
      A.colStride_);
    return A;
  }

  /// <summary>
  /// Pre-decrement.
  /// </summary>
  public static FloatMatrix operator --(FloatMatrix A)
  {
    // Same in-place behaviour as ++, subtracting one from every element.
    DotNetBlas.Decrement(A.rows_, A.cols_, A.dataBlock_, A.rowStride_,
      A.colStride_);
    return A;
  }

  /// <summary>
  /// Addition.
  /// </summary>
  /// <remarks>Calculate <code>A + B</code>, adding the matrices element-by-
  /// element.</remarks>
  public static FloatMatrix operator +(FloatMatrix A, FloatMatrix B)
  {
    // Shapes must match exactly; the sum goes into a new compact matrix, and neither operand is
    // changed.
    if(!A.CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException(
        "Adding matrices",
        A.rows_, A.cols_, B.rows_, B.cols_);
    FloatMatrix C = new FloatMatrix(A.rows_, A.cols_);
    DotNetBlas.Add(
      A.rows_, A.cols_,
      A.dataBlock_, A.rowStride_, A.colStride_,
      B.dataBlock_, B.rowStride_, B.colStride_,
      C.dataBlock_, C.rowStride_, C.colStride_);
    return C;
  }

  /// <summary>
  /// Add a scalar to a matrix element-by-element.
  /// </summary>
  /// <remarks>
  /// Calculate <code>C := A + x</code>.
  /// </remarks>
  public static FloatMatrix operator +(FloatMatrix A, float s)
  {
    // C starts as s everywhere and A is added into it; C is built from A's own dimensions, so no
    // shape check is needed. For A = [1 2] and s = 3, C becomes [4 5].
    FloatMatrix C = new FloatMatrix(A.rows_, A.cols_, s);
    DotNetBlas.Add(
      A.rows_, A.cols_,
      A.dataBlock_, A.rowStride_, A.colStride_,
      C.dataBlock_, C.rowStride_, C.colStride_);
    return C;
  }

  /// <summary>
  /// Add a scalar to a matrix element-by-element.
  /// </summary>
  /// <remarks>
  /// Calculate <code>C := x + A</code>.
  /// 
  /// </remarks>
  public static FloatMatrix operator +(float s, FloatMatrix A)
  { return A + s; }

  /// <summary>
  /// Subtract a matrix from a matrix.
  /// </summary>
  /// <remarks>
  /// Calculate <code>C := A - B</code>.
  /// </remarks>
  public static FloatMatrix operator -(FloatMatrix A, FloatMatrix B)
  {
    if(!A.CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException(
        "Subtracting matrices",
        A.rows_, A.cols_, B.rows_, B.cols_);
    FloatMatrix C = new FloatMatrix(A.rows_, A.cols_);
    DotNetBlas.Subtract(
      A.rows_, A.cols_,
      A.dataBlock_, A.rowStride_, A.colStride_,
      B.dataBlock_, B.rowStride_, B.colStride_,
      C.dataBlock_, C.rowStride_, C.colStride_);
    return C;
  }

  /// <summary>
  /// Subtract a scalar from a matrix.
  /// </summary>
  /// <remarks>
  /// Calculate <code>C := A - s</code>.
  /// </remarks>
  public static FloatMatrix operator -(FloatMatrix A, float s)
  {
    // Starting C at -s and adding A gives A - s with the same accumulate step as scalar addition.
    FloatMatrix C = new FloatMatrix(A.rows_, A.cols_, -s);
    DotNetBlas.Add(
      A.rows_, A.cols_,
      A.dataBlock_, A.rowStride_, A.colStride_,
      C.dataBlock_, C.rowStride_, C.colStride_);
    return C;
  }

  /// <summary>
  /// Subtract a matrix from a scalar.
  /// </summary>
  /// <remarks>
  /// Calculate <code>B := s - A</code>.
  /// </remarks>
  public static FloatMatrix operator -(float s, FloatMatrix A)
  {
    // B starts as s and A is subtracted from it, so only the new matrix is written and A is only
    // read.
    FloatMatrix B = new FloatMatrix(A.rows_, A.cols_, s);
    DotNetBlas.Subtract(
      B.rows_, B.cols_,
      B.dataBlock_, B.rowStride_, B.colStride_,
      A.dataBlock_, A.rowStride_, A.colStride_);

    return B;
  }

  /// <summary>
  /// Multiply a matrix by a matrix.
  /// </summary>
  /// <remarks>
  /// Multiply the matrices element-by-element
  /// (<code>C := A * B</code>).
  /// </remarks>
  public static FloatMatrix operator *(FloatMatrix A, FloatMatrix B)
  {
    // Element-wise, as in the static Multiply; the product goes into a new compact matrix.
    if(!A.CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException(
        "Multiplying matrices",
        A.rows_, A.cols_, B.rows_, B.cols_);
    FloatMatrix C = new FloatMatrix(A.rows_, A.cols_);
    DotNetBlas.Multiply(
      A.rows_, A.cols_,
      A.dataBlock_, A.rowStride_, A.colStride_,
      B.dataBlock_, B.rowStride_, B.colStride_,
      C.dataBlock_, C.rowStride_, C.colStride_);
    return C;
  }

  /// <summary>
  /// Multiply a matrix by a scalar.
  /// </summary>
  /// <remarks>
  /// Calculate <code>C := A * s</code>.
  /// </remarks>
  public static FloatMatrix operator *(FloatMatrix A, float s)
  { return s * A; }

  /// <summary>
  /// Multiply a matrix by a scalar.
  /// </summary>
  /// <remarks>
  /// Calculate <code>C := s * A</code>.
  /// </remarks>
  public static FloatMatrix operator *(float s, FloatMatrix A)
  {
    // Scales into a new compact matrix B; A is only read.
    FloatMatrix B = new FloatMatrix(A.rows_, A.cols_);
    DotNetBlas.Scale(
      A.rows_, A.cols_, s,
      A.dataBlock_, A.rowStride_, A.colStride_,
      B.dataBlock_,B.rowStride_, B.colStride_); 
    return B;
  }

  /// <summary>
  /// Divide a matrix by a matrix.
  /// </summary>
  /// <remarks>
  ///  Divide each element in this matrix by the element of the
  /// given matrix. (<code>C := A / B</code>).
  /// </remarks>
  public static FloatMatrix operator /(FloatMatrix A, FloatMatrix B)
  {
    // Element-wise quotient into a new matrix, after the same exact shape check.
    if(!A.CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException(
        "Dividing matrices",
        A.rows_, A.cols_, B.rows_, B.cols_);
    FloatMatrix C = new FloatMatrix(A.rows_, A.cols_);
    DotNetBlas.Divide(
      A.rows_, A.cols_,
      A.dataBlock_, A.rowStride_, A.colStride_,
      B.dataBlock_, B.rowStride_, B.colStride_,
      C.dataBlock_, C.rowStride_, C.colStride_);
    return C;
  }

  /// <summary>
  /// Divide a matrix by a scalar.
  /// </summary>
  /// <remarks>
  /// Divide each element by the scalar
  /// (<code> B := A / s</code>).
  /// </remarks>
  public static FloatMatrix operator /(FloatMatrix A, float s)
  {
    // Reciprocal, then scale: for s = 4, rs is 0.25 and every element is multiplied by it; s = 0
    // makes rs infinite.
    float rs = 1.0F / s;
    return rs * A;
  }

  /// <summary>
  /// Divides a scalar value by each of the elements in a matrix.
  /// </summary>
  /// <remarks>
  /// Divide the scalar by each element of the given matrix
  /// (<code> B := s / A</code>).
  /// </remarks>
  public static FloatMatrix operator /(float s, FloatMatrix A)
  {
    // B starts filled with s and is divided element by element by A, leaving s / A(i, j) in a new
    // matrix while A is unchanged.
    FloatMatrix B = new FloatMatrix(A.rows_, A.cols_, s);
    DotNetBlas.Divide(
      A.rows_, A.cols_,
      B.dataBlock_, B.rowStride_, B.colStride_,
      A.dataBlock_, A.rowStride_, A.colStride_);
    return B;
  }
  #endregion overloaded operators

}
#endregion Float Matrix
}
