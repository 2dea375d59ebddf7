/*
 * Dense double-precision matrix, built like FloatMatrix with only the members that the library calls.
 * Element (i, j) lives at block index i*rowStride_ + j*colStride_; a new matrix is compact and
 * column-major (row stride 1, column stride Rows), while Transpose, Col, Row and Diagonal share the
 * block. Whole-matrix arithmetic goes to DotNetBlas with each block and its strides.
 */
using System;
using CenterSpace.NMath.Kernel;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Class DoubleMatrix represents a dense matrix of double values.
  /// </summary>
  public class DoubleMatrix : ICloneable
  {
    private DoubleDataBlock dataBlock_;
    private int rows_;
    private int cols_;
    private int rowStride_;
    private int colStride_;

    /// <summary>
    /// Creates a LicenseChecker once, before the type is first used.
    /// </summary>
    static DoubleMatrix()
    {
      new LicenseChecker();
    }

    private DoubleMatrix() {}

    /// <summary>
    /// Creates a rows x cols matrix of zeros.
    /// </summary>
    public DoubleMatrix( int rows, int cols )
    {
      dataBlock_ = new DoubleDataBlock( rows * cols );
      rows_ = rows;
      cols_ = cols;
      rowStride_ = 1;
      colStride_ = rows;
    }

    /// <summary>
    /// Creates a rows x cols matrix with every element set to initialValue.
    /// </summary>
    public DoubleMatrix( int rows, int cols, double initialValue ) : this( rows, cols )
    {
      for ( int i = 0; i < dataBlock_.Length; i++ )
        dataBlock_[i] = initialValue;
    }

    public int Rows { get { return rows_; } }
    public int Cols { get { return cols_; } }
    public int RowStride { get { return rowStride_; } }
    public int ColStride { get { return colStride_; } }
    public DoubleDataBlock DataBlock { get { return dataBlock_; } }

    public double this[int row, int col]
    {
      get
      {
        if ( row >= rows_ || col >= cols_ || row < 0 || col < 0 )
          throw new IndexOutOfRangeException( String.Format( "({0},{1}) is out of bounds.", row, col ) );
        return dataBlock_[row * rowStride_ + col * colStride_];
      }
      set
      {
        if ( row >= rows_ || col >= cols_ || row < 0 || col < 0 )
          throw new IndexOutOfRangeException( String.Format( "({0},{1}) is out of bounds.", row, col ) );
        dataBlock_[row * rowStride_ + col * colStride_] = value;
      }
    }

    /// <summary>
    /// Gets a view of the rows and columns that the two slices select, or copies value into them.
    /// </summary>
    public DoubleMatrix this[Slice rowSlice, Slice colSlice]
    {
      get
      {
        // A view of the selected block that shares this matrix's data.
        DoubleMatrix retval = new DoubleMatrix();
        retval.dataBlock_ = new DoubleDataBlock( dataBlock_, rowSlice.Begin( rows_ ) * rowStride_ + colSlice.Begin( cols_ ) * colStride_ );
        retval.rows_ = rowSlice.Length( rows_ );
        retval.cols_ = colSlice.Length( cols_ );
        retval.rowStride_ = rowSlice.Stride * rowStride_;
        retval.colStride_ = colSlice.Stride * colStride_;
        return retval;
      }
      set
      {
        int rowIndex = rowSlice.Begin( rows_ ), rowLen = rowSlice.Length( rows_ );
        int colIndex = colSlice.Begin( cols_ ), colLen = colSlice.Length( cols_ );
        for ( int row = 0; row < rowLen; row++ )
          for ( int col = 0; col < colLen; col++ )
            this[rowIndex + row * rowSlice.Stride, colIndex + col * colSlice.Stride] = value[row, col];
      }
    }

    public DoubleMatrix Apply( NMathFunctions.DoubleUnaryFunction function )
    {
      DoubleMatrix result = new DoubleMatrix( rows_, cols_ );
      for ( int i = 0; i < rows_; i++ )
        for ( int j = 0; j < cols_; j++ )
          result[i, j] = function( this[i, j] );
      return result;
    }

    public DoubleMatrix Apply( NMathFunctions.DoubleIntFunction function, int x )
    {
      DoubleMatrix result = new DoubleMatrix( rows_, cols_ );
      for ( int i = 0; i < rows_; i++ )
        for ( int j = 0; j < cols_; j++ )
          result[i, j] = function( this[i, j], x );
      return result;
    }

    public DoubleMatrix Apply( NMathFunctions.DoubleBinaryFunction function, double x )
    {
      DoubleMatrix result = new DoubleMatrix( rows_, cols_ );
      for ( int i = 0; i < rows_; i++ )
        for ( int j = 0; j < cols_; j++ )
          result[i, j] = function( this[i, j], x );
      return result;
    }

    public DoubleMatrix Apply( NMathFunctions.DoubleBinaryFunction function, DoubleMatrix B )
    {
      if ( B.rows_ != rows_ || B.cols_ != cols_ )
        throw new MismatchedSizeException( "Applying binary function", rows_, cols_, B.rows_, B.cols_ );
      DoubleMatrix result = new DoubleMatrix( rows_, cols_ );
      for ( int i = 0; i < rows_; i++ )
        for ( int j = 0; j < cols_; j++ )
          result[i, j] = function( this[i, j], B[i, j] );
      return result;
    }

    public DoubleVector ApplyColumns( NMathFunctions.DoubleVectorDoubleFunction function )
    {
      DoubleVector result = new DoubleVector( cols_ );
      for ( int j = 0; j < cols_; j++ )
        result[j] = function( Col( j ) );
      return result;
    }

    public object Clone()
    {
      DoubleMatrix retval = new DoubleMatrix( rows_, cols_ );
      DotNetBlas.Copy( rows_, cols_, dataBlock_, rowStride_, colStride_, retval.dataBlock_, retval.rowStride_, retval.colStride_ );
      return retval;
    }

    public DoubleVector Col( int j )
    {
      if ( j < 0 || j >= cols_ )
        throw new IndexOutOfRangeException( "Invalid column: " + j );
      return new DoubleVector( new DoubleDataBlock( dataBlock_, j * colStride_ ), rows_, rowStride_ );
    }

    public DoubleVector Row( int i )
    {
      if ( i < 0 || i >= rows_ )
        throw new IndexOutOfRangeException( "Invalid row: " + i );
      return new DoubleVector( new DoubleDataBlock( dataBlock_, i * rowStride_ ), cols_, colStride_ );
    }

    /// <summary>
    /// A view of the transpose that shares this matrix's block.
    /// </summary>
    public DoubleMatrix Transpose()
    {
      DoubleMatrix retval = new DoubleMatrix();
      retval.dataBlock_ = dataBlock_;
      retval.rows_ = cols_;
      retval.cols_ = rows_;
      retval.rowStride_ = colStride_;
      retval.colStride_ = rowStride_;
      return retval;
    }

    /// <summary>
    /// A view of the main diagonal that shares this matrix's block.
    /// </summary>
    public DoubleVector Diagonal()
    {
      return new DoubleVector( dataBlock_, rows_ < cols_ ? rows_ : cols_, rowStride_ + colStride_ );
    }

    /// <summary>
    /// The largest sum of absolute values over the rows.
    /// </summary>
    public double InfinityNorm()
    {
      double norm = 0;
      for ( int i = 0; i < rows_; i++ )
      {
        double rowSum = 0;
        for ( int j = 0; j < cols_; j++ )
          rowSum += Math.Abs( this[i, j] );
        norm = rowSum > norm ? rowSum : norm;
      }
      return norm;
    }

    /// <summary>
    /// Gives the matrix a new compact block of rows x cols, keeping the overlapping elements.
    /// </summary>
    public void Resize( int rows, int cols )
    {
      DoubleDataBlock block = new DoubleDataBlock( rows * cols );
      int minR = rows < rows_ ? rows : rows_;
      int minC = cols < cols_ ? cols : cols_;
      if ( minC > 0 && minR > 0 )
        DotNetBlas.Copy( minR, minC, dataBlock_, rowStride_, colStride_, block, 1, rows );
      dataBlock_ = block;
      rows_ = rows;
      cols_ = cols;
      rowStride_ = 1;
      colStride_ = rows;
    }

    public static DoubleMatrix operator +( DoubleMatrix A, DoubleMatrix B )
    {
      if ( A.rows_ != B.rows_ || A.cols_ != B.cols_ )
        throw new MismatchedSizeException( "Adding matrices", A.rows_, A.cols_, B.rows_, B.cols_ );
      DoubleMatrix C = new DoubleMatrix( A.rows_, A.cols_ );
      DotNetBlas.Add( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_, B.dataBlock_, B.rowStride_, B.colStride_,
        C.dataBlock_, C.rowStride_, C.colStride_ );
      return C;
    }

    public static DoubleMatrix operator *( double s, DoubleMatrix A )
    {
      DoubleMatrix B = new DoubleMatrix( A.rows_, A.cols_ );
      DotNetBlas.Scale( A.rows_, A.cols_, s, A.dataBlock_, A.rowStride_, A.colStride_, B.dataBlock_, B.rowStride_, B.colStride_ );
      return B;
    }

    public static DoubleMatrix operator /( DoubleMatrix A, double s )
    {
      return ( 1.0 / s ) * A;
    }

  }
}