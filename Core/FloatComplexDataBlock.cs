/*
 * Pairs a FloatComplex array with a starting offset, so several containers can address the same
 * storage from different origins. The struct stores only the array reference and the offset, so
 * copying a block copies neither the elements nor the array, and every copy reads and writes the
 * same elements. Length counts from the offset to the array's end, and the indexer adds the offset
 * to each position before touching the array.
 */
using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A block of FloatComplex type numeric data.
  /// </summary>
  /// <remarks>
  /// Sometimes data blocks and views of data blocks belong to containers of
  /// different types at the same time. For example, a 
  /// <see cref="CenterSpace.NMath.Core.FloatComplexMatrix"/> column can also be
  /// a <see cref="CenterSpace.NMath.Core.FloatComplexVector"/>. As another
  /// example, a band of <see cref="CenterSpace.NMath.Core.FloatComplexSymBandMatrix"/>
  /// can be also be a <see cref="CenterSpace.NMath.Core.FloatComplexMatrix"/> at
  /// the same time. The <see cref="FloatComplexDataBlock"/> structure makes it possible
  /// to conveniently share data between container types by simply passing
  /// the CLR object that has an accessor method for a <see cref="FloatComplexDataBlock"/>:
  /// see <see cref="CenterSpace.NMath.Core.FloatComplexVector.DataBlock"/>.
  /// </remarks>
  public struct FloatComplexDataBlock {

    /// <summary>
    /// Shared storage. It is null in a default-constructed block; Length then reports 0 and any
    /// indexing throws NullReferenceException.
    /// </summary>
    FloatComplex[] data_;
    /// <summary>
    /// The index in data_ of this block's element 0. It is never checked against the array length.
    /// </summary>
    int offset_;

    /// <summary>
    /// Constructs a <see cref="FloatComplexDataBlock"/> with the given length.
    /// </summary>
    /// <param name="length">Length of the block.</param>
    public FloatComplexDataBlock(int length) {
      // The allocation throws OverflowException for a negative length such as -1. New elements
      // start as (0,0).
      data_ = new FloatComplex[length];
      offset_ = 0;
    }

    /// <summary>
    /// Constructs a <see cref="FloatComplexDataBlock"/> from the given array.
    /// </summary>
    /// <param name="data">Underlying data array.</param>
    /// <param name="offset">Offset into the underlying data array.</param>
    public FloatComplexDataBlock(FloatComplex[] data, int offset) {
      // The array is kept by reference, not copied, so writes through the block change the
      // caller's array and the caller's writes show through the block.
      data_ = data;
      offset_ = offset;
    }
    /// <summary>
    /// Constructs a <see cref="FloatComplexDataBlock"/> given a block
    /// and an additional offset.
    /// </summary>
    /// <remarks>
    /// This constructor is normally used to create a view
    /// of a flat data block. For example, this constructor 
    /// could be used to implement a data block view
    /// on every fifth element of a flat data block.
    /// </remarks>
    /// <param name="block">A <see cref="FloatComplexDataBlock"/>.</param>
    /// <param name="offsetIncrement">Offset addition.</param>
    public FloatComplexDataBlock(FloatComplexDataBlock block, int offsetIncrement) {
      data_ = block.data_;
      // Offsets add up, so a block at offset 3 given increment 2 starts at data_[5]. Only the
      // start moves; a view has no stride of its own, so any step between elements is left to the
      // caller's index arithmetic.
      offset_ = block.offset_ + offsetIncrement;
    }

    /// <summary>
    /// Underlying data array.
    /// </summary>
    public FloatComplex[] Data {
      get { return data_; } 
    }

    /// <summary>
    /// Length of data block.
    /// </summary>
    public int Length {
      get {
        if ( data_ == null ) return 0;
        // Counts the elements from the offset to the end, so a 10-element array at offset 3 gives
        // 7. An offset past the end gives a negative value.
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
    /// <returns>The <see cref="FloatComplex"/> value at the
    /// specified position.</returns>
    public FloatComplex this[int pos] {
      // pos is relative to the offset, so block[0] is data_[offset_]. A position outside the array
      // throws the array's own IndexOutOfRangeException.
      get { return data_[offset_+pos]; }
      // Writes land in the shared array, so every block and container over that array sees them.
      set { data_[offset_+pos] = value; }
    }
  }
}
