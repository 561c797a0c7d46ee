/*
 * Presents one saved address and its optional alias as a bindable list cell owned by a
 * SendFundsViewModel. Each setter raises a change notification. Setting Alias also recomputes
 * HasAlias. Both commands forward to the owning view model and pass this cell along.
 */
using System.Windows.Input;
using MvvmCross.Core.ViewModels;
using FennoVex.ApiShared.DTO;
using System.Linq.Expressions;

namespace FennoVex.Core.MvvmCore
{
    public class AddressCellViewModel : BaseCellViewModel
    {
        SendFundsViewModel _vm;
        string _address;
        string _alias;
        bool _hasAlias;
        bool _isBusy;

        public AddressCellViewModel(SendFundsViewModel vm, AddressDescription addr)
        {
            _vm = vm;
            // Assigning through the property setters means a null or empty description leaves
            // HasAlias false.
            Address = addr.Address;
            Alias = addr.Description;
        }

        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
                RaisePropertyChanged(() => Address);
            }
        }

        public string Alias
        {
            get { return _alias; }
            set
            {
                _alias = value;
                // HasAlias changes before Alias's own notification: an alias of "" makes it false,
                // and "Home" makes it true.
                HasAlias = !string.IsNullOrEmpty(value);
                RaisePropertyChanged(() => Alias);
            }
        }

        public bool HasAlias
        {
            get { return _hasAlias; }
            set
            {
                _hasAlias = value;
                RaisePropertyChanged(() => HasAlias);
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; RaisePropertyChanged(() => IsBusy); }
        }

        MvxCommand _showAliasPromptCommand;

        public ICommand ShowAliasPromptCommand
        {
            get
            {
                // The command is created on first access and cached, so later bindings receive the
                // same instance.
                _showAliasPromptCommand = _showAliasPromptCommand ?? new MvxCommand(ShowAliasPrompt);
                return _showAliasPromptCommand;
            }
        }

        public void ShowAliasPrompt()
        {
            _vm.ShowAliasPromt(this);
        }

        MvxCommand _putAddressCommand;
        public ICommand PutAddressCommand
        {
            get
            {
                _putAddressCommand = _putAddressCommand ?? new MvxCommand(PutAddress);
                return _putAddressCommand;
            }
        }

        void PutAddress()
        {
            // Runs the parent's history command with this cell as its parameter instead of
            // handling the address here.
            _vm.UseItemFromHistoryCommand.Execute(this);
        }
    }
}
