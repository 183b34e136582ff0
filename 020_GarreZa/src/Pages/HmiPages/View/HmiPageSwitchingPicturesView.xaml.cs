/*
 * Lets the user choose an ON and an OFF image for an HMIBindItem inside a host window. Each add
 * button records which slot it is filling in a shared flag, then opens a file dialog. The dialog's
 * FileOk handler reads that flag to decide where the loaded image goes. Files over the size limit,
 * or files that fail to load, cancel the FileOk event, so the dialog stays open for another
 * choice. OK closes the window only when both images are present; Cancel closes it
 * unconditionally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Bridelor.Core.BridelorCreatorTypes.HMIPage;
using GarreZa.Pages.HmiPages.ViewModel;
using GarreZa.Windows;

namespace GarreZa.Pages.HmiPages.View
{
    /// <summary>
    /// Interaction logic for HmiPageSwitchingPicturesView.xaml
    /// </summary>
    public partial class HmiPageSwitchingPicturesView : ContainerWindowUserControl
    {
        /// <summary>
        /// Receives the loaded bitmaps. The image handlers and OK dereference it, so it must be
        /// non-null by then; the parameterless constructor does not set it.
        /// </summary>
        public HMIBindItem HmiBindItem { get; set; }
        private const string FILTER = "Image Files (*.bmp;*.png;*.jpg;*.jpeg;*.gif;*.tiff)|*.bmp;*.png;*.jpg;*.jpeg;*.gif;*.tiff";
        /// <summary>
        /// Records which slot the next FileOk fills. It is written just before ShowDialog, so
        /// FileOk always sees the value for the button that opened the dialog.
        /// </summary>
        private bool _addImageON = true;

        public HmiPageSwitchingPicturesView()
        {
            this.InitializeComponent();
            this.Initialize<HmiPageSwitchingPicturesViewModel>();
        }

        public HmiPageSwitchingPicturesView(HMIBindItem hmiBindItem)
        {
            this.InitializeComponent();
            this.HmiBindItem = hmiBindItem;
        }

        private void ButtonAddImageOn_Click(object sender, RoutedEventArgs e)
        {
            this._addImageON = true;
            var openFileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Title = "Select Image ON",
                Filter = FILTER,
                FilterIndex = 1,
                Multiselect = false
            };

            // FileOk runs while the dialog is still open. Setting e.Cancel there keeps the dialog
            // open instead of returning the file.
            openFileDialog.FileOk += OpenFileDialog_FileOk;
            openFileDialog.ShowDialog();
        }

        private void ButtonAddImageOff_Click(object sender, RoutedEventArgs e)
        {
            this._addImageON = false;
            var openFileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Title = "Select Image OFF",
                Filter = FILTER,
                FilterIndex = 1,
                Multiselect = false
            };

            openFileDialog.FileOk += OpenFileDialog_FileOk;
            openFileDialog.ShowDialog();
        }

        private void OpenFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var fileInfo = new FileInfo((sender as System.Windows.Forms.OpenFileDialog).FileName);
            // The limit is in bytes: a 512000-byte file is rejected, while a 500000-byte file
            // passes.
            if (fileInfo.Length > 500000) // 500KB
            {
                BridelorMessageBox.ShowAlertMessage("File is too large. Maximum file size is 500KB.");
                e.Cancel = true;
            }
            else
            {
                try
                {
                if (this._addImageON)
                {
                    // ImageOn is assigned before BrushOn is read. The preview therefore takes its
                    // image source from the item after the new bitmap is stored.
                    this.HmiBindItem.ImageOn = (System.Drawing.Bitmap)System.Drawing.Image.FromFile((sender as System.Windows.Forms.OpenFileDialog).FileName);
                    this.ImageBrushBorderOn.ImageSource = this.HmiBindItem.BrushOn.ImageSource;
                    this.ImageBrushBorderOn.Stretch = Stretch.Uniform;
                }
                else
                {
                    this.HmiBindItem.ImageOff = (System.Drawing.Bitmap)System.Drawing.Image.FromFile((sender as System.Windows.Forms.OpenFileDialog).FileName);
                    this.ImageBrushBorderOff.ImageSource = this.HmiBindItem.BrushOff.ImageSource;
                    this.ImageBrushBorderOff.Stretch = Stretch.Uniform;
                }
                }
                catch (Exception ex) when (ex is OutOfMemoryException || ex is InvalidCastException || ex is ArgumentException)
                {
                    BridelorMessageBox.ShowAlertMessage("The selected file could not be loaded as an image.");
                    e.Cancel = true;
                }
            }
        }

        private void ButtonRemoveImageOn_Click(object sender, RoutedEventArgs e)
        {
            // The preview and the stored image are both cleared. OK will then refuse to close
            // until a new ON image is added.
            this.ImageBrushBorderOn.ImageSource = null;
            this.HmiBindItem.ImageOn = null;
        }

        private void ButtonRemoveImageOff_Click(object sender, RoutedEventArgs e)
        {
            this.ImageBrushBorderOff.ImageSource = null;
            this.HmiBindItem.ImageOff = null;
        }

        /// <summary>
        /// Dispatches the host window's button events by id. Ids other than OK and Cancel are
        /// ignored.
        /// </summary>
        public override void OnButtonClicked(UiActionEventArgs args)
        {
            if (args.ButtonId.Equals(WellKnownUiActionEvents.ButtonOkClicked))
            {
                this.ButtonOk_Clicked();
            }
            else if (args.ButtonId.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
            {
                this.ButtonCancel_Clicked();
            }
        }
        private void ButtonOk_Clicked()
        {

            // Both images are required. If either is missing, an alert is shown and the window
            // stays open.
            if (this.HmiBindItem.ImageOn != null && this.HmiBindItem.ImageOff != null)
            {
                // WindowBehavior is expected to be supplied by the host window; the null-forgiving
                // operator assumes it is set.
                this.WindowBehavior!.DialogResult = true;
                this.WindowBehavior.Close();
                
            }
            else
            {
                BridelorMessageBox.ShowAlertMessage("Please add both images");
            }
        }

        private void ButtonCancel_Clicked()
        {
            this.WindowBehavior!.Close();
        }

        public override void OnClosed()
        {
        }

        /// <summary>
        /// A new, empty list is built and returned on every call.
        /// </summary>
        public override IEnumerable<WindowButtonConfig> GetButtons()
        {
            var list = new List<WindowButtonConfig>();
            return list;
        }
    }
}
