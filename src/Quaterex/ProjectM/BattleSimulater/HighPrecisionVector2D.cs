/*
 * Integer 2D point with 64-bit coordinates and a squared-distance helper.
 */
namespace Quaterex.ProjectM.BattleSimulater
{
    public struct HighPrecisionVector2D
    {
        public long X;
        public long Y;

        public HighPrecisionVector2D(long x, long y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// 计算(x1-x2)^2 + (y1-y2)^2,该方法不带开方操作
        /// </summary>
        /// <param name="src"></param>
        /// <param name="dest"></param>
        /// <returns></returns>
        static public long HighPrecisionDistancePow(HighPrecisionVector2D src, HighPrecisionVector2D dest)
        {
            // Skips the square root, so compare the result with a squared range: (0,0) to (3,4)
            // gives 25. Each coordinate difference must stay within about 2.1e9 for the sum to fit
            // in a long.
            return (src.X - dest.X) * (src.X - dest.X) + (src.Y - dest.Y) * (src.Y - dest.Y);
        }
    }
}
