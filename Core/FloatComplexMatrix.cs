/*
 * Dense single-precision complex matrix, built like FloatMatrix with only the members that the library calls.
 * Element (i, j) lives at block index i*rowStride_ + j*colStride_; a new matrix is compact and
 * column-major (row stride 1, column stride Rows), while Transpose, Col, Row and Diagonal share the
 * block. Whole-matrix arithmetic goes to DotNetBlas with each block and its strides.
 */
using System;
using CenterSpace.NMath.Kernel;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Class FloatComplexMatrix represents a dense matrix of FloatComplex values.
  /// </summary>
  public class FloatComplexMatrix : ICloneable
  {
    private FloatComplexDataBlock dataBlock_;
    private int rows_;
    private int cols_;
    private int rowStride_;
    private int colStride_;

    /// <summary>
    /// Creates a LicenseChecker once, before the type is first used.
    /// </summary>
    static FloatComplexMatrix()
    {
      new LicenseChecker();
    }

    private FloatComplexMatrix() {}

    /// <summary>
    /// Creates a rows x cols matrix of zeros.
    /// </summary>
    public FloatComplexMatrix( int rows, int cols )
    {
      dataBlock_ = new FloatComplexDataBlock( rows * cols );
      rows_ = rows;
      cols_ = cols;
      rowStride_ = 1;
      colStride_ = rows;
    }

    public int Rows { get { return rows_; } }
    public int Cols { get { return cols_; } }
    public int RowStride { get { return rowStride_; } }
    public int ColStride { get { return colStride_; } }
    public FloatComplexDataBlock DataBlock { get { return dataBlock_; } }

    public FloatComplex this[int row, int col]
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
    /// Copies value into the rows and columns that the two slices select.
    /// </summary>
    public FloatComplexMatrix this[Slice rowSlice, Slice colSlice]
    {
      set
      {
        int rowIndex = rowSlice.Begin( rows_ ), rowLen = rowSlice.Length( rows_ );
        int colIndex = colSlice.Begin( cols_ ), colLen = colSlice.Length( cols_ );
        for ( int row = 0; row < rowLen; row++ )
          for ( int col = 0; col < colLen; col++ )
            this[rowIndex + row * rowSlice.Stride, colIndex + col * colSlice.Stride] = value[row, col];
      }
    }

    public FloatComplexMatrix Apply( NMathFunctions.FloatComplexUnaryFunction function )
    {
      FloatComplexMatrix result = new FloatComplexMatrix( rows_, cols_ );
      for ( int i = 0; i < rows_; i++ )
        for ( int j = 0; j < cols_; j++ )
          result[i, j] = function( this[i, j] );
      return result;
    }

    public FloatMatrix Apply( NMathFunctions.FloatComplexUnaryFunction2 function )
    {
      FloatMatrix result = new FloatMatrix( rows_, cols_ );
      for ( int i = 0; i < rows_; i++ )
        for ( int j = 0; j < cols_; j++ )
          result[i, j] = function( this[i, j] );
      return result;
    }

    public FloatComplexMatrix Apply( NMathFunctions.FloatComplexIntFunction function, int x )
    {
      FloatComplexMatrix result = new FloatComplexMatrix( rows_, cols_ );
      for ( int i = 0; i < rows_; i++ )
        for ( int j = 0; j < cols_; j++ )
          result[i, j] = function( this[i, j], x );
      return result;
    }

    public FloatComplexMatrix Apply( NMathFunctions.FloatComplexBinaryFunction function, FloatComplex x )
    {
      FloatComplexMatrix result = new FloatComplexMatrix( rows_, cols_ );
      for ( int i = 0; i < rows_; i++ )
        for ( int j = 0; j < cols_; j++ )
          result[i, j] = function( this[i, j], x );
      return result;
    }

    public FloatComplexVector ApplyColumns( NMathFunctions.FloatComplexVectorFunction function )
    {
      FloatComplexVector result = new FloatComplexVector( cols_ );
      for ( int j = 0; j < cols_; j++ )
        result[j] = function( Col( j ) );
      return result;
    }

    public object Clone()
    {
      FloatComplexMatrix retval = new FloatComplexMatrix( rows_, cols_ );
      DotNetBlas.Copy( rows_, cols_, dataBlock_, rowStride_, colStride_, retval.dataBlock_, retval.rowStride_, retval.colStride_ );
      return retval;
    }

    public FloatComplexVector Col( int j )
    {
      if ( j < 0 || j >= cols_ )
        throw new IndexOutOfRangeException( "Invalid column: " + j );
      return new FloatComplexVector( new FloatComplexDataBlock( dataBlock_, j * colStride_ ), rows_, rowStride_ );
    }

    /// <summary>
    /// A view of the transpose that shares this matrix's block.
    /// </summary>
    public FloatComplexMatrix Transpose()
    {
      FloatComplexMatrix retval = new FloatComplexMatrix();
      retval.dataBlock_ = dataBlock_;
      retval.rows_ = cols_;
      retval.cols_ = rows_;
      retval.rowStride_ = colStride_;
      retval.colStride_ = rowStride_;
      return retval;
    }

    /// <summary>
    /// A new matrix holding the conjugate transpose.
    /// </summary>
    public FloatComplexMatrix ConjTranspose()
    {
      FloatComplexMatrix retval = new FloatComplexMatrix( cols_, rows_ );
      for ( int i = 0; i < rows_; i++ )
        for ( int j = 0; j < cols_; j++ )
          retval[j, i] = FloatComplex.Conj( this[i, j] );
      return retval;
    }

    /// <summary>
    /// A view of the main diagonal that shares this matrix's block.
    /// </summary>
    public FloatComplexVector Diagonal()
    {
      return new FloatComplexVector( dataBlock_, rows_ < cols_ ? rows_ : cols_, rowStride_ + colStride_ );
    }

    /// <summary>
    /// The largest sum of absolute values over the rows.
    /// </summary>
    public float InfinityNorm()
    {
      float norm = 0;
      for ( int i = 0; i < rows_; i++ )
      {
        float rowSum = 0;
        for ( int j = 0; j < cols_; j++ )
          rowSum += FloatComplex.Norm( this[i, j] );
        norm = rowSum > norm ? rowSum : norm;
      }
      return norm;
    }

    public static FloatComplexMatrix operator +( FloatComplexMatrix A, FloatComplexMatrix B )
    {
      if ( A.rows_ != B.rows_ || A.cols_ != B.cols_ )
        throw new MismatchedSizeException( "Adding matrices", A.rows_, A.cols_, B.rows_, B.cols_ );
      FloatComplexMatrix C = new FloatComplexMatrix( A.rows_, A.cols_ );
      DotNetBlas.Add( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_, B.dataBlock_, B.rowStride_, B.colStride_,
        C.dataBlock_, C.rowStride_, C.colStride_ );
      return C;
    }

    public static FloatComplexMatrix operator *( FloatComplex s, FloatComplexMatrix A )
    {
      FloatComplexMatrix B = new FloatComplexMatrix( A.rows_, A.cols_ );
      DotNetBlas.Scale( A.rows_, A.cols_, s, A.dataBlock_, A.rowStride_, A.colStride_, B.dataBlock_, B.rowStride_, B.colStride_ );
      return B;
    }

    public static FloatComplexMatrix operator /( FloatComplexMatrix A, FloatComplex s )
    {
      return ( 1.0F / s ) * A;
    }

  }
}