/*
 * Dense double-precision complex matrix, built like FloatMatrix with only the members that the library calls.
 * Element (i, j) lives at block index i*rowStride_ + j*colStride_; a new matrix is compact and
 * column-major (row stride 1, column stride Rows), while Transpose, Col, Row and Diagonal share the
 * block. Whole-matrix arithmetic goes to DotNetBlas with each block and its strides.
 */
using System;
using CenterSpace.NMath.Kernel;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Class DoubleComplexMatrix represents a dense matrix of DoubleComplex values.
  /// </summary>
  public class DoubleComplexMatrix : ICloneable
  {
    private DoubleComplexDataBlock dataBlock_;
    private int rows_;
    private int cols_;
    private int rowStride_;
    private int colStride_;

    /// <summary>
    /// Creates a LicenseChecker once, before the type is first used.
    /// </summary>
    static DoubleComplexMatrix()
    {
      new LicenseChecker();
    }

    private DoubleComplexMatrix() {}

    /// <summary>
    /// Creates a rows x cols matrix of zeros.
    /// </summary>
    public DoubleComplexMatrix( int rows, int cols )
    {
      dataBlock_ = new DoubleComplexDataBlock( rows * cols );
      rows_ = rows;
      cols_ = cols;
      rowStride_ = 1;
      colStride_ = rows;
    }

    public int Rows { get { return rows_; } }
    public int Cols { get { return cols_; } }
    public int RowStride { get { return rowStride_; } }
    public int ColStride { get { return colStride_; } }
    public DoubleComplexDataBlock DataBlock { get { return dataBlock_; } }

    public DoubleComplex this[int row, int col]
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

    public DoubleComplexMatrix Apply( NMathFunctions.DoubleComplexUnaryFunction function )
    {
      DoubleComplexMatrix result = new DoubleComplexMatrix( rows_, cols_ );
      for ( int i = 0; i < rows_; i++ )
        for ( int j = 0; j < cols_; j++ )
          result[i, j] = function( this[i, j] );
      return result;
    }

    public DoubleMatrix Apply( NMathFunctions.DoubleComplexUnaryFunction2 function )
    {
      DoubleMatrix result = new DoubleMatrix( rows_, cols_ );
      for ( int i = 0; i < rows_; i++ )
        for ( int j = 0; j < cols_; j++ )
          result[i, j] = function( this[i, j] );
      return result;
    }

    public DoubleComplexMatrix Apply( NMathFunctions.DoubleComplexIntFunction function, int x )
    {
      DoubleComplexMatrix result = new DoubleComplexMatrix( rows_, cols_ );
      for ( int i = 0; i < rows_; i++ )
        for ( int j = 0; j < cols_; j++ )
          result[i, j] = function( this[i, j], x );
      return result;
    }

    public DoubleComplexMatrix Apply( NMathFunctions.DoubleComplexBinaryFunction function, DoubleComplex x )
    {
      DoubleComplexMatrix result = new DoubleComplexMatrix( rows_, cols_ );
      for ( int i = 0; i < rows_; i++ )
        for ( int j = 0; j < cols_; j++ )
          result[i, j] = function( this[i, j], x );
      return result;
    }

    public DoubleComplexVector ApplyColumns( NMathFunctions.DoubleComplexVectorFunction function )
    {
      DoubleComplexVector result = new DoubleComplexVector( cols_ );
      for ( int j = 0; j < cols_; j++ )
        result[j] = function( Col( j ) );
      return result;
    }

    public object Clone()
    {
      DoubleComplexMatrix retval = new DoubleComplexMatrix( rows_, cols_ );
      DotNetBlas.Copy( rows_, cols_, dataBlock_, rowStride_, colStride_, retval.dataBlock_, retval.rowStride_, retval.colStride_ );
      return retval;
    }

    public DoubleComplexVector Col( int j )
    {
      if ( j < 0 || j >= cols_ )
        throw new IndexOutOfRangeException( "Invalid column: " + j );
      return new DoubleComplexVector( new DoubleComplexDataBlock( dataBlock_, j * colStride_ ), rows_, rowStride_ );
    }

    /// <summary>
    /// A view of the transpose that shares this matrix's block.
    /// </summary>
    public DoubleComplexMatrix Transpose()
    {
      DoubleComplexMatrix retval = new DoubleComplexMatrix();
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
    public DoubleComplexMatrix ConjTranspose()
    {
      DoubleComplexMatrix retval = new DoubleComplexMatrix( cols_, rows_ );
      for ( int i = 0; i < rows_; i++ )
        for ( int j = 0; j < cols_; j++ )
          retval[j, i] = DoubleComplex.Conj( this[i, j] );
      return retval;
    }

    /// <summary>
    /// A view of the main diagonal that shares this matrix's block.
    /// </summary>
    public DoubleComplexVector Diagonal()
    {
      return new DoubleComplexVector( dataBlock_, rows_ < cols_ ? rows_ : cols_, rowStride_ + colStride_ );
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
          rowSum += DoubleComplex.Norm( this[i, j] );
        norm = rowSum > norm ? rowSum : norm;
      }
      return norm;
    }

    public static DoubleComplexMatrix operator +( DoubleComplexMatrix A, DoubleComplexMatrix B )
    {
      if ( A.rows_ != B.rows_ || A.cols_ != B.cols_ )
        throw new MismatchedSizeException( "Adding matrices", A.rows_, A.cols_, B.rows_, B.cols_ );
      DoubleComplexMatrix C = new DoubleComplexMatrix( A.rows_, A.cols_ );
      DotNetBlas.Add( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_, B.dataBlock_, B.rowStride_, B.colStride_,
        C.dataBlock_, C.rowStride_, C.colStride_ );
      return C;
    }

    public static DoubleComplexMatrix operator *( DoubleComplex s, DoubleComplexMatrix A )
    {
      DoubleComplexMatrix B = new DoubleComplexMatrix( A.rows_, A.cols_ );
      DotNetBlas.Scale( A.rows_, A.cols_, s, A.dataBlock_, A.rowStride_, A.colStride_, B.dataBlock_, B.rowStride_, B.colStride_ );
      return B;
    }

    public static DoubleComplexMatrix operator /( DoubleComplexMatrix A, DoubleComplex s )
    {
      return ( 1.0 / s ) * A;
    }

    /// <summary>
    /// A new complex matrix with A's elements as real parts.
    /// </summary>
    public static explicit operator DoubleComplexMatrix( DoubleMatrix A )
    {
      DoubleComplexMatrix C = new DoubleComplexMatrix( A.Rows, A.Cols );
      for ( int i = 0; i < A.Rows; i++ )
        for ( int j = 0; j < A.Cols; j++ )
          C[i, j] = A[i, j];
      return C;
    }

  }
}