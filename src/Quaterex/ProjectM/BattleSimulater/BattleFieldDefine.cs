/*
 * Fixed geometry of the battlefield: a 6-column by 3-line grid of 100-unit cells centred on the
 * origin, spanning X -300..300 and Y -150..150, with columns 0-2 owned by team 1 and columns 3-5
 * by team 0. Location checks, location-to-cell conversion and cell-centre lookups all read these
 * tables. A team seat number becomes a global cell by passing it through GetTeamGridIndexByGridSeq
 * and then TransformTeamLocalGrid2Global. GetFinalPosCausedBySkill keeps skill-driven X movement
 * inside the grid area. Every table is a public mutable static shared by all battles in the
 * process.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.BattleSimulater
{
    public static class BattleFieldDefine
    {
        /// <summary>
        /// Number of lines (Y indices 0-2); GridColummCount is the number of columns (X indices
        /// 0-5), matching the dimensions of GridLocations.
        /// </summary>
        public static int GridLineCount = 3;
        public static int GridColummCount = 6;
        /// <summary>
        /// Half-width and half-height of the grid area; GetGridIndexByLocation shifts a location by
        /// these before dividing by GridSize.
        /// </summary>
        public static int MaxGridLocationX = 300;

        public static int MaxGridLocationY = 150;
        public static int GridSize = 100;
        public static int AiGridMaxCountX = 18;
        public static int AiGridMaxCountY = 9;
        public static int AiGridSize = 33;

        private static int GetGridIndexByLocationTolerance = 5;
        /// <summary>
        /// Static initializers run in textual order, so this must stay below
        /// GetGridIndexByLocationTolerance; the squared value 25 is compared against squared
        /// distances, so no square root is needed.
        /// </summary>
        private static int GetGridIndexByLocationTolerancePow = GetGridIndexByLocationTolerance * GetGridIndexByLocationTolerance;
        /// <summary>
        /// Indexed by team id: team 0, on the positive half, faces -X and team 1 faces +X.
        /// </summary>
        public static int[] TeamDirections = new int[] { -1, 1 };
        public static int PlayerLostZoneX = 405;
        public static int LocationXMax = 300;
        public static int LocationYMax = 150;
        public static int GridAreaXMax = 300;
        public static int GridAreaYMax = 150;


        /// <summary>
        /// Cell centres indexed [column, line]: column c has X = -250 + 100*c and line l has Y =
        /// -100 + 100*l, so [3,2] is (50,100).
        /// </summary>
        public static Vector2D[,] GridLocations = new Vector2D[,] { 
            { new Vector2D(-250, -100), new Vector2D(-250, 0), new Vector2D(-250, 100) }, 
            { new Vector2D(-150, -100), new Vector2D(-150, 0), new Vector2D(-150, 100) }, 
            { new Vector2D(-50, -100), new Vector2D(-50, 0), new Vector2D(-50, 100) }, 
            { new Vector2D(50, -100), new Vector2D(50, 0), new Vector2D(50, 100) }, 
            { new Vector2D(150, -100), new Vector2D(150, 0), new Vector2D(150, 100) }, 
            { new Vector2D(250, -100), new Vector2D(250, 0), new Vector2D(250, 100) }
        };

        /// <summary>
        /// Three rows of three points, with Y 100, then 0, then -100, and each row at X 50, 150,
        /// 250, so all of them lie on the positive-X half that IsLocationInTeamSide gives to team
        /// 0.
        /// </summary>
        public static Vector2D[,] TeamStartLocations = new Vector2D[,] { 
            { new Vector2D(50, 100), new Vector2D(150, 100), new Vector2D(250, 100) }, 
            { new Vector2D(50, 0), new Vector2D(150, 0), new Vector2D(250, 0) }, 
            { new Vector2D(50, -100), new Vector2D(150, -100), new Vector2D(250, -100) } 
        };

        /// <summary>
        /// Owner team of each cell indexed [column, line]: the three negative-X columns belong to
        /// team 1 and the three positive-X columns to team 0, agreeing with TeamDirections and
        /// IsLocationInTeamSide.
        /// </summary>
        public static int[,] GridIndexToTeamId = new int[,] { { 1, 1, 1 }, { 1, 1, 1 }, { 1, 1, 1 }, { 0, 0, 0 }, { 0, 0, 0 }, { 0, 0, 0 } };

        public static Vector2D[][] TeamGridIndexToGridIndex = new Vector2D[][] { new Vector2D[] { new Vector2D(3, 0), new Vector2D(3, 1), new Vector2D(3, 2), 
                                                                                                  new Vector2D(4, 0), new Vector2D(4, 1), new Vector2D(4, 2), 
                                                                                                  new Vector2D(5, 0), new Vector2D(5, 1), new Vector2D(5, 2) }, 
                                                                                new Vector2D[] { new Vector2D(0, 0), new Vector2D(0, 1), new Vector2D(0, 2), 
                                                                                                 new Vector2D(1, 0), new Vector2D(1, 1), new Vector2D(1, 2), 
                                                                                                 new Vector2D(2, 0), new Vector2D(2, 1), new Vector2D(2, 2) } };
        /// <summary>
        /// Four visiting orders over the six (X, Y) pairs with X in 0..1 and Y in 0..2: the first
        /// index picks whether X 0 or X 1 comes first, the second whether Y runs upward or
        /// downward, and each order lists all six pairs exactly once.
        /// </summary>
        public static Vector2D[][][] NearBoardAiGridSearchSeq = new Vector2D[][][] { 
            new Vector2D[][] { 
                new Vector2D[] { new Vector2D(0, 0), new Vector2D(0, 1), new Vector2D(0, 2), new Vector2D(1, 0), new Vector2D(1, 1), new Vector2D(1, 2) }, 
                new Vector2D[] { new Vector2D(0, 2), new Vector2D(0, 1), new Vector2D(0, 0), new Vector2D(1, 2), new Vector2D(1, 1), new Vector2D(1, 0) } 
            }, 
            new Vector2D[][] { 
                new Vector2D[] { new Vector2D(1, 0), new Vector2D(1, 1), new Vector2D(1, 2), new Vector2D(0, 0), new Vector2D(0, 1), new Vector2D(0, 2) }, 
                new Vector2D[] { new Vector2D(1, 2), new Vector2D(1, 1), new Vector2D(1, 0), new Vector2D(0, 2), new Vector2D(0, 1), new Vector2D(0, 0) } 
            } 
        };

        /// <summary>
        /// Rejects anything outside ±LocationXMax by ±LocationYMax; with checkBorder, points
        /// exactly on an edge are rejected too, so (300, 0) passes by default but fails with
        /// checkBorder set.
        /// </summary>
        public static bool IsLocationValid(Vector2D location, bool checkBorder = false)
        {
            if (location.X > LocationXMax || location.X < -LocationXMax || location.Y > LocationYMax || location.Y < -LocationYMax)
            {
                return false;
            }
            if (checkBorder)
            {
                if (location.X == LocationXMax || location.X == -LocationXMax
                    || location.Y == LocationYMax || location.Y == -LocationYMax)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Same inclusive box test as IsLocationValid, but against the grid-area limits, which hold
        /// the same values 300 and 150.
        /// </summary>
        public static bool IsLocationInGrids(Vector2D location)
        {
            if (location.X > GridAreaXMax || location.X < -GridAreaXMax || location.Y > GridAreaYMax || location.Y < -GridAreaYMax)
            {
                return false;
            }
            return true;
        }

        public static Vector2D GetLocationByGlobalGridIndex(int gridIndexX, int gridIndexY)
        {
            // Plain table lookup; indices outside 0..5 and 0..2 raise IndexOutOfRangeException.
            return GridLocations[gridIndexX, gridIndexY];
        }
        public static int GetLocationYByLineIndex(int line)
        {
            // Every column shares the same Y for a given line, so column 0 is enough.
            return GridLocations[0, line].Y;
        }
        /// <summary>
        /// 根据序号获得战场网格的索引
        /// </summary>
        public static Vector2D GetTeamGridIndexByGridSeq(int seq)
        {
            var gridIndex = new Vector2D();
            // Seats 0-8 map to team-local (column, line): the column cycles 0, 1, 2 within each
            // group of three while the line steps down 2, 1, 0, so seq 4 gives (1,1) and seq 8
            // gives (2,0). Any other seq, negatives included, falls to (0,0), the same cell as seq
            // 6.
            switch (seq)
            {
                case 0:
                    {
                        gridIndex.X = 0;
                        gridIndex.Y = 2;
                        break;
                    }
                case 1:
                    {
                        gridIndex.X = 1;
                        gridIndex.Y = 2;
                        break;
                    }
                case 2:
                    {
                        gridIndex.X = 2;
                        gridIndex.Y = 2;
                        break;
                    }
                case 3:
                    {
                        gridIndex.X = 0;
                        gridIndex.Y = 1;
                        break;
                    }
                case 4:
                    {
                        gridIndex.X = 1;
                        gridIndex.Y = 1;
                        break;
                    }
                case 5:
                    {
                        gridIndex.X = 2;
                        gridIndex.Y = 1;
                        break;
                    }
                case 6:
                    {
                        gridIndex.X = 0;
                        gridIndex.Y = 0;
                        break;
                    }
                case 7:
                    {
                        gridIndex.X = 1;
                        gridIndex.Y = 0;
                        break;
                    }
                case 8:
                    {
                        gridIndex.X = 2;
                        gridIndex.Y = 0;
                        break;
                    }
                default:
                    {
                        gridIndex.X = 0;
                        gridIndex.Y = 0;
                        break;
                    }
            }
            return gridIndex;
        }

        /// <summary>
        /// 把队排座位号转换成全局网格索引
        /// </summary>
        public static Vector2D TransformTeamLocalGrid2Global(int teamId, int gridIndexX, int gridIndexY)
        {
            var index = new Vector2D();
            // Team 0 shifts the local column by 3 and team 1 mirrors it, so local column 0 sits
            // next to the centre line for both teams: team 0 local 0 becomes global 3, team 1
            // local 0 becomes global 2, and local 2 becomes 5 and 0 respectively. Any teamId other
            // than 0 takes the mirrored branch, and the line passes through unchanged.
            if (teamId == 0)
            {
                index.X = gridIndexX + 3;
                index.Y = gridIndexY;
            }
            else
            {
                index.X = 2 - gridIndexX;
                index.Y = gridIndexY;
            }
            return index;
        }

        public static Vector2D? GetGridIndexByLocation(Vector2D location)
        {
            // The bounds are inclusive, so the far edges still map to a cell.
            if (location.X > MaxGridLocationX || location.X < -MaxGridLocationX || location.Y > MaxGridLocationY || location.Y < -MaxGridLocationY)
            {
                return null;
            }
            var vector = new Vector2D();
            // The shifted value is never negative here, so integer division floors, and the clamp
            // catches the far edge: X 300 gives 600/100 = 6, clamped to 5, while X -250 gives
            // 50/100 = 0.
            vector.X = Math.Min((location.X + MaxGridLocationX) / GridSize, 5);
            vector.Y = Math.Min((location.Y + MaxGridLocationY) / GridSize, 2);
            return vector;
        }

        public static Vector2D? GetGridIndexByLocationWithTolerance(Vector2D location)
        {
            var idx = GetGridIndexByLocation(location);
            if (idx != null)
            {
                var gridLocation = GridLocations[idx.Value.X, idx.Value.Y];
                // A cell is returned only when the location lies within 5 units of its centre:
                // (53,104) is in cell (3,2) with centre (50,100), giving squared distance 9 + 16 =
                // 25, which is accepted, while (54,104) gives 32 and yields null.
                var dist = (location.X - gridLocation.X) * (location.X - gridLocation.X) + (location.Y - gridLocation.Y) * (location.Y - gridLocation.Y);
                if (dist <= GetGridIndexByLocationTolerancePow)
                {
                    return idx;
                }
            }
            return null;
        }

        public static bool IsGridInTeamSide(Vector2D gridIndex, int teamId)
        {
            // The index must lie within 0..5 and 0..2.
            if (GridIndexToTeamId[gridIndex.X, gridIndex.Y] == teamId)
            {
                return true;
            }
            return false;
        }

        public static bool IsLocationInTeamSide(Vector2D location, int teamId)
        {
            // X 0 counts as both teams' side; any teamId other than 0 is treated as the negative-X
            // team.
            if (teamId == 0)
            {
                return location.X >= 0;
            }
            return location.X <= 0;
        }

        /// <summary>
        /// Returns the X displacement a skill may apply, not a position, trimmed so the end point
        /// stays within ±GridAreaXMax.
        /// </summary>
        public static int GetFinalPosCausedBySkill(Vector2D currPos, int moveDistance)
        {
            if (moveDistance == 0)
            {
                return 0;
            }
            int AvailableDist = 0;

            if (Math.Abs(currPos.X) <= GridAreaXMax)
            {
                // Inside the area, the move is trimmed at the edge: X 250 with move 100 would
                // reach 350, so 300 - 250 = 50 is returned.
                if (currPos.X + moveDistance > GridAreaXMax)
                {
                    AvailableDist = GridAreaXMax - currPos.X;
                }
                else if (currPos.X + moveDistance < -GridAreaXMax)
                {
                    AvailableDist = -GridAreaXMax - currPos.X;
                }
                else
                {
                    AvailableDist = moveDistance;
                }
            }
            else
            {
                // Already outside, a move further outward (same sign as X) is cancelled, so X -350
                // with move -20 gives 0. An inward move is trimmed the same way, so X 350 with
                // move -100 lands at 250 and is returned whole.
                if (Math.Sign(currPos.X) == Math.Sign(moveDistance))
                {
                    AvailableDist = 0;
                } 
                else
                {
                    if (currPos.X + moveDistance > GridAreaXMax)
                    {
                        AvailableDist = GridAreaXMax - currPos.X;
                    }
                    else if (currPos.X + moveDistance < -GridAreaXMax)
                    {
                        AvailableDist = -GridAreaXMax - currPos.X;
                    }
                    else
                    {
                        AvailableDist = moveDistance;
                    }
                }
            }
            return AvailableDist;
        }

        public static List<Vector2D> GetGridListByTeamIdAndLineIndex(int teamId, int line)
        {
            var result = new List<Vector2D>();
            foreach (Vector2D gridIndex in TeamGridIndexToGridIndex[teamId])
            {
                if (gridIndex.Y == line)
                {
                    result.Add(gridIndex);
                }
            }
            return result;
        }
    }
}
