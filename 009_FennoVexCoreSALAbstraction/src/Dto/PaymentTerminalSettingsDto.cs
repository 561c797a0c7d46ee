/*
 * Payment terminal settings: a locations link, a maximum sum and an enabled flag.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    public class PaymentTerminalSettingsDto
    {
        public string TerminalsLocationLink { get; set; }
        public decimal MaxSum { get; set; }
        public bool IsEnabled { get; set; }
    }
}
