/*
 * Lets a user paste activation codes, check each one against a remote license service, and
 * exchange the usable ones for a license key bound to a request ID. It can also fetch a key that
 * already exists for that ID. The caller sets RequestId, which is mirrored into a text box. The
 * check-all handler rebuilds _activatableCodes and _bridelorTagValueSum and writes a colored
 * per-code report. The generate handler relies on that state, so a check must run before
 * generating. Apply copies the key text box into LicenseKey for the caller and closes with a true
 * result.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Http.Json;
using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Newtonsoft.Json;
using Bridelor.Core;
using GarreZa.Windows;
using System;
using System.Net.Http;
using System.Windows.Controls;
using System.Windows.Documents;
using Telerik.Windows.Controls;
using GarreZa.Pages.Licenses.ViewModel;

namespace GarreZa.Pages.Licenses.View
{
    public partial class GenerateLicenseKeyView : ContainerWindowUserControl
    {
        /// <summary>
        /// Total of the integer values the service returned for accepted codes in the most recent
        /// check. It is reset at the start of each check and shown in the generate confirmation.
        /// </summary>
        private int _bridelorTagValueSum;
        /// <summary>
        /// Distinct codes accepted in the most recent check, kept in input order. This list, not
        /// the current text box contents, is what the generate request sends, so codes edited after
        /// a check are not picked up until the check runs again.
        /// </summary>
        private List<string> _activatableCodes = new();

        public GenerateLicenseKeyView()
        {
            this.InitializeComponent();
            base.Initialize<GenerateLicenseKeyViewModel>();
        }

        /// <summary>
        /// Result handed back to the caller. It is set only by ButtonApply_Clicked from the key
        /// text box, and cleared by OnClosed.
        /// </summary>
        public string LicenseKey { get; set; }

        private string requestId;
        /// <summary>
        /// The setter also writes the value into TextBoxRequestId. The generate guard reads that
        /// text box, while the request body and lookup URLs read this field.
        /// </summary>
        public string RequestId
        {
            get { return requestId; }
            set
            {
                requestId = value;
                TextBoxRequestId.Text = requestId;
            }
        }

        private string tagsNeeded;
        /// <summary>
        /// The setter copies the value into TextBoxBridelorTagsNeeded for display; nothing else in
        /// this class reads it.
        /// </summary>
        public string TagsNeeded
        {
            get { return tagsNeeded; }
            set
            {
                tagsNeeded = value;
                TextBoxBridelorTagsNeeded.Text = tagsNeeded;
            }
        }

        /// <summary>
        /// Only validates and asks for confirmation. The network call happens in
        /// GenerateLicenseKeyDialog_OnClosed once the dialog is answered.
        /// </summary>
        private void RadButtonGenerateLicenseKey_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(TextBoxRequestId.Text))
            {
                BridelorMessageBox.ShowAlertMessage("No Request ID found! Please read the ID at first from the target system at the license page.");
                return;
            }

            // The list is filled only by RadButtonCheckAllCodes_Click. If no check ran, or every
            // code was rejected, generating stops here.
            if (_activatableCodes.Count == 0)
            {
                BridelorMessageBox.ShowAlertMessage("No activatable codes are listed! Please check your entered activation codes and try again.");
                return;
            }

            // RadWindow.Confirm does not block. The answer arrives through the Closed callback, so
            // nothing after this call may depend on the user's choice.
            RadWindow.Confirm(new DialogParameters()
            {
                Content = new TextBlock()
                {
                    Text =
                        $"Are you sure to activate {_activatableCodes.Count} code(s) with an value of {_bridelorTagValueSum} SELMOtags? {Environment.NewLine}{Environment.NewLine}After the successful conversion the activation codes will not be useable again and are associated to the RequestID {RequestId}.",
                    TextWrapping = TextWrapping.Wrap, Width = 350
                },
                Closed = GenerateLicenseKeyDialog_OnClosed
            });
        }

        /// <summary>
        /// Being async void, any exception escaping here would be unobservable to the caller, so
        /// the whole request is wrapped in try/catch/finally.
        /// </summary>
        private async void GenerateLicenseKeyDialog_OnClosed(object sender, WindowClosedEventArgs e)
        {
            // A null DialogResult counts as false, so closing the dialog without choosing behaves
            // like cancelling and sends no request.
            if (e.DialogResult.GetValueOrDefault())
            {
                try
                {
                    // Wait cursor for the duration of the call. The finally block restores it on
                    // success, service error and exception alike.
                    this.Cursor = Cursors.Wait;

                    var client = new HttpClient();
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("text/plain"));
                    client.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded; charset=utf-8");

                    // Request body: the codes from the last check, the request ID, and the running
                    // application's version as a string. PostAsJsonAsync serializes it as JSON.
                    var jsonRequest = new LicenseKeyGenerateRequest();
                    jsonRequest.ActivationCodes = _activatableCodes;
                    jsonRequest.RequestID = this.RequestId;
                    jsonRequest.GarreZaVersion = Global.CurrentAppVersion.ToString();

                    var jsonUrl = @"https://license-service.example/api/GenerateLicenseKey";

                    var responsePost = await client.PostAsJsonAsync(jsonUrl, jsonRequest);
                    var responsePostContent = responsePost.Content.ReadAsStringAsync().Result;
                    // The response is parsed with Newtonsoft into the same response type used by
                    // the lookup calls. A non-empty Error field marks failure; otherwise the key
                    // fields are shown.
                    var result = JsonConvert.DeserializeObject<LicenseKeyGenerateResponse>(responsePostContent);

                    if (!string.IsNullOrEmpty(result.Error))
                    {
                        BridelorMessageBox.ShowAlertMessage("There is an error occurred while generating a license key! " + Environment.NewLine + " Message: " + result.Error);
                        // Clearing the key box means Apply cannot return a key left over from an
                        // earlier attempt after a failed generation.
                        this.TextBoxLicenseKey.Text = string.Empty;
                    }
                    else
                    {
                        // The previous tag count line appears only when BridelorTagsLicensedOld is
                        // above zero. For example, an old value of 500 adds that line, while 0
                        // omits it and leaves a trailing newline.
                        BridelorMessageBox.ShowInfoMessage($"Successfully generated license key: {Environment.NewLine}{Environment.NewLine}System ID: {result.SystemID}" +
                                                        $"{Environment.NewLine}License Key: {result.LicenseKey}{Environment.NewLine}SELMOtags: {result.BridelorTagsLicensed}" +
                                                        $"{Environment.NewLine}" + (result.BridelorTagsLicensedOld > 0 ? $"SELMOtags previous: {result.BridelorTagsLicensedOld}" : ""));
                        // Putting the key in the text box is what later lets Apply hand it to the
                        // caller.
                        this.TextBoxLicenseKey.Text = result.LicenseKey;
                    }
                }
                catch (Exception ex)
                {
                    // Covers transport failures, unreadable responses and a null parse result
                    // alike. The key text box is left unchanged on this path.
                    BridelorMessageBox.ShowErrorMessageToConfirm("An error is occurred while get the license key! Please try again and be sure to have an active internet connection. " + Environment.NewLine + " Message: " + ex.Message);
                }
                finally
                {
                    this.Cursor = null;
                }
            }
        }

        /// <summary>
        /// Resets state, clears the report, queries each entered line, and appends one colored
        /// report line per code. It then writes a summary and finally checks whether the request ID
        /// already has a licensed key.
        /// </summary>
        private async void RadButtonCheckAllCodes_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            // Both accumulators are reset here so a second check does not double count codes from
            // the previous run.
            _bridelorTagValueSum = 0;
            _activatableCodes.Clear();

            try
            {
                var client = new HttpClient();
                var allCodes = new List<string>();

                // Replacing the whole document range with empty text clears the previous report.
                var tr = new TextRange(this.RichTextBoxCodeCheck.Document.ContentStart, this.RichTextBoxCodeCheck.Document.ContentEnd);
                tr.Text = "";


                // Each line is trimmed, so blank lines become empty strings and go through the
                // same duplicate and query path as real codes.
                var activationCodes = GetLinesCollectionFromTextBox(this.TextBoxCodes);
                foreach (string activationCode in activationCodes)
                {
                    // A TextRange spanning only ContentEnd inserts its text at the end of the
                    // document. Each report fragment is therefore appended, then styled on its
                    // own.
                    var trCode = new TextRange(this.RichTextBoxCodeCheck.Document.ContentEnd, this.RichTextBoxCodeCheck.Document.ContentEnd);

                    // allCodes holds every distinct code seen so far, accepted or not. A repeated
                    // code is never queried and never counted twice. For example, the input A, B,
                    // A queries A once and reports the second A as a duplicate.
                    if (allCodes.Contains(activationCode))
                    {
                        trCode.Text = activationCode + ": ";
                        trCode.ApplyPropertyValue(TextElement.FontFamilyProperty, "Courier New");
                        trCode.ApplyPropertyValue(TextElement.FontSizeProperty, "12");
                        trCode.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.LightGray);

                        trCode = new TextRange(this.RichTextBoxCodeCheck.Document.ContentEnd, this.RichTextBoxCodeCheck.Document.ContentEnd);
                        trCode.Text = "multiple in list" + Environment.NewLine;
                        trCode.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.IndianRed);
                        trCode.ApplyPropertyValue(TextElement.FontFamilyProperty, "Courier New");
                        trCode.ApplyPropertyValue(TextElement.FontSizeProperty, "12");
                    }
                    else
                    {
                        // The code is recorded before its request is sent, so a later repeat is
                        // flagged as a duplicate even if this query is rejected.
                        allCodes.Add(activationCode);
                        // The same client is reused on every iteration; clearing Accept first
                        // stops the header value from piling up across codes.
                        client.DefaultRequestHeaders.Accept.Clear();
                        client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("text/plain"));
                        client.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type",
                            "application/x-www-form-urlencoded; charset=utf-8");

                        var jsonUrl =
                            "https://license-service.example/api/checkactivationcode/" + activationCode;
                        var responsePost = await client.GetAsync(jsonUrl);
                        var responsePostContent = responsePost.Content.ReadAsStringAsync().Result;

                        trCode.Text = activationCode + ": ";
                        trCode.ApplyPropertyValue(TextElement.FontFamilyProperty, "Courier New");
                        trCode.ApplyPropertyValue(TextElement.FontSizeProperty, "12");
                        trCode.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.LightGray);

                        // Handle response value

                        if (int.TryParse(responsePostContent, out int codeValue))
                        {
                            // Only -1, -2 and -3 are treated as rejections. Any other integer,
                            // including zero, is taken as the code's value, added to the sum, and
                            // the code is accepted. For example, replies of 100 and 250 give a sum
                            // of 350 with two codes.
                            switch (codeValue)
                            {
                                // -1: code not found | -2: error | -3: already used | else code value
                                case -1:
                                    trCode = new TextRange(this.RichTextBoxCodeCheck.Document.ContentEnd,
                                        this.RichTextBoxCodeCheck.Document.ContentEnd);
                                    trCode.Text = "code not found" + Environment.NewLine;
                                    trCode.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.IndianRed);
                                    trCode.ApplyPropertyValue(TextElement.FontFamilyProperty, "Courier New");
                                    trCode.ApplyPropertyValue(TextElement.FontSizeProperty, "12");
                                    break;

                                case -2:
                                    trCode = new TextRange(this.RichTextBoxCodeCheck.Document.ContentEnd,
                                        this.RichTextBoxCodeCheck.Document.ContentEnd);
                                    trCode.Text = "error" + Environment.NewLine;
                                    trCode.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.IndianRed);
                                    trCode.ApplyPropertyValue(TextElement.FontFamilyProperty, "Courier New");
                                    trCode.ApplyPropertyValue(TextElement.FontSizeProperty, "12");
                                    break;

                                case -3:
                                    trCode = new TextRange(this.RichTextBoxCodeCheck.Document.ContentEnd,
                                        this.RichTextBoxCodeCheck.Document.ContentEnd);
                                    trCode.Text = "already activated" + Environment.NewLine;
                                    trCode.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.IndianRed);
                                    trCode.ApplyPropertyValue(TextElement.FontFamilyProperty, "Courier New");
                                    trCode.ApplyPropertyValue(TextElement.FontSizeProperty, "12");
                                    break;

                                default:
                                    // Only this branch changes the sum, so rejected and duplicate
                                    // codes never contribute to it.
                                    _bridelorTagValueSum += codeValue;
                                    trCode = new TextRange(this.RichTextBoxCodeCheck.Document.ContentEnd,
                                        this.RichTextBoxCodeCheck.Document.ContentEnd);
                                    trCode.Text = codeValue + " SELMOtags" + Environment.NewLine;
                                    trCode.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.LimeGreen);
                                    trCode.ApplyPropertyValue(TextElement.FontFamilyProperty, "Courier New");
                                    trCode.ApplyPropertyValue(TextElement.FontSizeProperty, "12");

                                    // Likewise, this is the only place a code becomes eligible for
                                    // generation.
                                    _activatableCodes.Add(activationCode);
                                    break;
                            }
                        }
                        else
                        {
                            trCode = new TextRange(this.RichTextBoxCodeCheck.Document.ContentEnd,
                                this.RichTextBoxCodeCheck.Document.ContentEnd);
                            trCode.Text = "error in response" + Environment.NewLine;
                            trCode.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.IndianRed);
                            trCode.ApplyPropertyValue(TextElement.FontFamilyProperty, "Courier New");
                            trCode.ApplyPropertyValue(TextElement.FontSizeProperty, "12");
                        }
                    }
                }

                // Appended after the loop, so it reflects exactly the accumulators built above.
                var finishText = new TextRange(this.RichTextBoxCodeCheck.Document.ContentEnd, this.RichTextBoxCodeCheck.Document.ContentEnd);
                finishText.Text = $"{Environment.NewLine}We have found " +
                                  $"{_activatableCodes.Count} code(s) with a total value of {_bridelorTagValueSum} SELMOtags, " +
                                  $"press the 'Generate License key' button to convert all the codes to a license key.{Environment.NewLine}";

                finishText.ApplyPropertyValue(TextElement.FontFamilyProperty, "Segoe UI");
                finishText.ApplyPropertyValue(TextElement.FontSizeProperty, "12");
                finishText.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.LightGray);

                // The lookup of an existing key has its own catch that ignores failures. A problem
                // there leaves the finished report in place and shows no error box.
                try
                {
                    // With no request ID there is nothing to look up, so the upgrade notice is
                    // skipped.
                    if (!string.IsNullOrEmpty(RequestId))
                    {
                        var urlFetchIfExists = @$"https://license-service.example/api/CheckLicenseKey/{RequestId}";
                        var responseFetch = await client.GetAsync(urlFetchIfExists);
                        var responseFetchContent = responseFetch.Content.ReadAsStringAsync().Result;
                        var resultFetch = JsonConvert.DeserializeObject<LicenseKeyGenerateResponse>(responseFetchContent);

                        // The null check covers a body that deserializes to nothing. The notice
                        // appears only when the existing key already licenses a positive tag
                        // count.
                        if (resultFetch != null && resultFetch.BridelorTagsLicensed > 0)
                        {
                            var textRule = new TextRange(this.RichTextBoxCodeCheck.Document.ContentEnd, this.RichTextBoxCodeCheck.Document.ContentEnd);
                            textRule.Text = Environment.NewLine + "UPGRADEABLE LICENSE KEY FOUND: ";
                            textRule.ApplyPropertyValue(TextElement.FontFamilyProperty, "Segoe UI");
                            textRule.ApplyPropertyValue(TextElement.FontSizeProperty, "12");
                            textRule.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.DarkOrange);

                            var textRule2 = new TextRange(this.RichTextBoxCodeCheck.Document.ContentEnd, this.RichTextBoxCodeCheck.Document.ContentEnd);
                            textRule2.Text = $"For this system ID there are already {resultFetch.BridelorTagsLicensed} " +
                                             $"SELMOtags licensed. After the activation (generate license key) the old license key will be upgraded.{Environment.NewLine}";
                            textRule2.ApplyPropertyValue(TextElement.FontFamilyProperty, "Segoe UI");
                            textRule2.ApplyPropertyValue(TextElement.FontSizeProperty, "12");
                            textRule2.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.LightGray);
                        }
                    }
                }
                catch
                {
                    // ignored
                }


                // Scrolls so the summary and any upgrade notice at the bottom are visible.
                this.RichTextBoxCodeCheck.ScrollToEnd();

            }
            catch (Exception ex)
            {
                // Reached when a per-code request throws, which ends the loop early. Report lines
                // and accumulated codes up to that point remain, but no summary is written.
                BridelorMessageBox.ShowErrorMessageToConfirm("An error is occurred while check the activation codes! Please try again and be sure to have an active internet connection. " + Environment.NewLine + " Message: " + ex.Message);
            }
            finally
            {
                this.Cursor = null;
            }
        }

        /// <summary>
        /// Returns one trimmed entry per line reported by the text box. Trim also strips the
        /// line-break characters that GetLineText includes.
        /// </summary>
        private StringCollection GetLinesCollectionFromTextBox(TextBox textBox)
        {
            var lines = new StringCollection();

            int linesCount = textBox.LineCount;
            for (int i = 0; i < linesCount; i++)
            {
                lines.Add(textBox.GetLineText(i).Trim());
            }
            return lines;
        }

        /// <summary>
        /// Looks up an already issued key for RequestId without spending any codes. Unlike
        /// generation, this handler has no guard for an empty request ID.
        /// </summary>
        private async void RadButtonCheckForLicenseKey_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Wait;

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("text/plain"));
                client.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded; charset=utf-8");

                var url = @$"https://license-service.example/api/CheckLicenseKey/{RequestId}";

                var response = await client.GetAsync(url);
                var responseFetchContent = response.Content.ReadAsStringAsync().Result;
                var result = JsonConvert.DeserializeObject<LicenseKeyGenerateResponse>(responseFetchContent);

                // The Error field is checked first. Only when it is empty does the code
                // distinguish between no key and a found key.
                if (!string.IsNullOrEmpty(result.Error))
                {
                    BridelorMessageBox.ShowErrorMessageToConfirm("There is an error occurred while check for a license key! " + Environment.NewLine + " Message: " + result.Error);
                    this.TextBoxLicenseKey.Text = string.Empty;
                }
                else
                {
                    if (string.IsNullOrEmpty(result.LicenseKey))
                    {
                        // On this path the key text box keeps whatever it held before.
                        BridelorMessageBox.ShowAlertMessage("No license key found for the request ID " + this.RequestId + "!");
                    }
                    else
                    {
                        BridelorMessageBox.ShowInfoMessage($"Successfully restored license key: {Environment.NewLine}{Environment.NewLine}SELMOtags: {result.BridelorTagsLicensed}" +
                                                        $"{Environment.NewLine}System ID: {result.SystemID}{Environment.NewLine}License Key: {result.LicenseKey}{Environment.NewLine}");
                        // As with generation, filling the text box is what makes the restored key
                        // available to Apply.
                        this.TextBoxLicenseKey.Text = result.LicenseKey;
                    }
                }
            }
            catch (Exception ex)
            {
                BridelorMessageBox.ShowErrorMessageToConfirm("An error is occurred while get the license key! Please try again and be sure to have an active internet connection. " + Environment.NewLine + " Message: " + ex.Message);
            }
            finally
            {
                this.Cursor = null;
            }
        }

        /// <summary>
        /// Only the Apply action id is handled; any other button id is ignored.
        /// </summary>
        public override void OnButtonClicked(UiActionEventArgs args)
        {
            if (args.ButtonId.Equals(ButtonApplyClicked))
            {
                ButtonApply_Clicked();
            }
        }

        /// <summary>
        /// Passes on whatever the key text box currently holds, whether generated, restored, typed
        /// by hand or empty. It then marks the dialog as accepted and closes it.
        /// </summary>
        private void ButtonApply_Clicked()
        {
            LicenseKey = TextBoxLicenseKey.Text;
            WindowBehavior.DialogResult = true;
            WindowBehavior.Close();
        }

        /// <summary>
        /// A fixed identifier, so OnButtonClicked can match the Apply action by value across
        /// instances.
        /// </summary>
        public static UiActionId ButtonApplyClicked { get; } = new UiActionId(Guid.Parse("532420ee-5565-4939-bac3-f32de483c324"));


        /// <summary>
        /// Clears the result and marks the dialog as not accepted.
        /// </summary>
        public override void OnClosed()
        {
            LicenseKey = string.Empty;
            WindowBehavior.DialogResult = false;
        }

        /// <summary>
        /// Returns an empty list, so this view supplies no button configurations of its own.
        /// </summary>
        public override IEnumerable<WindowButtonConfig> GetButtons()
        {
            var collection = new List<WindowButtonConfig>();
            return collection;
        }
    }
}
