/*
 * Lazily splits a list into consecutive chunks; 65 items at size 30 give 30, 30 and 5.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoLor.Logic.Handlers
{
    static class csListHandler
    {
        public static IEnumerable<List<T>> SplitList<T>(this List<T> list, int nSize = 30)
        {
            // A size of zero would never advance i.
            if (nSize == 0) nSize = 1;
            for (int i = 0; i < list.Count; i += nSize)
            {
                yield return list.GetRange(i, Math.Min(nSize, list.Count - i));
            }
        }
    }
}
