/*
 * Shows a driver template's source code in a Telerik RadSyntaxEditor and compiles it through the
 * view model after a pause in typing. Each document change restarts a 1500 ms System.Timers.Timer.
 * Only when that timer elapses with no further change is the current text read and compiled. The
 * constructor attaches the timer handler, builds the view model from the template and loads the
 * template's SourceCode into a new TextDocument. It then registers the structured-text
 * classification tagger and applies the shared editor style. Content changes also write the text
 * to the view model at once, so the stored source stays current while the compile waits.
 */
using System;
using System.Timers;
using Timer = System.Timers.Timer;
using System.Windows;
using Calsavex.Wpf.View;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Driver.DriverEditor.ViewModel;
using GarreZa.Function;
using GarreZa.Pages.SyntaxEditor;
using Bridelor.Project.Model.Dto;
using Telerik.Windows.Controls;
using Telerik.Windows.SyntaxEditor.Core.Tagging;
using Telerik.Windows.SyntaxEditor.Core.Text;

namespace GarreZa.Driver.DriverEditor.View
{
    public partial class FunctionSyntaxEditorView : UserControlBase
    {
        #region Fields

        private readonly FunctionSyntaxEditorViewModel _vm;

        /// <summary>
        /// Intervall [ms] in dem die Codeinhalte an den Compiler übergeben wird
        /// </summary>
        private const int RefreshIntervalCodeCompiler = 1500;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread, which is
        /// why CompileCode goes through the Dispatcher.
        /// </summary>
        private Timer _countDown = new Timer(RefreshIntervalCodeCompiler); // Intervall für den Codecompiler

        #endregion Fields

        #region Constructors

        internal FunctionSyntaxEditorView(DriverTemplateTableEntry template)
        {
            // The handler is subscribed only once. The timer stays idle until the first change
            // reaches TriggerCodeChanged, because a timer built with only an interval is not
            // enabled.
            _countDown.Elapsed += CountDown_Elapsed;
            InitializeComponent();
            _vm = Initialize<FunctionSyntaxEditorViewModel, DriverTemplateTableEntry>(template);
            // The editor gets a fresh TextDocument filled with the template's SourceCode,
            // replacing whatever document it held after InitializeComponent.
            RadSyntaxEditorPlcCode.Document = new TextDocument(template.SourceCode);
            InitSyntaxEditorControl();
        }

        #endregion Constructors

        #region Methods

        private void InitSyntaxEditorControl()
        {
            // PLC_COLOR_PLUGIN
            var taggerStructTagger = new StructureTextTagger(RadSyntaxEditorPlcCode);
            RadSyntaxEditorPlcCode.AllowScaling = false;
            RadSyntaxEditorPlcCode.UseMonospacedFontOptimization = true;
            // The tagger is registered for ClassificationTag, so its classifications decide how
            // the code text is colored.
            RadSyntaxEditorPlcCode.TaggersRegistry.RegisterTagger<ClassificationTag>(taggerStructTagger);

            SyntaxEditorHelper.SetEditorStyle(RadSyntaxEditorPlcCode);
        }

        private void RadSyntaxEditorPlcCode_DocumentChanged(object sender, EventArgs e)
        {
            TriggerCodeChanged();
        }

        private void RadSyntaxEditorPlcCode_DocumentContentChanged(object sender, TextContentChangedEventArgs e)
        {
            // This restarts the countdown and also stores the full text in the view model right
            // away, so the saved source does not wait for the compile delay.
            TriggerCodeChanged();
            var source = GetCodeAsText();
            _vm.SetTemplateSourceCode(source);
        }

        private void RadSyntaxEditorPlcCode_Drop(object sender, DragEventArgs e)
        {
            var item = e.Data.GetData(typeof(FunctionConnectionPointDefinitionDto));
        }

        #region CodeChanged

        /// <summary>
        /// startet Countdown, um Code per Timer an Compiler zu übergeben
        /// </summary>
        /// <remarks>
        /// <see cref="RadSyntaxEditorPlcCode_DocumentChanged"/>
        /// <see cref="RadSyntaxEditorPlcCode_DocumentContentChanged"/>
        /// </remarks>
        private void TriggerCodeChanged()
        {
            // Stop followed by Start resets the countdown, so a burst of edits gives a single
            // compile 1500 ms after the last one. For example, edits at 0 ms and 1000 ms lead to a
            // compile at about 2500 ms, not at 1500 ms.
            _countDown.Stop();
            _countDown.Start();
        }

        private void CountDown_Elapsed(object sender, ElapsedEventArgs e)
        {
            // AutoReset is true by default, so without this Stop the timer would keep firing every
            // 1500 ms even when there are no new edits.
            _countDown.Stop();
            CompileCode();
        }

        private string CompileCode()
        {
            string code = null;

            // Invoke runs the read and the compile synchronously on the UI thread, which owns the
            // editor document. The local code is assigned inside the delegate and is only returned
            // after Invoke has finished.
            Dispatcher.Invoke(() =>
            {
                code = GetCodeAsText();
                _vm.CompileCode(code);
            });
            return code;
        }
        
        internal string GetCodeAsText()
        {
            // This reads the document's current snapshot, which is the whole source text as it
            // stands at the moment of the call.
            return RadSyntaxEditorPlcCode.Document.CurrentSnapshot.GetText();
        }

        #endregion
        #endregion
    }
}
