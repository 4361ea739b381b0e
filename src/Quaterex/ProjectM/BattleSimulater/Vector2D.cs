using System;

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// Integer point of the battlefield, also used for grid indices. Speeds are units per second
    /// and times are ms, so a step covers speed * detalTime / 1000 units.
    /// </summary>
    public struct Vector2D
    {
        public int X;
        public int Y;

        /// <summary>
        /// sin and cos of whole degrees, scaled by 100000.
        /// </summary>
        public static int[] sinValue = new int[360];
        public static int[] cosValue = new int[360];

        static Vector2D()
        {
            for (int i = 0; i < 360; i++)
            {
                sinValue[i] = (int)Math.Round(Math.Sin(i * Math.PI / 180) * 100000);
                cosValue[i] = (int)Math.Round(Math.Cos(i * Math.PI / 180) * 100000);
            }
        }

        public Vector2D(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static bool operator ==(Vector2D a, Vector2D b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(Vector2D a, Vector2D b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2D && this == (Vector2D)obj;
        }

        public override int GetHashCode()
        {
            return X * 397 ^ Y;
        }

        /// <summary>
        /// (x1-x2)^2 + (y1-y2)^2, no square root.
        /// </summary>
        public static int DistancePow(Vector2D src, Vector2D dest)
        {
            return (src.X - dest.X) * (src.X - dest.X) + (src.Y - dest.Y) * (src.Y - dest.Y);
        }

        public static int Distance(Vector2D src, Vector2D dest)
        {
            return (int)Math.Sqrt(DistancePow(src, dest));
        }

        /// <summary>
        /// 1, -1 or 0 (same X): the X step that leads from src toward dest.
        /// </summary>
        public static int DirectionOfX(Vector2D src, Vector2D dest)
        {
            return Math.Sign(dest.X - src.X);
        }

        public static int DirectionOfY(Vector2D src, Vector2D dest)
        {
            return Math.Sign(dest.Y - src.Y);
        }

        /// <summary>
        /// src moved toward dest by speed * detalTime / 1000, never past dest. Each axis is
        /// rounded to the nearest unit, so a step of one unit still moves along a slant.
        /// </summary>
        public static Vector2D Interpolate(Vector2D src, Vector2D dest, int speed, int detalTime)
        {
            int step = speed * detalTime / 1000;
            int distance = Distance(src, dest);
            if (step >= distance)
            {
                return dest;
            }
            return new Vector2D(src.X + RoundDiv((dest.X - src.X) * step, distance), src.Y + RoundDiv((dest.Y - src.Y) * step, distance));
        }

        private static int RoundDiv(int value, int divisor)
        {
            return value >= 0 ? (value * 2 + divisor) / (divisor * 2) : -((-value * 2 + divisor) / (divisor * 2));
        }

        /// <summary>
        /// src moved along X toward destX by speed * detalTime / 1000, never past destX.
        /// </summary>
        public static Vector2D InterpolateInX(Vector2D src, int destX, int speed, int detalTime)
        {
            int step = speed * detalTime / 1000;
            if (Math.Abs(destX - src.X) <= step)
            {
                return new Vector2D(destX, src.Y);
            }
            return new Vector2D(src.X + Math.Sign(destX - src.X) * step, src.Y);
        }
    }
}
