/*
 * Checks complex Sqrt, Exp and Log against values known in closed form. It also checks that Sqrt
 * returns the principal root of a negative real, and keeps a tiny imaginary part accurate in both
 * precisions.
 */
using System;
using CenterSpace.NMath.Core;
using Xunit;

public class NMathFunctionsTests
{
  [Fact]
  public void ComplexFunctionsGiveKnownValues()
  {
    // (2+i)^2 = 4 + 4i - 1 = 3+4i, so the root is 2+i.
    DoubleComplex r = NMathFunctions.Sqrt(new DoubleComplex(3.0, 4.0));
    Assert.Equal(2.0, r.Real, 12);
    Assert.Equal(1.0, r.Imag, 12);
    DoubleComplex e = NMathFunctions.Exp(new DoubleComplex(0.0, Math.PI));
    Assert.Equal(-1.0, e.Real, 12);
    Assert.Equal(0.0, e.Imag, 12);
    DoubleComplex l = NMathFunctions.Log(new DoubleComplex(Math.E, 0.0));
    Assert.Equal(1.0, l.Real, 12);
  }

  [Fact]
  public void ComplexSqrtIsThePrincipalRootWithoutCancellation()
  {
    DoubleComplex d = NMathFunctions.Sqrt(new DoubleComplex(-4, 0));
    Assert.Equal(new DoubleComplex(0, 2), d);
    // In double, |1 + 1e-9 i| rounds to exactly 1, so getting the imaginary part from (|z| - re)
    // would give 0 rather than 5e-10. The 15-digit check catches that.
    d = NMathFunctions.Sqrt(new DoubleComplex(1, 1e-9));
    Assert.Equal(1.0, d.Real, 12);
    Assert.Equal(5e-10, d.Imag, 15);

    FloatComplex f = NMathFunctions.Sqrt(new FloatComplex(-9, 0));
    Assert.Equal(new FloatComplex(0, 3), f);
    // The float case repeats this with 1e-4, where 1 + 1e-8 rounds to 1 in single precision.
    f = NMathFunctions.Sqrt(new FloatComplex(1, 1e-4f));
    Assert.Equal(1.0f, f.Real, 6);
    Assert.Equal(5e-5f, f.Imag, 9);
  }
}
