/*
 * Declares asynchronous repository contracts, and a gateway that gives callers one Login
 * repository and one Json repository.
 */
using Belbeza.Models;
using Belbeza.Repository.Interface;

namespace Belbeza.Repository.Interface
{
    public interface ILoginRepository
    {
        Task<List<Login>> GetUserList();
    }

    public interface IJsonRepository
    {
        Task<List<EBaleData>> GetEquipmentList(string eBaleID, string hardwareID);
    }
}

namespace Belbeza.Repository
{
    /// <summary>
    /// Callers reach both repositories through this single gateway.
    /// </summary>
    public interface IBelbezaRepositoryGateway
    {
        ILoginRepository Login { get; }
        IJsonRepository Json { get; }
    }
}
