using System;
using CenterSpace.NMath.Core;
using Xunit;

public class NMathFunctionsTests
{
  [Fact]
  public void ComplexFunctionsGiveKnownValues()
  {
    DoubleComplex r = NMathFunctions.Sqrt(new DoubleComplex(3.0, 4.0));
    Assert.Equal(2.0, r.Real, 12);
    Assert.Equal(1.0, r.Imag, 12);
    DoubleComplex e = NMathFunctions.Exp(new DoubleComplex(0.0, Math.PI));
    Assert.Equal(-1.0, e.Real, 12);
    Assert.Equal(0.0, e.Imag, 12);
    DoubleComplex l = NMathFunctions.Log(new DoubleComplex(Math.E, 0.0));
    Assert.Equal(1.0, l.Real, 12);
  }
}
