using Belbeza.Models;
using Belbeza.Repository.Exceptions;
using Belbeza.Utils;

namespace Belbeza.Repositories;

public class BelbezaRepository
{
    // checks the credentials with the login server, then gives that user's login of the REST server
    public async Task<Login> Login(string userName, string password)
    {
        string error = await HttpApiClient.userLogin(userName, password);
        if (!Tools.isEmpty(error))
        {
            throw new ErrorMessageException(error);
        }
        List<Login> users = await App.Repository.Login.GetUserList();
        return users?.Find(user => userName.Equals(user.userName));
    }
}
