/*
 * Maps a Currency value to its display name string.
 */
using FennoVex.Core.BLL.Abstraction.Models;

namespace FennoVex.Core.MvvmCore.Services
{
    public interface ICurrencyNamesService
    {
        string GetCurrencyName(Currency currency);
    }
}
