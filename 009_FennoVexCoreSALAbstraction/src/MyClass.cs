/*
 * Empty class with only a default constructor; it holds no state.
 */
namespace FennoVex.Core.SAL.Abstraction
{
    public class MyClass
    {
        public MyClass()
        {
        }
    }
}
