/*
 * Computes factorials in three ways. FactorialFn multiplies downward recursively in a long.
 * FactorialExt returns a double from a table for 0 through 31 and from exp(GammaLn(value + 1))
 * above that. Factorial casts the result of FactorialExt to long.
 */
using System;

namespace NORNERIO.Utility.MathExtensions
{
    public static class Fn
    {
        public static long FactorialFn(this int n)
        {
            // The accumulator starts at 1; for 5 the calls run (5,1), (4,5), (3,20), (2,60),
            // (1,120), and the result is 120.
            return FactorialFn(n, 1);
        }

        private static long FactorialFn(int n, long product)
        {
            // Any n below 2, negatives included, returns the current product, so both 0 and -3
            // give 1.
            if(n < 2)
            {
                return product;
            } 
            return FactorialFn(n - 1, n * product);
        }

        public static long Factorial(this int value) 
        {
            return (long)FactorialExt(value);
        }

        private const int FactorialPrecompSize = 32;

        public static double FactorialExt(int value)
        {
            if(value < 0)
            {
                throw new ArgumentOutOfRangeException("значение", "Аргумент должен быть положителен");
            }

            // Values of 32 and above are beyond the table and go through the log-gamma series;
            // smaller values are exact table lookups.
            if(value >= FactorialPrecompSize)
            {
                return Math.Exp(GammaLn(value + 1.0));
            }

            return factorialPrecomp[value];
        }

        public static double GammaLn(double value)
        {
            double x;
            double y;
            double tmp;
            double ser;

            double[] cof = {
                76.18009172947146, -86.50532032941678, 24.01409824083091, 
                -1.231739572450155, 0.001208650973866179, -0.000005395239384953
            };

            // y is incremented before each division, so the six coefficients are divided by value
            // + 1 through value + 6 in turn.
            x = y = value;
            tmp = x + 5.5;
            tmp -= (x + 0.5) * Math.Log(tmp);

            ser = 1.000000000190015;

            for(int j = 0; j <= 5; j++)
            {
                ser += cof[j] / (++y);
            } 

            return -tmp + Math.Log( 2.5066282746310007 * ser / x);
        }

        /// <summary>
        /// Entry i holds i!. The table's length must match FactorialPrecompSize, which is the bound
        /// FactorialExt checks before indexing.
        /// </summary>
        private static double[] factorialPrecomp = {
            1, //0
            1, //1
            2, //2
            6, //3
            24, //4
            120, //5
            720, //6
            5040, //7
            40320, //8
            362880, //9
            3628800, //10
            39916800, //11
            479001600, //12
            6227020800, //13
            87178291200, //14
            1307674368000, //15
            20922789888000, //16
            355687428096000, //17
            6402373705728000, //18
            121645100408832000, //19
            2432902008176640000, //20
            51090942171709440000d, //21
            1124000727777607680000d, //22
            25852016738884976640000d, //23
            620448401733239439360000d, //24
            15511210043330985984000000d, //25
            403291461126605635584000000d, //26
            10888869450418352160768000000d, //27
            304888344611713860501504000000d, //28
            8841761993739701954543616000000d, //29
            265252859812191058636308480000000d, //30
            8222838654177922817725562880000000d, //31
        };
    }
}
