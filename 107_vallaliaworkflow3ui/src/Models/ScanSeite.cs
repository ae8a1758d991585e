/*
 * Represents one page image with a page number, a selection flag and commands to rotate or delete
 * it. The page holds a clone of the frame it is given and a back-reference to its owning document,
 * which Delete uses to remove the page from that document's list, so the document's handler
 * finishes the clean-up. A null frame yields a page with no image and no commands.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Vallalia.Common.OsTools.Collections;
using Vallalia.Common.Ui.Utils;

namespace vallalia.workflow3.ui.Models
{
    internal sealed class ScanSeite : INotifyPropertyChanged, IScanElement, IDisposable
    {
        #region fields

        private BitmapSource _bitmap;
        private bool _isSelected;
        private string _pageNo;

        #endregion fields

        #region ctors

        public ScanSeite(ScanDokument scanDokument, BitmapFrame bitmapFrame, string fileName, bool autoDelete)
            : this(bitmapFrame)
        {
            ScanDokument = scanDokument;
            FileName = fileName;
            AutoDelete = autoDelete;
        }

        /// <summary>
        /// With a null frame the page keeps Bitmap and both commands null; ScanDokument's handler
        /// later removes such imageless pages.
        /// </summary>
        public ScanSeite(BitmapFrame bitmapFrame)
        {
            if (bitmapFrame == null)
            {
                return;
            }

            Bitmap = (BitmapSource)bitmapFrame.Clone();
            DeleteCommand = new DelegateCommand(Delete);
            RotateCommand = new DelegateCommand(Rotate);
        }

        #endregion ctors

        #region properties

        /// <summary>
        /// Write-only from outside and read only by Delete, so it must be set before DeleteCommand
        /// runs.
        /// </summary>
        public ScanDokument ScanDokument { private get; set; }
        /// <summary>
        /// FileName and AutoDelete are set only by the four-argument constructor; a page built from
        /// a frame alone has null and false.
        /// </summary>
        public string FileName { get; }
        public bool AutoDelete { get; }

        public BitmapSource Bitmap
        {
            get => _bitmap;
            set
            {
                if (Equals(value, _bitmap))
                {
                    return;
                }
                // A clone is stored, so later changes to the caller's instance do not reach this
                // page.
                _bitmap = (BitmapSource)value.Clone();
                OnPropertyChanged();
            }
        }

        public string PageNo
        {
            get => _pageNo;
            set
            {
                if (value == _pageNo)
                {
                    return;
                }
                _pageNo = value;
                OnPropertyChanged();
            }
        }

        public ICommand DeleteCommand { get; }

        public ICommand RotateCommand { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (value.Equals(_isSelected))
                {
                    return;
                }
                _isSelected = value;
                OnPropertyChanged();
            }
        }

        #endregion properties

        #region methods

        public void Dispose()
        {
            DeleteCommand?.TryDispose();
            RotateCommand?.TryDispose();
            _bitmap?.TryDispose();
            _bitmap = null;
            ScanDokument = null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion methods

        #region commands and actions

        private void Rotate(object obj)
        {
            // Wraps the current image in a TransformedBitmap turned 90 degrees clockwise;
            // assigning it through Bitmap clones it and notifies, so each call adds another
            // quarter turn.
            var tr = new TransformedBitmap();
            tr.BeginInit();
            tr.Source = Bitmap;
            var rz = new RotateTransform(90);
            tr.Transform = rz;
            tr.EndInit();
            Bitmap = tr;
        }

        private void Delete(object o)
        {
            ScanDokument.Seiten.Remove(this);
        }

        #endregion commands and actions

        #region NotifyPropertyChanged

        // This method is called by the Set accessor of each property.
        // The CallerMemberName attribute that is applied to the optional propertyName
        // parameter causes the property name of the caller to be substituted as an argument.
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion NotifyPropertyChanged
    }
}
