/*
 * Mersenne Twister (MT19937) source of uniform deviates. The RandGen* classes bind their default
 * delegate to NextDouble, and RandomNumberGenerator.Reset finds the public void Initialize methods
 * by reflection to reseed it.
 */
using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Mersenne Twister generator of uniform deviates on [0, 1].
  /// </summary>
  public class RandGenMTwist
  {
    private const int N = 624, M = 397;
    private const uint MATRIX_A = 0x9908b0df, UPPER_MASK = 0x80000000, LOWER_MASK = 0x7fffffff;
    private const int DEFAULT_SEED = 5489;

    private readonly uint[] mt_ = new uint[N];
    private int mti_;
    private int seed_;

    /// <summary>
    /// Constructs a generator with the default seed.
    /// </summary>
    public RandGenMTwist()
      : this(DEFAULT_SEED)
    { }

    /// <summary>
    /// Constructs a generator with the given seed.
    /// </summary>
    /// <param name="seed">Seed of the sequence.</param>
    public RandGenMTwist(int seed)
    {
      Initialize(seed);
    }

    /// <summary>
    /// Reseeds the generator, restarting the sequence that the seed gives.
    /// </summary>
    /// <param name="seed">Seed of the sequence.</param>
    public void Initialize(int seed)
    {
      seed_ = seed;
      mt_[0] = (uint) seed;
      for(mti_ = 1; mti_ < N; mti_++)
        mt_[mti_] = 1812433253u*(mt_[mti_ - 1] ^ (mt_[mti_ - 1] >> 30)) + (uint) mti_;
    }

    /// <summary>
    /// Restarts the sequence from the last seed given.
    /// </summary>
    public void Initialize()
    {
      Initialize(seed_);
    }

    /// <summary>
    /// Returns the next uniform deviate on [0, 1].
    /// </summary>
    public double NextDouble()
    {
      if(mti_ >= N)
      {
        for(int k = 0; k < N; k++)
        {
          uint y = (mt_[k] & UPPER_MASK) | (mt_[(k + 1)%N] & LOWER_MASK);
          mt_[k] = mt_[(k + M)%N] ^ (y >> 1) ^ ((y & 1) == 0 ? 0 : MATRIX_A);
        }
        mti_ = 0;
      }
      uint x = mt_[mti_++];
      x ^= x >> 11;
      x ^= (x << 7) & 0x9d2c5680;
      x ^= (x << 15) & 0xefc60000;
      x ^= x >> 18;
      return x*(1.0/4294967295.0);
    }
  }
}
