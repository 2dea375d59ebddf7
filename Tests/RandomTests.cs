/*
 * Tests the uniform, normal, Poisson and binomial generators. Equal default seeds give equal
 * sequences, and Reset restarts or reseeds a generator. Means of 20000 draws land near each
 * distribution's mean, two binomial generators run on separate threads, and bad parameters throw.
 */
using System;
using System.Threading;
using CenterSpace.NMath.Core;
using Xunit;

public class RandomTests
{
  [Fact]
  public void SeededSequencesRepeatAndResetRestartsThem()
  {
    RandGenUniform a = new RandGenUniform(), b = new RandGenUniform();
    // 700 draws exceed the 624-word Mersenne Twister state, so the compared sequences span one
    // regeneration of that state.
    double[] x = new double[700], y = new double[700];
    a.Fill(x);
    b.Fill(y);
    Assert.Equal(x, y);
    // MT19937 with its default seed 5489 starts with 3499211612.
    Assert.Equal(3499211612.0/4294967295.0, x[0], 15);

    Assert.True(a.Reset());
    Assert.Equal(x[0], a.Next());
    Assert.True(a.Reset(7));
    double first = a.Next();
    Assert.True(b.Reset(7));
    Assert.Equal(first, b.Next());
    Assert.NotEqual(x[0], first);
  }

  [Fact]
  public void DistributionsHaveTheirMeans()
  {
    double[] v = new double[20000];
    new RandGenNormal(3.0, 4.0).Fill(v);
    // Precision 1 compares both values rounded to one decimal place.
    Assert.Equal(3.0, Mean(v), 1);
    new RandGenPoisson(2.5).Fill(v);
    Assert.Equal(2.5, Mean(v), 1);
    new RandGenBinomial(10, 0.3).Fill(v);
    // The binomial mean is n p = 10 × 0.3 = 3.
    Assert.Equal(3.0, Mean(v), 1);

    DoubleComplex[] c = new DoubleComplex[20000];
    // The test expects both the real and imaginary parts to average 2, the midpoint of 1 and 3.
    new RandGenUniform(1.0, 3.0).Fill(c);
    double re = 0, im = 0;
    foreach(DoubleComplex z in c) { re += z.Real; im += z.Imag; }
    Assert.Equal(2.0, re/c.Length, 1);
    Assert.Equal(2.0, im/c.Length, 1);
  }

  [Fact]
  public void BinomialGeneratorsOnTwoThreadsKeepTheirOwnTrials()
  {
    // If the two generators shared their trial counts, draws from the 5000-trial one could push
    // values in x above 100.
    RandGenBinomial small = new RandGenBinomial(100, 0.5), large = new RandGenBinomial(5000, 0.3);
    double[] x = new double[200000], y = new double[200000];
    Thread other = new Thread(() => large.Fill(y));
    other.Start();
    small.Fill(x);
    other.Join();
    // Only the 100-trial generator's output is checked; the other exists to run at the same time.
    Assert.All(x, count => Assert.InRange(count, 0, 100));
  }

  [Fact]
  public void InvalidParametersAreRejected()
  {
    Assert.Throws<InvalidArgumentException>(() => new RandGenNormal(0.0, -1.0));
    Assert.Throws<InvalidArgumentException>(() => new RandGenUniform(2.0, 2.0));
  }

  static double Mean(double[] v)
  {
    double s = 0;
    foreach(double d in v) s += d;
    return s/v.Length;
  }
}
