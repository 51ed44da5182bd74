/*
 * Adds two Parameter queries to the base repository, both filtered by a parameter-type string. One
 * returns the whole matching list and the other a single default Parameter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    public interface IParameterRepository : IBaseRepository<Parameter>
    {
        Task<List<Parameter>> GetAll(string parameterType);

        Task<Parameter> GetDefault(string parameterType);
    }
}
