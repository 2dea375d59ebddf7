/*
 * Checks that complex values parse from "(re,im)" text and survive multiplying then dividing by
 * one value. It also checks that ToString and Parse round-trip both complex types while the
 * current culture writes decimals with a comma.
 */
using System.Globalization;
using CenterSpace.NMath.Core;
using Xunit;

public class ComplexTests
{
  [Fact]
  public void ParseMultiplyDivide()
  {
    DoubleComplex a = DoubleComplex.Parse("(1,2)");
    Assert.Equal(new DoubleComplex(1, 2), a);
    // (1+2i)(3-i) = 5+5i, so dividing by (3-i) again must give back 1+2i.
    DoubleComplex p = a * new DoubleComplex(3, -1);
    Assert.Equal(5.0, p.Real, 12);
    Assert.Equal(5.0, p.Imag, 12);
    DoubleComplex q = p / new DoubleComplex(3, -1);
    Assert.Equal(1.0, q.Real, 12);
    Assert.Equal(2.0, q.Imag, 12);
  }

  [Fact]
  public void TextRoundTripsUnderACommaDecimalCulture()
  {
    CultureInfo saved = CultureInfo.CurrentCulture;
    // The finally block below restores the saved culture, so later tests on this thread do not run
    // under de-DE.
    CultureInfo.CurrentCulture = new CultureInfo("de-DE");
    try
    {
      DoubleComplex d = new DoubleComplex(0.5, -2.25);
      Assert.Equal(d, DoubleComplex.Parse(d.ToString()));
      FloatComplex f = new FloatComplex(0.5f, -2.25f);
      Assert.Equal(f, FloatComplex.Parse(f.ToString()));
    }
    finally
    {
      CultureInfo.CurrentCulture = saved;
    }
  }
}
