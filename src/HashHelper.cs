using System.Collections.Generic;

/// <summary>
/// Content hashes of lists: equal elements in the same order give the same hash.
/// </summary>
public static class HashHelper {
    public static int GetHashCode<T>(IList<T> list) {
        int hash = 17;
        foreach (T item in list) {
            hash = unchecked(hash * 31 + (item == null ? 0 : item.GetHashCode()));
        }
        return hash;
    }
}
