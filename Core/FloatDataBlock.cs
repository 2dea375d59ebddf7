/*
 * Pairs a float array with an offset, so containers can share one array while each starts at its
 * own position. Only the reference and the offset are stored, so copies of a block alias the same
 * elements. The indexer adds the offset to each position, and Length counts from the offset to the
 * array's end.
 */
using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A block of Float type numeric data.
  /// </summary>
  /// <remarks>
  /// Data blocks make it possible to share one underlying array between
  /// several containers, each holding its own offset into that array.
  /// </remarks>
  public struct FloatDataBlock {

    float[] data_;
    int offset_;

    /// <summary>
    /// Constructs a <see cref="FloatDataBlock"/> with the given length.
    /// </summary>
    /// <param name="length">Length of the block.</param>
    public FloatDataBlock(int length) {
      // A negative length throws OverflowException at the allocation. New elements start at 0.
      data_ = new float[length];
      offset_ = 0;
    }

    /// <summary>
    /// Constructs a <see cref="FloatDataBlock"/> from the given array.
    /// </summary>
    /// <param name="data">Underlying data array.</param>
    /// <param name="offset">Offset into the underlying data array.</param>
    public FloatDataBlock(float[] data, int offset) {
      data_ = data;
      offset_ = offset;
    }
    /// <summary>
    /// Constructs a <see cref="FloatDataBlock"/> given a block
    /// and an additional offset.
    /// </summary>
    /// <param name="block">A <see cref="FloatDataBlock"/>.</param>
    /// <param name="offsetIncrement">Offset addition.</param>
    public FloatDataBlock(FloatDataBlock block, int offsetIncrement) {
      data_ = block.data_;
      // Adds the increment to the existing offset over the same array, so offset 4 plus 1 makes
      // element 0 data_[5].
      offset_ = block.offset_ + offsetIncrement;
    }

    /// <summary>
    /// Underlying data array.
    /// </summary>
    public float[] Data {
      get { return data_; } 
    }

    /// <summary>
    /// Length of data block.
    /// </summary>
    public int Length {
      get {
        if ( data_ == null ) return 0;
        // An 8-element array at offset 2 gives 6; a null array, as in default(FloatDataBlock),
        // reports 0.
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
    /// <returns>The <see cref="float"/> value at the
    /// specified position.</returns>
    public float this[int pos] {
      // Only the array's own bounds are checked, so pos 1 at offset 2 reads data_[3].
      get { return data_[offset_+pos]; }
      set { data_[offset_+pos] = value; }
    }
  }
}
