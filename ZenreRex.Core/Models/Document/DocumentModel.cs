using ZenreRex.Core.Resx;

namespace ZenreRex.Core.Models.Document
{
    /// <summary>A document with the text of its favourite action.</summary>
    public class DocumentModel : NormeLin.ApiModel.Documents.DocumentModel
    {
        public string GetFavoriteText => IsFavorite ? AppResources.FAVORITE_REMOVE : AppResources.FAVORITE_ADD;
    }

    public class DocumentTypeModel : NormeLin.ApiModel.Documents.DocumentTypeModel
    {
    }
}
