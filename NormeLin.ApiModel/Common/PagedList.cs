using System.Collections.Generic;

namespace NormeLin.ApiModel.Common
{
    /// <summary>
    /// Eine Seite eines Ergebnisses.
    /// </summary>
    public class PagedList<T> : List<T>
    {
    }

    /// <summary>
    /// Welche Seite angefordert wird.
    /// </summary>
    public class PagingParams
    {
    }
}
