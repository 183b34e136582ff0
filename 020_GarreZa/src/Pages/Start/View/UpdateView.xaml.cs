/*
 * Downloads an installer blob from Azure Blob Storage into the temp folder on a background worker,
 * then lets the user run it or copy it elsewhere. On load, a two-second DispatcherTimer fires once
 * and starts the BackgroundWorker, whose DoWork streams the blob in 1 MB chunks and reports text
 * and a percentage through ProgressChanged. RunWorkerCompleted enables or disables the two window
 * actions according to the boolean result. Both the run and save handlers read
 * installerPathCurrent, which DownloadBlob sets, so they rely on a download having happened first.
 */
using System;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Input;
using Telerik.Windows.Controls.FileDialogs;
using Telerik.Windows.Controls;
using GarreZa.Windows;
using GarreZa.Helper;
using GarreZa.Properties;
using System.Collections.Generic;
using GarreZa.Pages.Start.ViewModel;

namespace GarreZa.Pages.Start.View
{
    /// <summary>
    /// Interaction logic for UpdateView.xaml
    /// </summary>
    public partial class UpdateView : ContainerWindowUserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Runs DownloadBlob off the UI thread; because it is started from the UI thread, its
        /// progress and completion handlers run back on it and can touch window state.
        /// </summary>
        private BackgroundWorker workerDownload;
        /// <summary>
        /// Used as a one-shot delay: Timer_Tick stops it before starting the worker.
        /// </summary>
        private DispatcherTimer timerStartDownload;
        /// <summary>
        /// Set by DownloadBlob before any bytes are written, then read by the run and save
        /// handlers.
        /// </summary>
        private string installerPathCurrent;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fixed identifiers matched in OnButtonClicked and passed to SetEnabled to switch the
        /// actions on or off.
        /// </summary>
        public static UiActionId ButtonRunInstallerClicked { get; } = new UiActionId(Guid.Parse("df466a87-9465-49c6-8b6e-60f85d3f1e1a"));

        public static UiActionId ButtonSaveInstallerClicked { get; } = new UiActionId(Guid.Parse("d7449d5b-39b1-4580-940e-6777f39c4be8"));

        public string InfoText { get; set; } = "Starting download Garreza...";

        /// <summary>
        /// Read from StudioUpdater on every access rather than cached.
        /// </summary>
        private string connString => GarreZa.Features.StudioUpdate.Model.StudioUpdater.ConnectionString;
        private string containerName = "setups";

        /// <summary>
        /// Serves both as the blob name in the container and as the file name under the temp
        /// folder, so it must be set before the timer fires.
        /// </summary>
        public string BlobPath { get; set; }
        public double ProgressValue { get; set; }


        public UpdateView()
        {
            InitializeComponent();

            Initialize<UpdateViewModel>();

            workerDownload = new BackgroundWorker();
            workerDownload.DoWork += WorkerDownload_DoWork;
            workerDownload.RunWorkerCompleted += WorkerDownload_RunWorkerCompleted;
            workerDownload.ProgressChanged += WorkerDownload_ProgressChanged;
            // Without these two flags, ReportProgress and CancelAsync throw
            // InvalidOperationException.
            workerDownload.WorkerReportsProgress = true;
            workerDownload.WorkerSupportsCancellation = true;

            timerStartDownload = new DispatcherTimer();
            timerStartDownload.Interval = TimeSpan.FromSeconds(2);
            timerStartDownload.Tick += Timer_Tick;

            // Bindings resolve against this control's own properties such as InfoText and
            // ProgressValue.
            DataContext = this;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (timerStartDownload != null)
            {
                timerStartDownload.Start();
            }
        }

