/*
 * Base for mappers: subclasses supply the two conversions, while the public methods reject null
 * input and then call them; Map and ToModels both go through ToModel.
 */
namespace FennoVex.Core.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public abstract class Mapper<TEntity, TModel> : IMapper<TEntity, TModel>
    {
        protected abstract TModel MapToModel(TEntity entity);

        protected abstract TEntity MapToEntity(TModel model);

        public TModel ToModel(TEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            return this.MapToModel(entity);
        }

        public TEntity ToEntity(TModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            return this.MapToEntity(model);
        }

        /// <summary>
        /// Same as ToModel, in the shape Select takes.
        /// </summary>
        public TModel Map(TEntity entity)
        {
            return this.ToModel(entity);
        }

        /// <summary>
        /// Select throws ArgumentNullException if entities is null.
        /// </summary>
        public IEnumerable<TModel> ToModels(IEnumerable<TEntity> entities)
        {
            // ToList runs every conversion immediately, so a null element throws here rather than
            // later during enumeration.
            return entities.Select(this.ToModel).ToList();
        }
    }
}
