/*
 * Exception types for game logic; InvalidConfIdException also carries the config id that failed to
 * resolve, as CardInfo throws during initialization.
 */
using System;

namespace Quaterex.ProjectM.LogicData
{
    public class ProjectMException : Exception
    {
        public ProjectMException(String message)
            : base(message)
        {
        }
    }

    public class InvalidConfIdException : ProjectMException
    {
        public Int64 Id;

        public InvalidConfIdException(String message, Int64 id)
            : base(message)
        {
            this.Id = id;
        }
    }
}
