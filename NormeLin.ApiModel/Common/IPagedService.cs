/*
 * Generic contract: an implementation returns one PagedList of T chosen by PagingParams.
 */
namespace NormeLin.ApiModel.Common {
    public interface IPagedService<T> {
        PagedList<T> GetPagedData(PagingParams pagingParams);
    }
}