        private void WorkerDownload_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState carries the "x of y MB" text built in DownloadBlob.
            InfoText = e.UserState.ToString();
            ProgressValue = e.ProgressPercentage;
        }

        private void WorkerDownload_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                InfoText = "Download canceled!";

                this.WindowBehavior.SetEnabled(ButtonRunInstallerClicked, false);
                this.WindowBehavior.SetEnabled(ButtonSaveInstallerClicked, false);
            }
            else if (e.Result is bool result)
            {
                if (result)
                {
                    this.InfoText = "Download finished successfully!";

                    this.WindowBehavior.SetEnabled(ButtonRunInstallerClicked, true);
                    this.WindowBehavior.SetEnabled(ButtonSaveInstallerClicked, true);
                }
                else
                {
                    this.InfoText = "Error occurred while downloading!";

                    this.WindowBehavior.SetEnabled(ButtonRunInstallerClicked, false);
                    this.WindowBehavior.SetEnabled(ButtonSaveInstallerClicked, false);
                }
            }
            else
            {
                this.InfoText = "Error occurred while downloading!";

                this.WindowBehavior.SetEnabled(ButtonRunInstallerClicked, false);
                this.WindowBehavior.SetEnabled(ButtonSaveInstallerClicked, false);
            }
        }

        /// <summary>
        /// Exceptions are caught here, so the completed handler sees a false result instead of
        /// e.Error.
        /// </summary>
        private void WorkerDownload_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DownloadBlob();

                e.Result = true;
            }
            catch (Exception)
            {
                e.Result = false;
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (timerStartDownload != null)
            {
                timerStartDownload.Stop();
            }

            // The IsBusy check keeps RunWorkerAsync from being called on a worker that is still
            // running, which would throw.
            if (workerDownload != null && !workerDownload.IsBusy)
            {
                workerDownload.RunWorkerAsync();
            }
        }

        public void DownloadBlob()
        {
            BlobClient blob = new BlobClient(
               connectionString: connString,
               blobContainerName: containerName,
               blobName: BlobPath);

            // The response content is a stream that the loop below reads chunk by chunk.
            BlobDownloadInfo download = blob.Download().Value;

            // If BlobPath contains folder segments, they become subfolders of the temp path, and
            // File.Create needs those folders to exist.
            string tempFilePath = Path.Combine(Path.GetTempPath(), BlobPath);

            installerPathCurrent = tempFilePath;

            using (FileStream tempFile = File.Create(tempFilePath))
            {
                var bytesDownloaded = 0;
                var data = new byte[1048576]; // 1048576 bytes = 1 MB
                int numberOfBytesRead;

                // Read can return fewer bytes than the buffer holds and returns 0 only at the end
                // of the stream.
                while ((numberOfBytesRead = download.Content.Read(data, 0, data.Length)) != 0)
                {
                    // Cancellation is checked once per chunk, so a cancelled download leaves a
                    // partially written temp file.
                    if (workerDownload.CancellationPending)
                    {
                        break;
                    }

                    tempFile.Write(data, 0, numberOfBytesRead);

                    bytesDownloaded += numberOfBytesRead;

                    // Update user on download status           
                    var amountDownloaded = (bytesDownloaded / 1048576.0).ToString("0.000");

                    var totalBytesToDownload = (download.ContentLength / 1048576.0).ToString("0.000");

                    string userInfoText = amountDownloaded + " of " + totalBytesToDownload + " MB";

                    // Convert.ToInt32 rounds the double result, so 33.33 becomes 33.
                    int progressPercentage = Convert.ToInt32(GetProgressPercentage(download.ContentLength, bytesDownloaded));

                    workerDownload.ReportProgress(progressPercentage, userInfoText);

                    Task.Delay(20);
                }

                download.Content.Close();

                tempFile.Close();
            }
        }

        private double GetProgressPercentage(double totalSize, double currentSize)
        {
            // Example: 524288 bytes read of 1048576 total gives 50.
            return ((currentSize / totalSize) * 100);
        }

        public override void OnButtonClicked(UiActionEventArgs args)
        {
            // Dispatches window action clicks by comparing against the two static identifiers.
            if (args.ButtonId.Equals(UpdateView.ButtonRunInstallerClicked))
            {
                ButtonRunInstaller_Clicked();
            }
            else if (args.ButtonId.Equals(UpdateView.ButtonSaveInstallerClicked))
            {
                ButtonSaveInstaller_Clicked();
            }
        }

        private void ButtonSaveInstaller_Clicked()
        {
            RadSaveFileDialog dialog = new RadSaveFileDialog();
            dialog.Owner = this;
            // Suggests the blob's file name, taken from the temp path.
            dialog.FileName = Path.GetFileName(installerPathCurrent);
            dialog.Filter = "Windows Installer file (*.msi)|*.msi";
            dialog.DefaultExt = "compiled-library";
            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            bool? dialogResult = dialog.ShowDialog();
            if (dialogResult == true)
            {
                Cursor = Cursors.Wait;

                try
                {
                    // The third argument allows overwriting an existing file at the chosen
                    // location.
                    File.Copy(installerPathCurrent, dialog.FileName, true);

                    Telemetry.TrackEvent($"Installer {Path.GetFileName(installerPathCurrent)} saved to {dialog.FileName}");

                    // A DialogResult of false marks the save path, while the run path sets true.
                    this.WindowBehavior.DialogResult = false;
                    this.WindowBehavior.Close();
                }
                catch (Exception ex)
                {
                    Telemetry.TrackException(ex);

                    BridelorMessageBox.ShowErrorMessageToConfirm($"Error occurred while saving installer! Exception: {ex.GetType()}, Message: {ex.Message}");
                }

                // Reached after both success and failure, so the wait cursor is always cleared.
                Cursor = null;
            }
        }

        private void ButtonRunInstaller_Clicked()
        {
            try
            {
                // Starts the installer from its temp location; on success the window closes with a
                // DialogResult of true.
                ProcessExecutor.ExecuteExe(installerPathCurrent);

                this.WindowBehavior.DialogResult = true;
                this.WindowBehavior.Close();
            }
            catch (Exception ex)
            {
                Telemetry.TrackException(ex);

                BridelorMessageBox.ShowErrorMessageToConfirm($"Error occurred while running installer! Exception: {ex.GetType()}, Message: {ex.Message}");
            }
        }

        /// <summary>
        /// CancelAsync only sets CancellationPending, which the read loop checks between chunks.
        /// </summary>
        public override void OnClosed()
        {
            if (workerDownload != null && workerDownload.IsBusy)
            {
                workerDownload.CancelAsync();
            }
        }

        public override IEnumerable<WindowButtonConfig> GetButtons()
        {
            // Returns an empty list; the two actions are addressed by UiActionId instead.
            List<WindowButtonConfig> output = new List<WindowButtonConfig>();


            return output;
        }
    }
}
