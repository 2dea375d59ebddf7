/*
 * Describes which elements of a vector, or of one matrix dimension, a view uses: a start index, an
 * end index, a stride and an element count. Besides fixed indices, start_ and end_ may hold
 * markers that are resolved only once the viewed length is known: 0 for the beginning, -1 for the
 * last element and -2 for the midpoint (len + 1)/2 - 1. When a marker is used, numElements_ is
 * negative too. Begin and Length resolve the markers for a given length, and the Set overloads
 * validate their arguments before storing them. Range derives from this class and overrides the
 * three-integer Set.
 */
using System;

namespace CenterSpace.NMath.Core
{
  #region Slice

  /// <include file='DocInclude.xml' path='docs/dstruct[@name="VectorView.Slice"]'/>
  /// <include file='DocInclude.xml' path='docs/dstruct[@name="Slice - Elements Chosen"]/*'/>
  public class Slice
  {
    #region Protected Members and Constructors

    /// <summary>
    /// numElements_ -1 marks a count that Length must compute from the viewed length.
    /// </summary>
    protected int start_ = 0, numElements_ = -1,
      stride_ = DEFAULT_STRIDE, end_ = 0;

    /// <summary>
    /// Stride used by the constructors that take none, both here and in Range.
    /// </summary>
    static protected int DEFAULT_STRIDE = 1;

    // Used by the All static property.
    protected Slice() { }

    #endregion

    #region Constructors

    /// <summary>
    /// Constructs a Slice.
    /// </summary>
    /// <param name="start">
    /// Index to the start of the slice.
    /// </param>
    /// <param name="numElements">
    /// Number of elements in the slice.
    /// </param>
    public Slice(int start, int numElements)
      : this(start, numElements, DEFAULT_STRIDE)
    { }

