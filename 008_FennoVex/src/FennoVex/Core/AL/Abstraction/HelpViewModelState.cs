/*
 * State for a help view model: which HelpPage to show and a close callback.
 */
using System;
using FennoVex.Core.MvvmCore;

namespace FennoVex.Core.AL.Abstraction
{
    public class HelpViewModelState
    {
        public HelpViewModel.HelpPage Type { get; set; }

        public Action OnClose { get; set; }
    }
}
