/*
 * Prints two complex operations, one on a value parsed from text, and then where a stepped range
 * starts and how many elements it covers in a length-10 dimension.
 */
using System;
using CenterSpace.NMath.Core;
using Range = CenterSpace.NMath.Core.Range;

// A short tour of the library: complex arithmetic and slicing.
class Program
{
  static void Main()
  {
    DoubleComplex a = DoubleComplex.Parse("(1,2)");
    DoubleComplex b = new DoubleComplex(3, -1);
    Console.WriteLine("a = " + a + ", b = " + b);
    // (1+2i)(3-i) = 3 - i + 6i + 2 = 5+5i, and a / b works out to 0.1+0.7i.
    Console.WriteLine("a * b = " + (a * b));
    Console.WriteLine("a / b = " + (a / b));

    Range r = new Range(2, 8, 3);
    Console.WriteLine("Range(2, 8, 3) on length 10: start " + r.Begin(10) + ", " + r.Length(10) + " elements");
  }
}
