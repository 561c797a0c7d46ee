/*
 * Wraps one InfoMessage as a list cell. Changing IsRead or IsSelected writes the value through and
 * calls Update, which hands the old and current cell to the refresh callback given at
 * construction. Equality is by MessageKey, so two cells for the same message compare equal.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.MvvmCore;
using System;

namespace MvvmCore.ViewModels.Messages
{
    public class InfoMessageCellViewModel : BaseCellViewModel
    {
        private readonly Action<InfoMessageCellViewModel, InfoMessageCellViewModel> _refreshAction;
        public InfoMessageCellViewModel(Action<InfoMessageCellViewModel, InfoMessageCellViewModel> refreshAction)
        {
            _refreshAction = refreshAction;
        }
        public InfoMessage Message { get; set; }

        /// <summary>
        /// Reads and writes go straight to Message, so Message must be set before this property is
        /// used.
        /// </summary>
        public bool IsRead 
        { 
            get => Message.IsRead; 
            set 
            { 
                Message.IsRead = value;
                Update();
            } 
        }

        /// <summary>
        /// Hides the base property rather than overriding it, so only sets made through this type
        /// call Update.
        /// </summary>
        public new bool IsSelected
        { 
            get => base.IsSelected;
            set 
            { 
                base.IsSelected = value;
                Update();
            } 
        }

        public override bool Equals(object obj)
        {
            var item = obj as InfoMessageCellViewModel;
            if(item == null)
            {
                return false;
            }
            return Message.MessageKey == item.Message.MessageKey;
        }

        public void Update(InfoMessageCellViewModel oldItem = null)
        {
            // With no old item, the cell passes itself twice: Update() calls refresh(this, this).
            _refreshAction.Invoke(oldItem ?? this, this);
        }
    }
}
