/*
 * Lets matrices, vectors and other containers share one double array while each begins at its own
 * offset. The struct stores only the array reference and the offset, so copies alias the same
 * elements, and a write through any copy is visible through all of them. Indexing adds the offset
 * to each position, and Length counts the elements from the offset to the array's end.
 */
using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A block of Double type numeric data.
  /// </summary>
  /// <remarks>
  /// Sometimes data blocks and views of data blocks belong to containers of
  /// different types at the same time. For example, a 
  /// <see cref="CenterSpace.NMath.Core.DoubleMatrix"/> column can also be
  /// a <see cref="CenterSpace.NMath.Core.DoubleVector"/>. As another
  /// example, a band of <see cref="CenterSpace.NMath.Core.DoubleSymBandMatrix"/>
  /// can be also be a <see cref="CenterSpace.NMath.Core.DoubleMatrix"/> at
  /// the same time. The <see cref="DoubleDataBlock"/> structure makes it possible
  /// to conveniently share data between container types by simply passing
  /// the CLR object that has an accessor method for a <see cref="DoubleDataBlock"/>:
  /// see <see cref="CenterSpace.NMath.Core.DoubleVector.DataBlock"/>.
  /// </remarks>
  public struct DoubleDataBlock {

    /// <summary>
    /// Null only in a default-constructed block; Length then reports 0 and indexing throws
    /// NullReferenceException.
    /// </summary>
    double[] data_;
    /// <summary>
    /// The array index of this block's element 0. Nothing checks it against the array's length.
    /// </summary>
    int offset_;

    /// <summary>
    /// Constructs a <see cref="DoubleDataBlock"/> with the given length.
    /// </summary>
    /// <param name="length">Length of the block.</param>
    public DoubleDataBlock(int length) {
      // The allocation rejects a negative length with OverflowException. Elements start at 0.0.
      data_ = new double[length];
      offset_ = 0;
    }

    /// <summary>
    /// Constructs a <see cref="DoubleDataBlock"/> from the given array.
    /// </summary>
    /// <param name="data">Underlying data array.</param>
    /// <param name="offset">Offset into the underlying data array.</param>
    public DoubleDataBlock(double[] data, int offset) {
      // Keeps the caller's array by reference and does not check offset against its bounds.
      data_ = data;
      offset_ = offset;
    }
    /// <summary>
    /// Constructs a <see cref="DoubleDataBlock"/> given a block
    /// and an additional offset.
    /// </summary>
    /// <remarks>
    /// This constructor is normally used to create a view
    /// of a flat data block. For example, this constructor 
    /// could be used to implement a data block view
    /// on every fifth element of a flat data block.
    /// </remarks>
    /// <param name="block">A <see cref="DoubleDataBlock"/>.</param>
    /// <param name="offsetIncrement">Offset addition.</param>
    public DoubleDataBlock(DoubleDataBlock block, int offsetIncrement) {
      data_ = block.data_;
      // Offset 2 plus increment 3 puts element 0 at data_[5]. A negative increment moves the start
      // back toward the front of the array.
      offset_ = block.offset_ + offsetIncrement;
    }

    /// <summary>
    /// Underlying data array.
    /// </summary>
    public double[] Data {
      get { return data_; } 
    }

    /// <summary>
    /// Length of data block.
    /// </summary>
    public int Length {
      get {
        if ( data_ == null ) return 0;
        // A 6-element array at offset 5 gives 1; at offset 6 it gives 0.
        return data_.Length - offset_;
      } 
    }

    /// <summary>
    /// Offset into data array.
    /// </summary>
    public int Offset {
      get { return offset_; }
    }

    /// <summary>
    /// Indexer into data block.
    /// </summary>
    /// <param name="pos">Position in data block.</param>
    /// <returns>The <see cref="double"/> value at the
    /// specified position.</returns>
    public double this[int pos] {
      // pos is not checked against Length. Only the array's bounds are enforced, so a position
      // outside the array throws IndexOutOfRangeException.
      get { return data_[offset_+pos]; }
      // The write goes into the shared array, so every container built on the same array sees it.
      set { data_[offset_+pos] = value; }
    }
  }
}
