/*
 * A parameter object that carries one help topic string.
 */
namespace FennoVex.Core.MvvmCore
{
    public class HelpDetailedNavigation
    {
        public string Topic { get; set; }
    }
}
