/*
 * Lets a slice be given by its first and last index instead of by an element count. The override
 * of Set(int, int, int) reads its second argument as an end index and derives numElements_ from
 * it. The constructors taking Position values reuse Slice's marker-based Set overloads.
 */
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Core
{
  #region Class Range :Slice

  /// <summary>
  /// An easy way to construct slices, especially when
  /// the range is dynamic.
  /// </summary>
  public class Range : Slice
  {
    #region Constructors

    /// <overloads>
    /// <summary>
    /// Constructs a range.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Constructs a range.
    /// </summary>
    /// <param name="start">Starting range index.</param>
    /// <param name="end">Ending range index.</param>
    public Range(int start, int end)
      : this(start, end, DEFAULT_STRIDE)
    { }

    /// <summary>
    /// Constructs a range with a stride.
    /// </summary>
    /// <param name="start">Starting range index.</param>
    /// <param name="end">Ending range index.</param>
    /// <param name="stride">Stride for the range.</param>
    public Range(int start, int end, int stride)
    {
      // Dispatches to the override below, so the second argument is an end index.
      Set(start, end, stride);
    }

    ///<include file='DocInclude.xml' path='docs/dmisc[@name="Range.Constructors-End"]'/>
    ///<seealso cref="Position"/>
    public Range(int start, Position position)
      : this(start, position, DEFAULT_STRIDE)
    { }

    ///<include file='DocInclude.xml' path='docs/dmisc[@name="Range.Constructors-WithStride-End"]'/>
    ///<seealso cref="Position"/>
    public Range(int start, Position position, int stride)
    {
      Set(start, position, stride);
    }

    ///<include file='DocInclude.xml' path='docs/dmisc[@name="Range.Constructors-Both"]'/>
    ///<seealso cref="Position"/>
    public Range(Position position1, Position position2)
    {
      // For the three pairs that run backward (midpoint to beginning, end to midpoint and end to
      // beginning) the default stride is flipped to -1, because Set rejects a positive stride for
      // them.
      int stride = DEFAULT_STRIDE;
      if((position1 == Position.MidPoint && position2 == Position.Beginning) ||
        (position1 == Position.End && position2 == Position.MidPoint) ||
        (position1 == Position.End && position2 == Position.Beginning))
        stride = -1;
      Set(position1, position2, stride);
    }

    ///<include file='DocInclude.xml' path='docs/dmisc[@name="Range.Constructors-Both-WithStride"]'/>
    /// <seealso cref="Position"/>
    /// <seealso cref="Set( Position, Position, int )"/>
    public Range(Position position1, Position position2, int stride)
    {
      Set(position1, position2, stride);
    }
    #endregion

    #region Properties

    ///<overloads>
    /// <summary>
    /// Returns range going from start to end.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Returns range going from start to end with default stride.
    /// </summary>
    /// <value><code>new Range( 0, Position.End )</code></value>
    public static Range All
    {
      // Set(0, Position.End, 1) stores end_ and numElements_ as -1 markers, so the length resolves
      // to the whole vector, for example 10 elements for a length of 10.
      get { return new Range(0, Position.End); }
    }
    #endregion


    #region Public Functions
    /// <summary>
    /// Sets the range start, end, and stride.
    /// </summary>
    /// <param name="start">Initial index of the range.</param>
    /// <param name="end">Final index of the range.</param>
    /// <param name="stride">Stride for the range.</param>
    /// <exception cref="InvalidArgumentException">
    /// Start must be a non-negative numer.@
    /// End must be a non-negative numer.@
    /// Stride cannot be zero.@
    /// If Start is less then end, stride must be positive.@
    /// If Start is greater then end, stride must be negative.@
    /// </exception>
    public override void Set(int start, int end, int stride)
    {
      if(start < 0)
        throw new InvalidArgumentException("Start value of " + start +
          " is invalid.  It must be a non-negative integer");

      if(stride == 0)
        throw new InvalidArgumentException("Stride cannot be zero.");

      if(end < 0)
        throw new InvalidArgumentException("End value of " + end +
          " is invalid.  It must be a non-negative value integer");

      // The stride must move from start toward end. Equal start and end are accepted with either
      // sign and give one element.
      if((start < end && stride < 0) ||
        (start > end && stride > 0))
        throw new InvalidArgumentException("Start is " + start + " and end is " +
          end + ".  This is not valid for a stride of " + stride + ".");

      start_ = start;
      end_ = end;
      stride_ = stride;
      // Integer division rounds down, so an end that does not land on the stride is left out, and
      // end_ keeps the given value rather than the last index reached: start 1, end 8 and stride 3
      // give 7/3 + 1 = 3 elements, indices 1, 4 and 7.
      numElements_ = (end_ - start_)/stride_ + 1;
    }
    #endregion
  }
  #endregion
}
