/*
 * Maps a Throw direction to a world unit vector. Stb and Ps map along -Y and +Y, Aft and Fwd along
 * -X and +X, Up and Down along ±Z, and Center maps to the zero vector.
 */
using System;
using TalnoLor.Logic.Enums;
using Rhino.Geometry;

namespace TalnoLor.Logic.Extensions
{
    public static class ThrowExtensions  
    {
        public static Vector3d ToVec(this csEnum.Throw input)
        {
            switch (input)
            {
                case csEnum.Throw.Stb: return new Vector3d(0, -1, 0);
                case csEnum.Throw.Ps: return new Vector3d(0, 1, 0);
                case csEnum.Throw.Aft: return new Vector3d(-1, 0, 0);
                case csEnum.Throw.Fwd: return new Vector3d(1, 0, 0);
                case csEnum.Throw.Up: return new Vector3d(0, 0, 1);
                case csEnum.Throw.Down: return new Vector3d(0, 0, -1);
                case csEnum.Throw.Center: return new Vector3d(0, 0, 0);
                // Unset, Bbd, Positive, Negative and any undefined value have no vector and throw
                // ArgumentException.
                default: throw new ArgumentException("Invalid Throw value");
            }
        }
    }
}
