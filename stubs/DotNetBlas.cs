/*
 * Stand-in for the maker's Kernel BLAS (DotNetBlas in the Kernel namespace), which cannot be had.
 * It does the real arithmetic in plain managed C#, with only the members that the library calls.
 * Element p of a vector operand is at block position p*inc, and element (i, j) of a matrix operand
 * at i*rowStride + j*colStride, relative to the block's offset; negative strides work the same way.
 * Two-operand forms update one operand in place: Add(x, y) adds x into y, while Subtract(x, y) and
 * Divide(x, y) change x. Products accumulate into the output, which callers clear first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// Managed kernel for the vector, matrix and least squares classes.
  /// </summary>
  public static class DotNetBlas
  {
    #region Element-wise

    // c(i, j) = f(a(i, j), b(i, j)) over strided operands; a vector is a matrix with one column.
    private static void Map<T>( int rows, int cols, T[] a, int oa, int ars, int acs, T[] b, int ob, int brs, int bcs,
      T[] c, int oc, int crs, int ccs, Func<T, T, T> f )
    {
      for ( int j = 0; j < cols; j++ )
        for ( int i = 0; i < rows; i++ )
          c[oc + i * crs + j * ccs] = f( a[oa + i * ars + j * acs], b[ob + i * brs + j * bcs] );
    }

    // float
    public static void Add( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy, FloatDataBlock z, int incz )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, z.Data, z.Offset, incz, 0, ( a, b ) => a + b );
    public static void Subtract( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy, FloatDataBlock z, int incz )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, z.Data, z.Offset, incz, 0, ( a, b ) => a - b );
    public static void Multiply( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy, FloatDataBlock z, int incz )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, z.Data, z.Offset, incz, 0, ( a, b ) => a * b );
    public static void Divide( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy, FloatDataBlock z, int incz )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, z.Data, z.Offset, incz, 0, ( a, b ) => a / b );
    public static void Add( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, y.Data, y.Offset, incy, 0, ( a, b ) => a + b );
    public static void Subtract( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, x.Data, x.Offset, incx, 0, ( a, b ) => a - b );
    public static void Divide( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, x.Data, x.Offset, incx, 0, ( a, b ) => a / b );
    public static void Multiply( int n, float s, FloatDataBlock x, int incx, FloatDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, ( a, b ) => s * a );
    public static void Negate( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, ( a, b ) => -a );
    public static void copy( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, ( a, b ) => a );
    public static void Increment( int n, FloatDataBlock x, int incx )
      => Map( n, 1, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, ( a, b ) => a + 1 );
    public static void Decrement( int n, FloatDataBlock x, int incx )
      => Map( n, 1, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, ( a, b ) => a - 1 );

    // double
    public static void Add( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy, DoubleDataBlock z, int incz )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, z.Data, z.Offset, incz, 0, ( a, b ) => a + b );
    public static void Subtract( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy, DoubleDataBlock z, int incz )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, z.Data, z.Offset, incz, 0, ( a, b ) => a - b );
    public static void Multiply( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy, DoubleDataBlock z, int incz )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, z.Data, z.Offset, incz, 0, ( a, b ) => a * b );
    public static void Divide( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy, DoubleDataBlock z, int incz )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, z.Data, z.Offset, incz, 0, ( a, b ) => a / b );
    public static void Add( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, y.Data, y.Offset, incy, 0, ( a, b ) => a + b );
    public static void Subtract( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, x.Data, x.Offset, incx, 0, ( a, b ) => a - b );
    public static void Divide( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, x.Data, x.Offset, incx, 0, ( a, b ) => a / b );
    public static void Multiply( int n, double s, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, ( a, b ) => s * a );
    public static void Negate( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, ( a, b ) => -a );
    public static void copy( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, ( a, b ) => a );
    public static void Increment( int n, DoubleDataBlock x, int incx )
      => Map( n, 1, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, ( a, b ) => a + 1 );
    public static void Decrement( int n, DoubleDataBlock x, int incx )
      => Map( n, 1, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, ( a, b ) => a - 1 );

    // FloatComplex
    public static void Add( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy, FloatComplexDataBlock z, int incz )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, z.Data, z.Offset, incz, 0, ( a, b ) => a + b );
    public static void Subtract( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy, FloatComplexDataBlock z, int incz )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, z.Data, z.Offset, incz, 0, ( a, b ) => a - b );
    public static void Multiply( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy, FloatComplexDataBlock z, int incz )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, z.Data, z.Offset, incz, 0, ( a, b ) => a * b );
    public static void Divide( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy, FloatComplexDataBlock z, int incz )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, z.Data, z.Offset, incz, 0, ( a, b ) => a / b );
    public static void Add( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, y.Data, y.Offset, incy, 0, ( a, b ) => a + b );
    public static void Subtract( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, x.Data, x.Offset, incx, 0, ( a, b ) => a - b );
    public static void Divide( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, x.Data, x.Offset, incx, 0, ( a, b ) => a / b );
    public static void Multiply( int n, FloatComplex s, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, ( a, b ) => s * a );
    public static void Negate( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, ( a, b ) => -a );
    public static void copy( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, ( a, b ) => a );

    // DoubleComplex
    public static void Add( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy, DoubleComplexDataBlock z, int incz )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, z.Data, z.Offset, incz, 0, ( a, b ) => a + b );
    public static void Subtract( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy, DoubleComplexDataBlock z, int incz )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, z.Data, z.Offset, incz, 0, ( a, b ) => a - b );
    public static void Multiply( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy, DoubleComplexDataBlock z, int incz )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, z.Data, z.Offset, incz, 0, ( a, b ) => a * b );
    public static void Divide( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy, DoubleComplexDataBlock z, int incz )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, z.Data, z.Offset, incz, 0, ( a, b ) => a / b );
    public static void Add( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, y.Data, y.Offset, incy, 0, ( a, b ) => a + b );
    public static void Subtract( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, x.Data, x.Offset, incx, 0, ( a, b ) => a - b );
    public static void Divide( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, x.Data, x.Offset, incx, 0, ( a, b ) => a / b );
    public static void Multiply( int n, DoubleComplex s, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, ( a, b ) => s * a );
    public static void Negate( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, ( a, b ) => -a );
    public static void copy( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy )
      => Map( n, 1, x.Data, x.Offset, incx, 0, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, ( a, b ) => a );

    // float matrices
    public static void Add( int rows, int cols, FloatDataBlock A, int Ar, int Ac, FloatDataBlock B, int Br, int Bc, FloatDataBlock C, int Cr, int Cc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, C.Data, C.Offset, Cr, Cc, ( a, b ) => a + b );
    public static void Subtract( int rows, int cols, FloatDataBlock A, int Ar, int Ac, FloatDataBlock B, int Br, int Bc, FloatDataBlock C, int Cr, int Cc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, C.Data, C.Offset, Cr, Cc, ( a, b ) => a - b );
    public static void Multiply( int rows, int cols, FloatDataBlock A, int Ar, int Ac, FloatDataBlock B, int Br, int Bc, FloatDataBlock C, int Cr, int Cc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, C.Data, C.Offset, Cr, Cc, ( a, b ) => a * b );
    public static void Divide( int rows, int cols, FloatDataBlock A, int Ar, int Ac, FloatDataBlock B, int Br, int Bc, FloatDataBlock C, int Cr, int Cc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, C.Data, C.Offset, Cr, Cc, ( a, b ) => a / b );
    public static void Add( int rows, int cols, FloatDataBlock A, int Ar, int Ac, FloatDataBlock B, int Br, int Bc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, B.Data, B.Offset, Br, Bc, ( a, b ) => a + b );
    public static void Subtract( int rows, int cols, FloatDataBlock A, int Ar, int Ac, FloatDataBlock B, int Br, int Bc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, A.Data, A.Offset, Ar, Ac, ( a, b ) => a - b );
    public static void Divide( int rows, int cols, FloatDataBlock A, int Ar, int Ac, FloatDataBlock B, int Br, int Bc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, A.Data, A.Offset, Ar, Ac, ( a, b ) => a / b );
    public static void Increment( int rows, int cols, FloatDataBlock A, int Ar, int Ac )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, A.Data, A.Offset, Ar, Ac, A.Data, A.Offset, Ar, Ac, ( a, b ) => a + 1 );
    public static void Decrement( int rows, int cols, FloatDataBlock A, int Ar, int Ac )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, A.Data, A.Offset, Ar, Ac, A.Data, A.Offset, Ar, Ac, ( a, b ) => a - 1 );
    public static void Scale( int rows, int cols, float s, FloatDataBlock A, int Ar, int Ac, FloatDataBlock B, int Br, int Bc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, ( a, b ) => s * a );
    public static void Copy( int rows, int cols, FloatDataBlock A, int Ar, int Ac, FloatDataBlock B, int Br, int Bc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, ( a, b ) => a );

    // double matrices
    public static void Add( int rows, int cols, DoubleDataBlock A, int Ar, int Ac, DoubleDataBlock B, int Br, int Bc, DoubleDataBlock C, int Cr, int Cc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, C.Data, C.Offset, Cr, Cc, ( a, b ) => a + b );
    public static void Scale( int rows, int cols, double s, DoubleDataBlock A, int Ar, int Ac, DoubleDataBlock B, int Br, int Bc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, ( a, b ) => s * a );
    public static void Copy( int rows, int cols, DoubleDataBlock A, int Ar, int Ac, DoubleDataBlock B, int Br, int Bc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, ( a, b ) => a );

    // FloatComplex matrices
    public static void Add( int rows, int cols, FloatComplexDataBlock A, int Ar, int Ac, FloatComplexDataBlock B, int Br, int Bc, FloatComplexDataBlock C, int Cr, int Cc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, C.Data, C.Offset, Cr, Cc, ( a, b ) => a + b );
    public static void Scale( int rows, int cols, FloatComplex s, FloatComplexDataBlock A, int Ar, int Ac, FloatComplexDataBlock B, int Br, int Bc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, ( a, b ) => s * a );
    public static void Copy( int rows, int cols, FloatComplexDataBlock A, int Ar, int Ac, FloatComplexDataBlock B, int Br, int Bc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, ( a, b ) => a );

    // DoubleComplex matrices
    public static void Add( int rows, int cols, DoubleComplexDataBlock A, int Ar, int Ac, DoubleComplexDataBlock B, int Br, int Bc, DoubleComplexDataBlock C, int Cr, int Cc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, C.Data, C.Offset, Cr, Cc, ( a, b ) => a + b );
    public static void Scale( int rows, int cols, DoubleComplex s, DoubleComplexDataBlock A, int Ar, int Ac, DoubleComplexDataBlock B, int Br, int Bc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, ( a, b ) => s * a );
    public static void Copy( int rows, int cols, DoubleComplexDataBlock A, int Ar, int Ac, DoubleComplexDataBlock B, int Br, int Bc )
      => Map( rows, cols, A.Data, A.Offset, Ar, Ac, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, ( a, b ) => a );

    #endregion

    #region Products

    // C(i, j) += sum over l of f(A(i, l)) * B(l, j); a transposed A is passed with its strides swapped.
    private static void Gemm<T>( int m, int n, int k, T[] a, int oa, int ars, int acs, T[] b, int ob, int brs, int bcs,
      T[] c, int oc, int crs, int ccs, Func<T, T> f, Func<T, T, T> add, Func<T, T, T> mul )
    {
      for ( int i = 0; i < m; i++ )
        for ( int j = 0; j < n; j++ )
        {
          T sum = c[oc + i * crs + j * ccs];
          for ( int l = 0; l < k; l++ )
            sum = add( sum, mul( f( a[oa + i * ars + l * acs] ), b[ob + l * brs + j * bcs] ) );
          c[oc + i * crs + j * ccs] = sum;
        }
    }

    public static void Product( int m, int n, int k, FloatDataBlock A, int Ar, int Ac, FloatDataBlock B, int Br, int Bc, FloatDataBlock C, int Cr, int Cc )
      => Gemm( m, n, k, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, C.Data, C.Offset, Cr, Cc, a => a, ( a, b ) => a + b, ( a, b ) => a * b );
    public static void Product( int m, int n, FloatDataBlock A, int Ar, int Ac, FloatDataBlock x, int incx, FloatDataBlock y, int incy )
      => Gemm( m, 1, n, A.Data, A.Offset, Ar, Ac, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, a => a, ( a, b ) => a + b, ( a, b ) => a * b );
    public static void Product( int m, int n, int k, DoubleDataBlock A, int Ar, int Ac, DoubleDataBlock B, int Br, int Bc, DoubleDataBlock C, int Cr, int Cc )
      => Gemm( m, n, k, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, C.Data, C.Offset, Cr, Cc, a => a, ( a, b ) => a + b, ( a, b ) => a * b );
    public static void Product( int m, int n, DoubleDataBlock A, int Ar, int Ac, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy )
      => Gemm( m, 1, n, A.Data, A.Offset, Ar, Ac, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, a => a, ( a, b ) => a + b, ( a, b ) => a * b );
    public static void Product( int m, int n, int k, FloatComplexDataBlock A, int Ar, int Ac, FloatComplexDataBlock B, int Br, int Bc, FloatComplexDataBlock C, int Cr, int Cc )
      => Gemm( m, n, k, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, C.Data, C.Offset, Cr, Cc, a => a, ( a, b ) => a + b, ( a, b ) => a * b );
    public static void Product( int m, int n, FloatComplexDataBlock A, int Ar, int Ac, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy )
      => Gemm( m, 1, n, A.Data, A.Offset, Ar, Ac, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, a => a, ( a, b ) => a + b, ( a, b ) => a * b );
    public static void ConjTransposeProduct( int m, int n, int k, FloatComplexDataBlock A, int Ar, int Ac, FloatComplexDataBlock B, int Br, int Bc, FloatComplexDataBlock C, int Cr, int Cc )
      => Gemm( m, n, k, A.Data, A.Offset, Ac, Ar, B.Data, B.Offset, Br, Bc, C.Data, C.Offset, Cr, Cc, FloatComplex.Conj, ( a, b ) => a + b, ( a, b ) => a * b );
    public static void ConjTransposeProduct( int m, int n, FloatComplexDataBlock A, int Ar, int Ac, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy )
      => Gemm( n, 1, m, A.Data, A.Offset, Ac, Ar, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, FloatComplex.Conj, ( a, b ) => a + b, ( a, b ) => a * b );
    public static void Product( int m, int n, int k, DoubleComplexDataBlock A, int Ar, int Ac, DoubleComplexDataBlock B, int Br, int Bc, DoubleComplexDataBlock C, int Cr, int Cc )
      => Gemm( m, n, k, A.Data, A.Offset, Ar, Ac, B.Data, B.Offset, Br, Bc, C.Data, C.Offset, Cr, Cc, a => a, ( a, b ) => a + b, ( a, b ) => a * b );
    public static void Product( int m, int n, DoubleComplexDataBlock A, int Ar, int Ac, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy )
      => Gemm( m, 1, n, A.Data, A.Offset, Ar, Ac, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, a => a, ( a, b ) => a + b, ( a, b ) => a * b );
    public static void ConjTransposeProduct( int m, int n, int k, DoubleComplexDataBlock A, int Ar, int Ac, DoubleComplexDataBlock B, int Br, int Bc, DoubleComplexDataBlock C, int Cr, int Cc )
      => Gemm( m, n, k, A.Data, A.Offset, Ac, Ar, B.Data, B.Offset, Br, Bc, C.Data, C.Offset, Cr, Cc, DoubleComplex.Conj, ( a, b ) => a + b, ( a, b ) => a * b );
    public static void ConjTransposeProduct( int m, int n, DoubleComplexDataBlock A, int Ar, int Ac, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy )
      => Gemm( n, 1, m, A.Data, A.Offset, Ac, Ar, x.Data, x.Offset, incx, 0, y.Data, y.Offset, incy, 0, DoubleComplex.Conj, ( a, b ) => a + b, ( a, b ) => a * b );

    #endregion

    #region Reductions

    private static IEnumerable<double> E( int n, FloatDataBlock x, int inc ) { for ( int i = 0; i < n; i++ ) yield return x[i * inc]; }
    private static IEnumerable<double> E( int n, DoubleDataBlock x, int inc ) { for ( int i = 0; i < n; i++ ) yield return x[i * inc]; }
    private static IEnumerable<DoubleComplex> E( int n, FloatComplexDataBlock x, int inc ) { for ( int i = 0; i < n; i++ ) yield return x[i * inc]; }
    private static IEnumerable<DoubleComplex> E( int n, DoubleComplexDataBlock x, int inc ) { for ( int i = 0; i < n; i++ ) yield return x[i * inc]; }
    private static FloatComplex F( DoubleComplex z ) => new FloatComplex( (float) z.Real, (float) z.Imag );

    private static IEnumerable<double> NoNaN( IEnumerable<double> s ) => s.Where( v => !double.IsNaN( v ) );
    private static double Variance( IEnumerable<double> s )
    {
      double[] v = s.ToArray();
      double mean = v.Sum() / v.Length;
      return v.Sum( a => ( a - mean ) * ( a - mean ) ) / v.Length;
    }
    private static DoubleComplex Sum( IEnumerable<DoubleComplex> s ) => s.Aggregate( new DoubleComplex( 0.0, 0.0 ), ( a, b ) => a + b );
    private static DoubleComplex Variance( IEnumerable<DoubleComplex> s )
    {
      DoubleComplex[] v = s.ToArray();
      DoubleComplex mean = Sum( v ) / v.Length;
      return Sum( v.Select( a => ( a - mean ) * ( a - mean ) ) ) / v.Length;
    }
    // Position of the first element that no later one beats; NaNs are skipped when skipNaN is set.
    private static int Index( IEnumerable<double> s, Func<double, double, bool> better, bool skipNaN )
    {
      int best = -1, i = 0;
      double bestValue = 0.0;
      foreach ( double v in s )
      {
        if ( !( skipNaN && double.IsNaN( v ) ) && ( best < 0 || better( v, bestValue ) ) )
        {
          best = i;
          bestValue = v;
        }
        i++;
      }
      return best;
    }
    private static void CumulativeSum( IEnumerable<double> s, Action<int, double> put )
    {
      double sum = 0.0;
      int i = 0;
      foreach ( double v in s ) put( i++, sum += v );
    }
    private static void Delta<T>( IEnumerable<T> s, Func<T, T, T> sub, Action<int, T> put )
    {
      int i = 0;
      T previous = default( T );
      foreach ( T v in s )
      {
        put( i, i == 0 ? v : sub( v, previous ) );
        previous = v;
        i++;
      }
    }

    // float
    public static float dot( int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy ) => (float) E( n, x, incx ).Zip( E( n, y, incy ), ( a, b ) => a * b ).Sum();
    public static float asum( int n, FloatDataBlock x, int inc ) => (float) E( n, x, inc ).Sum( Math.Abs );
    public static float Sum( int n, FloatDataBlock x, int inc ) => (float) E( n, x, inc ).Sum();
    public static float SumOfSquares( int n, FloatDataBlock x, int inc ) => (float) E( n, x, inc ).Sum( a => a * a );
    public static float Variance( int n, FloatDataBlock x, int inc ) => (float) Variance( E( n, x, inc ) );
    public static float Product( int n, FloatDataBlock x, int inc ) => (float) E( n, x, inc ).Aggregate( 1.0, ( a, b ) => a * b );
    public static float NaNCount( int n, FloatDataBlock x, int inc ) => E( n, x, inc ).Count( double.IsNaN );
    public static float NaNSum( int n, FloatDataBlock x, int inc ) => (float) NoNaN( E( n, x, inc ) ).Sum();
    public static float NaNMean( int n, FloatDataBlock x, int inc ) => (float) NoNaN( E( n, x, inc ) ).Average();
    public static float NaNSumOfSquares( int n, FloatDataBlock x, int inc ) => (float) NoNaN( E( n, x, inc ) ).Sum( a => a * a );
    public static float NaNVariance( int n, FloatDataBlock x, int inc ) => (float) Variance( NoNaN( E( n, x, inc ) ) );
    public static int amax( int n, FloatDataBlock x, int inc ) => Index( E( n, x, inc ), ( a, b ) => Math.Abs( a ) > Math.Abs( b ), false );
    public static int amin( int n, FloatDataBlock x, int inc ) => Index( E( n, x, inc ), ( a, b ) => Math.Abs( a ) < Math.Abs( b ), false );
    public static int MaxIndex( int n, FloatDataBlock x, int inc ) => Index( E( n, x, inc ), ( a, b ) => a > b, false );
    public static int MinIndex( int n, FloatDataBlock x, int inc ) => Index( E( n, x, inc ), ( a, b ) => a < b, false );
    public static int NaNMaxIndex( int n, FloatDataBlock x, int inc ) => Index( E( n, x, inc ), ( a, b ) => a > b, true );
    public static int NaNMinIndex( int n, FloatDataBlock x, int inc ) => Index( E( n, x, inc ), ( a, b ) => a < b, true );
    public static float MaxValue( int n, FloatDataBlock x, int inc ) => x[MaxIndex( n, x, inc ) * inc];
    public static float MinValue( int n, FloatDataBlock x, int inc ) => x[MinIndex( n, x, inc ) * inc];
    public static float NaNMaxValue( int n, FloatDataBlock x, int inc ) => x[NaNMaxIndex( n, x, inc ) * inc];
    public static float NaNMinValue( int n, FloatDataBlock x, int inc ) => x[NaNMinIndex( n, x, inc ) * inc];
    public static void CumulativeSum( int n, FloatDataBlock x, int inc, FloatDataBlock y ) => CumulativeSum( E( n, x, inc ), ( i, v ) => y[i] = (float) v );
    public static void Delta( int n, FloatDataBlock x, int inc, FloatDataBlock y ) => Delta( E( n, x, inc ), ( a, b ) => a - b, ( i, v ) => y[i] = (float) v );

    // double
    public static double dot( int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy ) => E( n, x, incx ).Zip( E( n, y, incy ), ( a, b ) => a * b ).Sum();
    public static double asum( int n, DoubleDataBlock x, int inc ) => E( n, x, inc ).Sum( Math.Abs );
    public static double Sum( int n, DoubleDataBlock x, int inc ) => E( n, x, inc ).Sum();
    public static double SumOfSquares( int n, DoubleDataBlock x, int inc ) => E( n, x, inc ).Sum( a => a * a );
    public static double Variance( int n, DoubleDataBlock x, int inc ) => Variance( E( n, x, inc ) );
    public static double Product( int n, DoubleDataBlock x, int inc ) => E( n, x, inc ).Aggregate( 1.0, ( a, b ) => a * b );
    public static double NaNCount( int n, DoubleDataBlock x, int inc ) => E( n, x, inc ).Count( double.IsNaN );
    public static double NaNSum( int n, DoubleDataBlock x, int inc ) => NoNaN( E( n, x, inc ) ).Sum();
    public static double NaNMean( int n, DoubleDataBlock x, int inc ) => NoNaN( E( n, x, inc ) ).Average();
    public static double NaNSumOfSquares( int n, DoubleDataBlock x, int inc ) => NoNaN( E( n, x, inc ) ).Sum( a => a * a );
    public static double NaNVariance( int n, DoubleDataBlock x, int inc ) => Variance( NoNaN( E( n, x, inc ) ) );
    public static int amax( int n, DoubleDataBlock x, int inc ) => Index( E( n, x, inc ), ( a, b ) => Math.Abs( a ) > Math.Abs( b ), false );
    public static int amin( int n, DoubleDataBlock x, int inc ) => Index( E( n, x, inc ), ( a, b ) => Math.Abs( a ) < Math.Abs( b ), false );
    public static int MaxIndex( int n, DoubleDataBlock x, int inc ) => Index( E( n, x, inc ), ( a, b ) => a > b, false );
    public static int MinIndex( int n, DoubleDataBlock x, int inc ) => Index( E( n, x, inc ), ( a, b ) => a < b, false );
    public static int NaNMaxIndex( int n, DoubleDataBlock x, int inc ) => Index( E( n, x, inc ), ( a, b ) => a > b, true );
    public static int NaNMinIndex( int n, DoubleDataBlock x, int inc ) => Index( E( n, x, inc ), ( a, b ) => a < b, true );
    public static double MaxValue( int n, DoubleDataBlock x, int inc ) => x[MaxIndex( n, x, inc ) * inc];
    public static double MinValue( int n, DoubleDataBlock x, int inc ) => x[MinIndex( n, x, inc ) * inc];
    public static double NaNMaxValue( int n, DoubleDataBlock x, int inc ) => x[NaNMaxIndex( n, x, inc ) * inc];
    public static double NaNMinValue( int n, DoubleDataBlock x, int inc ) => x[NaNMinIndex( n, x, inc ) * inc];
    public static void CumulativeSum( int n, DoubleDataBlock x, int inc, DoubleDataBlock y ) => CumulativeSum( E( n, x, inc ), ( i, v ) => y[i] = v );
    public static void Delta( int n, DoubleDataBlock x, int inc, DoubleDataBlock y ) => Delta( E( n, x, inc ), ( a, b ) => a - b, ( i, v ) => y[i] = v );

    // FloatComplex
    public static FloatComplex dot( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy ) => F( Sum( E( n, x, incx ).Zip( E( n, y, incy ), ( a, b ) => a * b ) ) );
    public static FloatComplex conjdot( int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy ) => F( Sum( E( n, x, incx ).Zip( E( n, y, incy ), ( a, b ) => DoubleComplex.Conj( a ) * b ) ) );
    public static float asum( int n, FloatComplexDataBlock x, int inc ) => (float) E( n, x, inc ).Sum( DoubleComplex.Norm );
    public static int amax( int n, FloatComplexDataBlock x, int inc ) => Index( E( n, x, inc ).Select( DoubleComplex.Norm ), ( a, b ) => a > b, false );
    public static int amin( int n, FloatComplexDataBlock x, int inc ) => Index( E( n, x, inc ).Select( DoubleComplex.Norm ), ( a, b ) => a < b, false );
    public static FloatComplex Sum( int n, FloatComplexDataBlock x, int inc ) => F( Sum( E( n, x, inc ) ) );
    public static FloatComplex SumOfSquares( int n, FloatComplexDataBlock x, int inc ) => F( Sum( E( n, x, inc ).Select( a => a * a ) ) );
    public static FloatComplex Variance( int n, FloatComplexDataBlock x, int inc ) => F( Variance( E( n, x, inc ) ) );
    public static FloatComplex Product( int n, FloatComplexDataBlock x, int inc ) => F( E( n, x, inc ).Aggregate( new DoubleComplex( 1.0, 0.0 ), ( a, b ) => a * b ) );
    public static void Delta( int n, FloatComplexDataBlock x, int inc, FloatComplexDataBlock y ) => Delta( E( n, x, inc ), ( a, b ) => a - b, ( i, v ) => y[i] = F( v ) );

    // DoubleComplex
    public static DoubleComplex dot( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy ) => Sum( E( n, x, incx ).Zip( E( n, y, incy ), ( a, b ) => a * b ) );
    public static DoubleComplex conjdot( int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy ) => Sum( E( n, x, incx ).Zip( E( n, y, incy ), ( a, b ) => DoubleComplex.Conj( a ) * b ) );
    public static double asum( int n, DoubleComplexDataBlock x, int inc ) => E( n, x, inc ).Sum( DoubleComplex.Norm );
    public static int amax( int n, DoubleComplexDataBlock x, int inc ) => Index( E( n, x, inc ).Select( DoubleComplex.Norm ), ( a, b ) => a > b, false );
    public static int amin( int n, DoubleComplexDataBlock x, int inc ) => Index( E( n, x, inc ).Select( DoubleComplex.Norm ), ( a, b ) => a < b, false );
    public static DoubleComplex Sum( int n, DoubleComplexDataBlock x, int inc ) => Sum( E( n, x, inc ) );
    public static DoubleComplex SumOfSquares( int n, DoubleComplexDataBlock x, int inc ) => Sum( E( n, x, inc ).Select( a => a * a ) );
    public static DoubleComplex Variance( int n, DoubleComplexDataBlock x, int inc ) => Variance( E( n, x, inc ) );
    public static DoubleComplex Product( int n, DoubleComplexDataBlock x, int inc ) => E( n, x, inc ).Aggregate( new DoubleComplex( 1.0, 0.0 ), ( a, b ) => a * b );
    public static void Delta( int n, DoubleComplexDataBlock x, int inc, DoubleComplexDataBlock y ) => Delta( E( n, x, inc ), ( a, b ) => a - b, ( i, v ) => y[i] = v );

    #endregion

    #region Least squares

    /// <summary>
    /// Least squares by complete orthogonal factorization. Householder QR with column pivoting
    /// gives A P = Q [R11 R12; 0 0], where R11 has the order of the rank; a QR factorization of
    /// [R11 R12] conjugate-transposed then gives the minimum-norm solution. b holds the m
    /// right-hand-side values on entry and the n solution values on exit. Returns the rank, or -i
    /// when argument i is illegal.
    /// </summary>
    public static int LeastSquareCO( int m, int n, int nrhs, DoubleDataBlock a, int lda, DoubleDataBlock b, int ldb, int[] jpvt, double tolerance )
    {
      DoubleComplex[] x = new DoubleComplex[Math.Max( m, n )];
      for ( int i = 0; i < m; i++ ) x[i] = b[i];
      int rank = LeastSquareCO( m, n, nrhs, ( i, j ) => a[i + j * lda], lda, x, ldb, jpvt, tolerance, 2.220446049250313e-16 );
      for ( int i = 0; rank >= 0 && i < n; i++ ) b[i] = x[i].Real;
      return rank;
    }
    public static int LeastSquareCO( int m, int n, int nrhs, FloatDataBlock a, int lda, FloatDataBlock b, int ldb, int[] jpvt, float tolerance )
    {
      DoubleComplex[] x = new DoubleComplex[Math.Max( m, n )];
      for ( int i = 0; i < m; i++ ) x[i] = b[i];
      int rank = LeastSquareCO( m, n, nrhs, ( i, j ) => a[i + j * lda], lda, x, ldb, jpvt, tolerance, 1.1920929e-7 );
      for ( int i = 0; rank >= 0 && i < n; i++ ) b[i] = (float) x[i].Real;
      return rank;
    }
    public static int LeastSquareCO( int m, int n, int nrhs, FloatComplexDataBlock a, int lda, FloatComplexDataBlock b, int ldb, int[] jpvt, float tolerance )
    {
      DoubleComplex[] x = new DoubleComplex[Math.Max( m, n )];
      for ( int i = 0; i < m; i++ ) x[i] = b[i];
      int rank = LeastSquareCO( m, n, nrhs, ( i, j ) => a[i + j * lda], lda, x, ldb, jpvt, tolerance, 1.1920929e-7 );
      for ( int i = 0; rank >= 0 && i < n; i++ ) b[i] = F( x[i] );
      return rank;
    }

    private static int LeastSquareCO( int m, int n, int nrhs, Func<int, int, DoubleComplex> a, int lda, DoubleComplex[] b, int ldb,
      int[] jpvt, double tolerance, double eps )
    {
      if ( m < 0 ) return -1;
      if ( n < 0 ) return -2;
      if ( nrhs != 1 ) return -3;
      if ( lda < Math.Max( 1, m ) ) return -5;
      if ( ldb < Math.Max( 1, Math.Max( m, n ) ) ) return -7;
      if ( jpvt.Length < n ) return -8;

      // Columns of A, pivoted by norm and reduced by reflections that are also applied to b.
      DoubleComplex[][] cols = new DoubleComplex[n][];
      double normA = 0.0;
      for ( int j = 0; j < n; j++ )
      {
        cols[j] = new DoubleComplex[m];
        for ( int i = 0; i < m; i++ )
        {
          cols[j][i] = a( i, j );
          normA = Math.Max( normA, DoubleComplex.Norm( cols[j][i] ) );
        }
        jpvt[j] = j;
      }
      int steps = Math.Min( m, n );
      for ( int k = 0; k < steps; k++ )
      {
        int p = k;
        for ( int j = k + 1; j < n; j++ )
          if ( SquaredNorm( cols[j], k ) > SquaredNorm( cols[p], k ) ) p = j;
        DoubleComplex[] c = cols[k]; cols[k] = cols[p]; cols[p] = c;
        int t = jpvt[k]; jpvt[k] = jpvt[p]; jpvt[p] = t;
        DoubleComplex[] v = Reflector( cols[k], k );
        for ( int j = k; j < n; j++ ) Reflect( v, cols[j] );
        Reflect( v, b );
      }

      // The rank counts the leading diagonal entries that the tolerance does not treat as zero.
      if ( tolerance <= 0.0 )
        tolerance = eps * Math.Pow( 2.0, Math.Floor( Math.Log( Math.Max( Math.Max( m, n ), normA ), 2.0 ) ) + 1.0 );
      int rank = 0;
      while ( rank < steps && DoubleComplex.Norm( cols[rank][rank] ) > tolerance * DoubleComplex.Norm( cols[0][0] ) ) rank++;

      // T = [R11 R12] is rank x n. Factor its conjugate transpose as Q2 R2, so that T z = c is
      // R2^H w = c with w = Q2^H z; the minimum-norm z is Q2 [w; 0].
      DoubleComplex[][] tcols = new DoubleComplex[rank][];
      for ( int i = 0; i < rank; i++ )
      {
        tcols[i] = new DoubleComplex[n];
        for ( int j = i; j < n; j++ ) tcols[i][j] = DoubleComplex.Conj( cols[j][i] );
      }
      DoubleComplex[][] reflectors = new DoubleComplex[rank][];
      for ( int i = 0; i < rank; i++ )
      {
        reflectors[i] = Reflector( tcols[i], i );
        for ( int j = i; j < rank; j++ ) Reflect( reflectors[i], tcols[j] );
      }
      DoubleComplex[] z = new DoubleComplex[n];
      for ( int i = 0; i < rank; i++ )
      {
        DoubleComplex s = b[i];
        for ( int l = 0; l < i; l++ ) s -= DoubleComplex.Conj( tcols[i][l] ) * z[l];
        z[i] = s / DoubleComplex.Conj( tcols[i][i] );
      }
      for ( int i = rank - 1; i >= 0; i-- ) Reflect( reflectors[i], z );
      for ( int j = 0; j < n; j++ ) b[jpvt[j]] = z[j];
      return rank;
    }

    private static double SquaredNorm( DoubleComplex[] x, int from )
    {
      double s = 0.0;
      for ( int i = from; i < x.Length; i++ ) s += x[i].Real * x[i].Real + x[i].Imag * x[i].Imag;
      return s;
    }

    // Householder vector v, zero above row k, whose reflection I - 2 v v^H / (v^H v) maps x's
    // entries from row k down onto row k alone.
    private static DoubleComplex[] Reflector( DoubleComplex[] x, int k )
    {
      DoubleComplex[] v = new DoubleComplex[x.Length];
      double norm = Math.Sqrt( SquaredNorm( x, k ) );
      if ( norm == 0.0 ) return v;
      double size = DoubleComplex.Norm( x[k] );
      DoubleComplex beta = size == 0.0 ? new DoubleComplex( -norm, 0.0 ) : -( x[k] / size ) * norm;
      for ( int i = k; i < x.Length; i++ ) v[i] = x[i];
      v[k] = x[k] - beta;
      return v;
    }

    private static void Reflect( DoubleComplex[] v, DoubleComplex[] x )
    {
      double vv = SquaredNorm( v, 0 );
      if ( vv == 0.0 ) return;
      DoubleComplex s = new DoubleComplex( 0.0, 0.0 );
      for ( int i = 0; i < v.Length; i++ ) s += DoubleComplex.Conj( v[i] ) * x[i];
      s = s * ( 2.0 / vv );
      for ( int i = 0; i < v.Length; i++ ) x[i] -= s * v[i];
    }

    #endregion
  }
}
