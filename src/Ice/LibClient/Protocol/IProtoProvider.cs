using System;
using System.Reflection.Emit;

namespace Ice.LibClient.Protocol
{
    /// <summary>
    /// IProtoProvider
    /// </summary>
    public interface IProtoProvider
    {
        /// <summary>
        /// GetTypeById
        /// </summary>
        /// <param name="vId"></param>
        /// <returns></returns>
        Type GetTypeById(int vId);
        /// <summary>
        /// GetIdByType
        /// </summary>
        /// <param name="vType"></param>
        /// <returns></returns>
        int GetIdByType(Type vType);
    }
}