    /// <summary>
    /// Constructs a Slice with a stride.
    /// </summary>
    /// <param name="start">
    /// Index to the start of the slice.
    /// </param>
    /// <param name="numElements">
    /// Number of elements in the slice.
    /// </param>
    /// <param name="stride">
    /// Stride for the slice.  A negative stride
    /// means the slice will go backwards from the start.
    /// </param>
    public Slice(int start, int numElements, int stride)
    {
      // Construction goes through Set, so an invalid start, count or stride throws before the
      // object exists.
      Set(start, numElements, stride);
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets the index to the start of the slice.
    /// </summary>
    public int Start
    {
      get { return start_; }
    }

    /// <summary>
    /// Gets the index to the end of the view.  The end is defined as the
    /// index of the last element referenced by this view, so it is always
    /// less than or equal to the length of the original view.
    /// </summary>
    public int End
    {
      // Negative when the end is a marker: -1 for the last element, -2 for the midpoint.
      get { return end_; }
    }

    /// <summary>
    /// Gets the number of elements in the view.
    /// </summary>
    public int NumElements
    {
      // Negative when the count depends on the viewed length; Length(len) gives the resolved
      // count.
      get { return numElements_; }
    }

    /// <summary>
    /// Gets the stride between rows of the view.
    /// </summary>
    public int Stride
    {
      get { return stride_; }
    }

    /// <summary>
    /// Returns Slice( 0, -1, 1 ), which refers to all the elements
    /// of a view.
    /// </summary>
    public static Slice All
    {
      get
      {
        // Built through the protected constructor, which bypasses Set's requirement of a positive
        // count, so end_ and numElements_ can both hold the -1 marker. Each access returns a new
        // object, so changing one result does not affect later ones.
        Slice s = new Slice();
        s.start_ = 0;
        s.end_ = -1;
        s.numElements_ = -1;
        s.stride_ = 1;
        return s;
      }
    }
    #endregion

    #region Public Functions

    ///<overloads>
    /// <summary>
    /// Returns the length of the slice.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Returns the length of the slice.
    /// </summary>
    /// <param name="len">Length of the vector being viewed.</param>
    public virtual int Length(int len)
    {
      // length starts at -1 and is returned unchanged when a case finds that the stride points
      // away from the target, for example a fixed start beyond len with a positive stride.
      int length = -1;
      // A non-positive len gives nothing to resolve against, so the stored count is returned,
      // possibly a negative marker.
      if(len <= 0)
        length = numElements_;
      else
      {
        int t;
        switch(start_)
        {
          // Start at the beginning; a fixed start of 0 falls into the same case.
          case 0:
            switch(end_)
            {
              case 0:
                length = 1;
                break;
              case -2:
                // Beginning to midpoint: with len 10 the midpoint is 4, so stride 1 gives (11/2 -
                // 1)/1 + 1 = 5 elements, indices 0 to 4.
                length = ((len + 1)/2 - 1)/stride_ + 1;
                break;
              case -1:
                // Beginning to end: len 10 and stride 3 give 9/3 + 1 = 4 elements, indices 0, 3, 6
                // and 9.
                length = (len - 1)/stride_ + 1;
                break;
              // A fixed end was already counted by Set, so the stored numElements_ applies.
              default:
                length = numElements_;
                break;
            }
            break;
          case -2:
            switch(end_)
            {
              case 0:
                // Midpoint back to the beginning. The stride is negative here, so it is negated to
                // count the steps.
                length = ((len + 1)/2 - 1)/-stride_ + 1;
                break;
              case -2:
                length = 1;
                break;
              case -1:
                // Midpoint to end: len 10 gives (10 - 5)/1 + 1 = 6 elements, indices 4 to 9.
                length = (len - (len + 1)/2)/stride_ + 1;
                break;
              default:
                // Midpoint to a fixed end: a count is produced only when the stride moves toward
                // end_; otherwise length stays -1.
                t = (len + 1)/2 - 1;
                if((stride_ > 0 && end_ >= t) ||
                  (stride_ < 0 && end_ <= t))
                  length = (end_ - t)/stride_ + 1;
                break;
            }
            break;
          case -1:
            switch(end_)
            {
              case 0:
                // End back to the beginning with a negative stride: len 10 and stride -1 give 10
                // elements, indices 9 down to 0.
                length = (len - 1)/-stride_ + 1;
                break;
              case -2:
                // End back to the midpoint: len 10 and stride -2 give (10 - 5)/2 + 1 = 3 elements,
                // indices 9, 7 and 5.
                length = (len - (len + 1)/2)/-stride_ + 1;
                break;
              case -1:
                length = 1;
                break;
              default:
                if(stride_ >= 0)
                  length = 1;
                else
                  length = (len - 1 - end_)/-stride_ + 1;
                break;
            }
            break;
          default:
            switch(end_)
            {
              case 0:
                length = numElements_;
                break;
              case -2:
                // Fixed start to the midpoint, counted only when the stride points toward the
                // midpoint.
                t = (len + 1)/2 - 1;
                if((stride_ > 0 && t >= start_) ||
                  (stride_ < 0 && t <= start_))
                  length = (t - start_)/stride_ + 1;
                break;
              case -1:
                // Fixed start to the end. With a positive stride the start must lie inside the
                // vector, otherwise length stays -1: len 10, start 2 and stride 3 give 7/3 + 1 = 3
                // elements, indices 2, 5 and 8. A negative stride counts down from start_ to index
                // 0.
                if(stride_ >= 0)
                {
                  if(len > start_)
                    length = (len - start_ - 1)/stride_ + 1;
                }
                else
                  length = start_/-stride_ + 1;
                break;
              default:
                length = numElements_;
                break;
            }
            break;
        }
      }
      return length;
    }

    /// <summary>
    /// Returns the actual start of a slice, taking into account
    /// dynamic specifications for the start.
    /// </summary>
    /// <param name="len">Length of the vector being viewed.</param>
    public virtual int Begin(int len)
    {
      // A fixed start is returned as it is, while the markers resolve against len: len 10 gives 4
      // for the midpoint and 9 for the end.
      int t = start_;
      switch(start_)
      {
        case 0:
          t = 0;
          break;
        case -2:
          t = (len + 1)/2 - 1;
          break;
        case -1:
          t = len - 1;
          break;
      }
      return t;
    }

    /// <overloads>
    /// <summary>
    /// Sets the slice start number of elements, and stride.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Sets the slice start number of elements, and stride.
    /// </summary>
    /// <param name="start">
    /// Index to the start of the slice.
    /// </param>
    /// <param name="numElements">
    /// Number of elements in the slice.
    /// </param>
    /// <param name="stride">
    /// Stride for the slice.  A negative stride
    /// means the slice will go backwords from the start.
    /// </param>
    /// <exception cref="InvalidArgumentException">
    /// Start must be a non-negative numer.@
    /// Number of elements must be a positive number.@
    /// Stride cannot be zero.@
    /// Computed end must be non-negative.
    /// </exception>
    public virtual void Set(int start, int numElements, int stride)
    {
      if(start < 0)
        throw new InvalidArgumentException("Start value of " + start +
          " is invalid.  It must be a non-negative integer");

      if(numElements <= 0)
        throw new InvalidArgumentException("Number of elements was " + numElements +
          ".  It must be a positive number");

      if(stride == 0)
        throw new InvalidArgumentException("Stride cannot be zero.");

      // The last index reached is computed up front so that a backward slice cannot run below 0.
      // Start 5, three elements and stride -2 end at 1; start 2 with the same count and stride
      // would end at -2 and throw.
      int calcEnd = start + (numElements - 1)*stride;
      if(calcEnd < 0)
        throw new InvalidArgumentException("Start of " + start +
          ", numElements of " + numElements + " and stride of " + stride +
          " would result in a negative ending point.");

      // Fields are assigned only after every check passes, so a call that throws leaves the slice
      // unchanged.
      start_ = start;
      numElements_ = numElements;
      stride_ = stride;
      end_ = calcEnd;
    }

    ///<include file='DocInclude.xml' path='docs/dmisc[@name="Slice.Set-Start"]'/>
    /// <exception cref="InvalidArgumentException">
    /// Start index must be non-negative.@
    /// Stride cannot be zero.@
    /// If user wants elements from start to beginning,
    /// stride must be negative.@
    /// If user wants elements from start to end,
    /// stride must be positive.
    /// </exception>
    public void Set(int start, Position position, int stride)
    {
      if(start < 0)
        throw new InvalidArgumentException("Start value of " + start +
          " is invalid.  It must be a non-negative integer");

      if(stride == 0)
        throw new InvalidArgumentException("Stride cannot be zero.");

      if(position == Position.Beginning)
      {
        // Running to the beginning from a start above 0 requires a negative stride; from start 0
        // any stride gives the single element 0.
        if(stride > 0 && start > 0)
          throw new InvalidArgumentException("Stride of " + stride + " is invalid.  Start is greater than end"
            + " so stride must be negative.");
        end_ = 0;
        // Counts the steps down to index 0, with integer division rounding toward zero: start 5
        // and stride -2 give 5/2 + 1 = 3 elements, indices 5, 3 and 1.
        numElements_ = (-start)/stride + 1;
      }
      else if(position == Position.MidPoint)
      {
        // The midpoint is a marker resolved later, and so is the count, so numElements_ takes the
        // same value -2. The stride direction is not checked here.
        end_ = -2;
        numElements_ = end_;
      }
      else
      {
        if(stride < 0)
          throw new InvalidArgumentException("Stride of " + stride + " is invalid.  Start is less than end"
            + " so stride must be positive.");

        // To the end: end_ and numElements_ become -1 markers that Length resolves.
        end_ = -1;
        numElements_ = end_;
      }
      start_ = start;
      stride_ = stride;
    }

    ///<include file='DocInclude.xml' path='docs/dmisc[@name="Slice.Set-Position"]'/>
    /// <exception cref="InvalidArgumentException">
    /// End index must be non-negative.@
    /// Stride cannot be zero.@
    /// If the slice goes from MidPoint to end, stride must be positive.@
    /// If the slice goes from start to end, stride must be negative.@
    /// </exception>
    public void Set(Position position, int end, int stride)
    {
      if(end < 0)
        throw new InvalidArgumentException("End value of " + end +
          " is invalid.  It must be a non-negative integer");

      if(stride == 0)
        throw new InvalidArgumentException("Stride cannot be zero.");

      // From index 0 to the end index, which is included when the stride lands on it: end 5 and
      // stride 2 give 5/2 + 1 = 3 elements, indices 0, 2 and 4.
      if(position == Position.Beginning)
      {
        if(stride < 0 && end > 0)
          throw new InvalidArgumentException("Stride of " + stride + " is invalid.  Must be positive.");
        start_ = 0;
        end_ = end;
        numElements_ = end/stride + 1;
      }
      else if(position == Position.MidPoint)
      {
        // start_ -2 marks the midpoint; the stride direction is not checked here.
        start_ = -2;
        end_ = end;
        numElements_ = start_;
      }
      else
      {
        // From the last element to a fixed end the slice must run backward, so a positive stride
        // is rejected.
        if(stride > 0)
          throw new InvalidArgumentException("Stride of " + stride + " is invalid.  Must be negative.");
        start_ = -1;
        end_ = end;
        numElements_ = start_;
      }
      stride_ = stride;
    }

    ///<include file='DocInclude.xml' path='docs/dmisc[@name="Slice.Set-Interval"]'/>
    /// <seealso cref="Set( int, Position, int )"/>
    /// <seealso cref="Set( Position, int, int )"/>
    public void Set(Position position1, Position position2, int stride)
    {
      if(stride == 0)
        throw new InvalidArgumentException("Stride cannot be zero.");

      // Pairs that start at the beginning go through Set(int, Position, int) with start 0, which
      // applies its own stride checks.
      if(position1 == Position.Beginning)
        Set(0, position2, stride);
      else if(position1 == Position.End && position2 == Position.End)
      {
        start_ = -1;
        end_ = -1;
      }
      else if(position1 == Position.MidPoint && position2 == Position.End)
      {
        if(stride < 0)
          throw new InvalidArgumentException("Stride of " + stride +
            " is invalid for a range from start to end.");
        start_ = -2;
        end_ = -1;
      }
      else if(position1 == Position.End && position2 == Position.MidPoint)
      {
        if(stride > 0)
          throw new InvalidArgumentException("Stride of " + stride +
            " is invalid for a range from end to middle.");
        start_ = -1;
        end_ = -2;
      }
      else if(position1 == Position.MidPoint && position2 == Position.MidPoint)
      {
        start_ = -2;
        end_ = -2;
      }
      else if(position1 == Position.End && position2 == Position.Beginning)
      {
        if(stride > 0)
          throw new InvalidArgumentException("Stride of " + stride +
            " is invalid for a range from end to start.");
        start_ = -1;
        end_ = 0;
      }
      else if(position1 == Position.MidPoint && position2 == Position.Beginning)
      {
        if(stride > 0)
          throw new InvalidArgumentException("Stride of " + stride +
            " is invalid for a range from middle to start.");
        start_ = -2;
        end_ = 0;
      }
      stride_ = stride;
      // Every pair ends with numElements_ -1, overwriting any count computed for a Beginning
      // start, so the count is always resolved by Length.
      numElements_ = -1;
    }
    #endregion
  }

  #endregion
}
