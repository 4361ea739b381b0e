/*
 * Equates values whose ToString results match exactly and hashes that same string, so equal values
 * always share a hash code.
 */
using System.Collections.Generic;

namespace Quaterex.ProjectM.ConfigDataLoader {

  [System.Serializable]
  internal class ValueEqualityComparer<T> : IEqualityComparer<T>
  {
    public ValueEqualityComparer(){
    }

    public bool Equals(T lhs, T rhs) {
      return lhs.ToString() == rhs.ToString();
    }

    public int GetHashCode(T obj) {
      return obj.ToString().GetHashCode();
    }
  }
}
