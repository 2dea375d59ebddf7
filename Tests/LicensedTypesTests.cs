using System;
using CenterSpace.NMath.Core;
using Xunit;

public class LicensedTypesTests
{
  // The licence check stand-in refuses, so every type whose static constructor creates a
  // LicenseChecker fails on first use, and so does every job that builds one of them.
  static void Refused(Action use)
  {
    Exception e = Assert.Throws<TypeInitializationException>(use);
    while (e.InnerException != null) e = e.InnerException;
    Assert.IsType<InvalidOperationException>(e);
    Assert.Contains("licence", e.Message);
  }

  [Fact]
  public void VectorsAndMatricesAreRefused()
  {
    Refused(() => new DoubleVector(3));
    Refused(() => new FloatVector("[ 1 2 ]"));
    Refused(() => new DoubleComplexVector(2));
    Refused(() => new FloatComplexVector(2));
    Refused(() => new FloatMatrix(2, 2));
    Refused(() => new DoubleMatrix(2, 2));
    Refused(() => new DoubleComplexMatrix(2, 2));
    Refused(() => new FloatComplexMatrix(2, 2));
  }

  [Fact]
  public void JobsBuiltOnThemAreRefused()
  {
    Refused(() => new OneVariableFunction(Math.Sin).Integrate(0.0, 1.0));
    Refused(() => new Polynomial(new DoubleVector(1.0, 2.0)));
    Refused(() => NMathFunctions.Solve(new DoubleMatrix(2, 2), new DoubleVector(2)));
    Refused(() => new DoubleLeastSquares(new DoubleMatrix(2, 1), new DoubleVector(2)));
  }
}
