/*
 * Describes one attachment held by a support screen. It exposes the attachment's name and raw
 * bytes, and derives a readable size label from the byte count. Its remove command passes the cell
 * back to the parent SupportViewModel, which owns the attachment collection.
 */
using MvvmCross.Core.ViewModels;
using System.Windows.Input;

namespace FennoVex.Core.MvvmCore
{
    public class AttachmentCell
    {
        SupportViewModel _parent;
        public AttachmentCell(SupportViewModel parent)
        {
            _parent = parent;
        }

        public string Name { get; set; }

        public byte[] ImageBytes { get; set; }

        public string Size
        {
            get
            {
                return GetSizeString(ImageBytes);
            }
        }

        /// <summary>
        /// Counts up to 1000 stay in bytes, counts up to 1000000 become KB and larger counts become
        /// MB. The division is integer division on an int, so the result is truncated to a whole
        /// number: 1500 gives "1 KB" and 2500000 gives "2 MB".
        /// </summary>
        string GetSizeString(byte[] imageBytes)
        {
            var size = imageBytes.Length;
            var dimension = "B";
            double scaledSize = size;
            if (size > 1000)
            {
                if (size > 1000000)
                {
                    dimension = "MB";
                    scaledSize = size / 1048576;
                }
                else
                {
                    dimension = "KB";
                    scaledSize = size / 1024;
                }
            }
            return $"{scaledSize} {dimension}";
        }

        public ICommand RemoveAttachmentCommand
        {
            get
            {
                // A new command is created on every read, and each one removes this same cell.
                return new MvxCommand(() =>
                {
                    _parent.RemoveAttachment(this);
                });
            }
        }
    }
}
