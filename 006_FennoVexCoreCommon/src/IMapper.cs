namespace FennoVex.Core.Common
{
    /// <summary>
    /// Two-way conversion between a stored record and its app model.
    /// </summary>
    public interface IMapper<TEntity, TModel>
    {
        TModel ToModel(TEntity entity);

        TEntity ToEntity(TModel model);
    }
}
