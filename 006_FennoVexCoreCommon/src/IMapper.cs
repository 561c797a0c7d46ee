/*
 * Declares conversion between entities and models, for one item or a sequence.
 */
namespace FennoVex.Core.Common
{
    using System.Collections.Generic;

    public interface IMapper<TEntity, TModel>
    {
        TModel ToModel(TEntity entity);

        TEntity ToEntity(TModel model);

        TModel Map(TEntity entity);

        IEnumerable<TModel> ToModels(IEnumerable<TEntity> entities);
    }
}
