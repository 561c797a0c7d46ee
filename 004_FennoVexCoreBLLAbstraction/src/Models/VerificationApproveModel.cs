/*
 * Verification approval model class that declares no members.
 */
namespace FennoVex.Core.BLL.Abstraction.Models
{
    public class VerificationApproveModel
    {

    }
}
