/*
 * Checks how Range and Slice resolve against a length of 10. It covers start index, element count
 * and stride for fixed indices, End and Beginning positions, negative strides and Set calls. It
 * also checks that invalid definitions throw and leave the slice unchanged.
 */
using CenterSpace.NMath.Core;
using Xunit;
using Range = CenterSpace.NMath.Core.Range;

public class RangeSliceTests
{
  [Fact]
  public void RangesAndSlicesResolveAgainstALength()
  {
    Range r = new Range(2, 8, 3);
    Assert.Equal(2, r.Begin(10));
    // Indices 2, 5 and 8 are covered, so 3 elements.
    Assert.Equal(3, r.Length(10));

    Range back = new Range(Position.End, Position.Beginning);
    Assert.Equal(9, back.Begin(10));
    Assert.Equal(10, back.Length(10));
    Assert.Equal(-1, back.Stride);

    Assert.Equal(10, Range.All.Length(10));
    Assert.Equal(10, Slice.All.Length(10));

    Slice s = new Slice(5, 3, -2);
    // Three elements stepping down by 2 from 5 are 5, 3 and 1.
    Assert.Equal(1, s.End);
    Assert.Equal(3, s.Length(10));
  }

  [Fact]
  public void FromTheEndToAFixedIndexCountsDownToThatIndex()
  {
    Slice s = new Slice(0, 1);
    s.Set(Position.End, 2, -1);
    Assert.Equal(9, s.Begin(10));
    // From index 9 down to 2 by -1 covers 9 through 2, which is 8 elements.
    Assert.Equal(8, s.Length(10));

    Range r = new Range(Position.End, Position.Beginning, -2);
    r.Set(Position.End, 3, -2);
    // From 9 down to 3 by -2 gives 9, 7, 5 and 3.
    Assert.Equal(4, r.Length(10));
  }

  [Fact]
  public void FromTheBeginningToAFixedIndexIncludesThatIndex()
  {
    Slice s = new Slice(3, 2);
    s.Set(Position.Beginning, 5, 1);
    Assert.Equal(0, s.Begin(10));
    // From 0 up to 5 inclusive is 6 elements.
    Assert.Equal(6, s.Length(10));
    s.Set(Position.Beginning, 0, 1);
    Assert.Equal(1, s.Length(10));

    Range r = new Range(3, 4);
    r.Set(Position.Beginning, 6, 2);
    // From 0 up to 6 by 2 gives 0, 2, 4 and 6.
    Assert.Equal(4, r.Length(10));
  }

  [Fact]
  public void InvalidSlicesThrowAndLeaveTheSliceUnchanged()
  {
    // Three elements stepping down by 2 from index 2 would reach -2.
    Assert.Throws<InvalidArgumentException>(() => new Slice(2, 3, -2));
    // An end above the start cannot be reached with a negative stride.
    Assert.Throws<InvalidArgumentException>(() => new Range(1, 5, -1));
    Slice s = new Slice(1, 4);
    // A zero stride is rejected, and the next assertion checks that NumElements is still 4.
    Assert.Throws<InvalidArgumentException>(() => s.Set(0, 2, 0));
    Assert.Equal(4, s.NumElements);
  }
}
