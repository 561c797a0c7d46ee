/*
 * Gives the tech-support chat address from Utils.MakeUrl("v1/user", "techsupport") and falls back
 * to an empty string when MakeUrl returns null.
 */
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Sevices;

namespace FennoVex.Core.SAL.Implementation.Sevices
{
    public class LiveChatUrlProvider : ILiveChatUrlProvider
    {
        // IUrlProvider implementation
        // ============================================================================================================
        public string UrlString => Utils.MakeUrl("v1/user", "techsupport") ?? "";
    }
}
