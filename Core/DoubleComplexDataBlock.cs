/*
 * Lets several containers address one DoubleComplex array through their own starting offsets. Only
 * the array reference and the offset are stored, so copying the struct makes another view of the
 * same elements, not a copy of them. Every access adds the offset to the requested position, and
 * Length measures from that offset to the array's end.
 */
using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A block of DoubleComplex type numeric data.
  /// </summary>
  /// <remarks>
  /// Sometimes data blocks and views of data blocks belong to containers of
  /// different types at the same time. For example, a 
  /// <see cref="CenterSpace.NMath.Core.DoubleComplexMatrix"/> column can also be
  /// a <see cref="CenterSpace.NMath.Core.DoubleComplexVector"/>. As another
  /// example, a band of <see cref="CenterSpace.NMath.Core.DoubleComplexSymBandMatrix"/>
  /// can be also be a <see cref="CenterSpace.NMath.Core.DoubleComplexMatrix"/> at
  /// the same time. The <see cref="DoubleComplexDataBlock"/> structure makes it possible
  /// to conveniently share data between container types by simply passing
  /// the CLR object that has an accessor method for a <see cref="DoubleComplexDataBlock"/>:
  /// see <see cref="CenterSpace.NMath.Core.DoubleComplexVector.DataBlock"/>.
  /// </remarks>
  public struct DoubleComplexDataBlock {

    /// <summary>
    /// Shared storage. It is null in default(DoubleComplexDataBlock), which then reports Length 0
    /// and throws NullReferenceException on any indexing.
    /// </summary>
    DoubleComplex[] data_;
    int offset_;

    /// <summary>
    /// Constructs a <see cref="DoubleComplexDataBlock"/> with the given length.
    /// </summary>
    /// <param name="length">Length of the block.</param>
    public DoubleComplexDataBlock(int length) {
      // A negative length fails the allocation with OverflowException. All elements start as
      // (0,0).
      data_ = new DoubleComplex[length];
      offset_ = 0;
    }

    /// <summary>
    /// Constructs a <see cref="DoubleComplexDataBlock"/> from the given array.
    /// </summary>
    /// <param name="data">Underlying data array.</param>
    /// <param name="offset">Offset into the underlying data array.</param>
    public DoubleComplexDataBlock(DoubleComplex[] data, int offset) {
      // There is no copy and no range check: the block aliases the caller's array, starting at
      // offset.
      data_ = data;
      offset_ = offset;
    }
    /// <summary>
    /// Constructs a <see cref="DoubleComplexDataBlock"/> given a block
    /// and an additional offset.
    /// </summary>
    /// <remarks>
    /// This constructor is normally used to create a view
    /// of a flat data block. For example, this constructor 
    /// could be used to implement a data block view
    /// on every fifth element of a flat data block.
    /// </remarks>
    /// <param name="block">A <see cref="DoubleComplexDataBlock"/>.</param>
    /// <param name="offsetIncrement">Offset addition.</param>
    public DoubleComplexDataBlock(DoubleComplexDataBlock block, int offsetIncrement) {
      data_ = block.data_;
      // Offsets add up through nested views, so base offset 10 with increment 4 makes element 0
      // data_[14].
      offset_ = block.offset_ + offsetIncrement;
    }

    /// <summary>
    /// Underlying data array.
    /// </summary>
    public DoubleComplex[] Data {
      get { return data_; } 
    }

    /// <summary>
    /// Length of data block.
    /// </summary>
    public int Length {
      get {
        if ( data_ == null ) return 0;
        // A 12-element array at offset 4 has length 8. An offset beyond the end gives a negative
        // result.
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
    /// <returns>The <see cref="DoubleComplex"/> value at the
    /// specified position.</returns>
    public DoubleComplex this[int pos] {
      // Position 2 at offset 4 reads data_[6]; the array's own bounds check is the only check.
      get { return data_[offset_+pos]; }
      // Stores into the shared array, so every view over it sees the change.
      set { data_[offset_+pos] = value; }
    }
  }
}
